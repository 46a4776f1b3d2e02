/*
 * Ends a round on screen. On entry it clears pass-card state, hides the fan and waits for the
 * round-complete state's onComplete. OnStateComplete tracks End_Round and, unless the next state
 * reports that the game is ending, shows the scoreboard. When a defending team took three or more
 * tricks, the euchred effect plays first. The scoreboard's removal then finishes the state.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.Operations;
using Zenject;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.ScreenManagement;
using DG.Tweening;
using LanvaTia.Widget;
using LanvaTia.App.Core.Event;


public class RoundCompleteAction : BaseGameAction
{
    [Inject] GameData gameData;
    [Inject] UIScreenManager uiManager;
    [Inject] GameEventManager _gameEventManager;

    public PlayerView playerView;
    public PassCardAnim passCardAnim;
    public FanView fanView;
    public EuchredEffectAnimation euchreEffect;
    public UIWindow windowScoreBoard;

    public GameView _gameView;

    public override void OnSetup ()
    {
    }

    public override void OnStateEnter ()
    {
        playerView.ResetPassCard ();
        fanView.PrepareAnimSuffle();
            fanView.MoveDown(null);
        Game.RoundCompleteState.onComplete += OnStateComplete;
    }




    void ShowScoreBoard ()
    {
        uiManager.PresentWindow (windowScoreBoard);
        ScoreBoard scoreBoard = windowScoreBoard.GetComponent<ScoreBoard>();
        scoreBoard.OnRemoveComplete += CallbackFinishState;
        scoreBoard.Init (Game, true);
    }

    public void OnStateComplete ()
    {
        _gameEventManager.Track (GameEvent.Game.End_Round, _gameView.GameManager);
        Game.RoundCompleteState.onComplete -= OnStateComplete;
        // The cast requires NextState to be a CheckForEndOfGame; any other type throws
        // InvalidCastException.
        CheckForEndOfGame checkForEnd = ((CheckForEndOfGame)Game.RoundCompleteState.NextState);
        if (!checkForEnd.IsEnding (Game)) {

            if (IsEuchred ()) {
                euchreEffect.ShowEuchredEffect ();
                euchreEffect.onEffectDone = ShowScoreBoard;
            } else {
                ShowScoreBoard ();
            }
        } else {
            // When the game is ending, no scoreboard is shown here.
            FinishState ();
        }
    }

    /// <summary>
    /// The scoreboard window is reused, so the handler is removed to keep later showings from
    /// finishing this state again.
    /// </summary>
    void CallbackFinishState ()
    {
        FinishState ();
        ScoreBoard scoreBoard = windowScoreBoard.GetComponent<ScoreBoard>();
        scoreBoard.OnRemoveComplete -= CallbackFinishState;
    }

    // Check euchred to test 2 teams
    private bool IsEuchred ()
    {
        for (int i = 0; i < Game.Teams.Count; i++)
        {
            Team team = Game.Teams[i];
            if (team.teamType == Team.TeamType.DEFENDER)
            {
                List<TrickPlayer> trickWinners = Game.RoundData.listWonTricks;
                int totalTrickScoreOfTeam = 0;
                foreach (var player in trickWinners)
                {
                    if(player.Team == team)
                    {
                        totalTrickScoreOfTeam += 1;
                    }
                }
                // Each won trick taken by a player on the defender team adds one; for example,
                // three such winners in the list return true.
                if(totalTrickScoreOfTeam >= 3)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
