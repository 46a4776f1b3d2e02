/*
 * Shows the chosen bid's content, then lets the bid winner name trump. When the local player view
 * is the bidder, the trump window is shown and the chosen suit name becomes a new Suit passed to
 * SetTrump. TrumpSetDelegate updates the trump display once the bidder's trump is set. The state
 * finishes when the select-trump operation completes.
 */
using UnityEngine;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.TrickBasedCardGame;
using Zenject;
using LanvaTia.CardEngine;

public class SelectTrumpAction : BaseGameAction
{
    public PlayerView playerView;
    public SelectTrumpLayer selectTrump;
    public CurrentTrumpUI currentTrumpUI;
    public WhistBidLayer whistBidLayer;

    [Inject]
    UIScreenManager uiManager;

    public override void OnStateEnter ()
    {
        ShowLastContent ();
        currentTrumpUI.UpdateBorderColor ();
        Game.SelectTrump.onComplete += OnComplete;
        if (playerView.TrickPlayer.GetIndex () == Game.BidManager.playerIndex) {
            uiManager.PresentWindow (selectTrump);
            selectTrump.onOrderUp = delegate (string suitname) {
                playerView.TrickPlayer.SetTrump (new Suit (suitname));
            };
        } else {
        }
        TrickPlayer player = Game.GetPlayerAtIndex (Game.BidManager.playerIndex);
        // The handler removes itself on its first call, so the display updates once per entry.
        player.onTrumpSet += TrumpSetDelegate;
    }

    public void OnComplete ()
    {
        Game.SelectTrump.onComplete -= OnComplete;
        FinishState ();
    }

    public void TrumpSetDelegate (TrickPlayer player, Suit suit)
    {
        player.onTrumpSet -= TrumpSetDelegate;
        currentTrumpUI.SetCurrentTrump (suit.name, true);
    }

    void ShowLastContent () {
        currentTrumpUI.gameObject.SetActive (true);
        Vector3 posSelect = Vector3.zero;
        Bid.Rank rank = Game.BidManager.chosenBid.rankBid;
        int currentBid = Game.BidManager.chosenBid.numberOfTricks;

        // Ranks without a case leave the starting position at the zero vector.
        switch (rank) {
        case Bid.Rank.UP_TOWN:
            posSelect = whistBidLayer.posUpTown.position;
            break;
        case Bid.Rank.DOWN_TOWN:
            posSelect = whistBidLayer.posDownTown.position;
            break;
        case Bid.Rank.NO_TRUMP:
            posSelect = whistBidLayer.posNoTrump.position;
            break;
        }
        currentTrumpUI.ShowSelectContentAnim (currentBid, rank, posSelect);
    }
}
