/*
 * Shows an explanation window on entry and finishes the state only when that window's close
 * callback runs.
 */
using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;
using Zenject;

public class CheckEndFastAction : BaseGameAction
{
    public ExplanationLayer _explanationLayer;
    [Inject]
    private UIScreenManager uiManager;

    public PlayerView _myPlayer;

    private const int MAX_TRICK = 13;



    public override void OnStateEnter()
    {
        _explanationLayer.OnCloseCallback = delegate ()
        {
            FinishState();
        };

        LanvaTia.TrickBasedCardGame.Team myTeam = _myPlayer.TrickPlayer.Team;
        LanvaTia.TrickBasedCardGame.Team teamBid = Game.GetPlayerAtIndex(Game.BidManager.playerIndex).Team;
        LanvaTia.TrickBasedCardGame.Team enemyTeam = Game.Teams.Find(p => p != teamBid);

        int numberTrickBid = Game.BidManager.chosenBid.numberOfTricks;

        // True only when the local team did not bid and the non-bidding team has won more than 13
        // minus the bid. With a 9-trick bid, that means 5 or more tricks.
        bool isMakeIt = myTeam != teamBid && enemyTeam.TotalNumberWonTrick > MAX_TRICK - numberTrickBid;

        _explanationLayer.UpdateData(isMakeIt, enemyTeam.TotalNumberWonTrick);
        uiManager.PresentWindow(_explanationLayer);
    }
}
