/*
 * Shows the chosen bid's content, then lets the bid winner pick a ranking style. When the local
 * player view is the bidder, the rank window is shown and its choice is passed to SetRank. The
 * state finishes when the select-rank operation completes, after the trump display shows the
 * tricks, rank and sub-rank.
 */
using UnityEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.App.Core.ScreenManagement;
using Zenject;

public class SelectRankAction : BaseGameAction {
    public SelectRankLayer selectRank;
    public PlayerView playerView;
    public CurrentTrumpUI currentTrumpUI;
    public WhistBidLayer whistBidLayer;

    [Inject]
    UIScreenManager uiManager;

    public override void OnStateEnter () {
		ShowLastContent ();
		currentTrumpUI.UpdateBorderColor ();
		Game.SelectRank.onComplete += OnComplete;
		if (playerView.TrickPlayer.GetIndex () == Game.BidManager.playerIndex) {
			uiManager.PresentWindow (selectRank);
			selectRank.SelectTypeCallback = delegate(Bid.Rank type) {
				playerView.TrickPlayer.SetRank (type);
			};
		} else {
		}
		TrickPlayer player = Game.GetPlayerAtIndex (Game.BidManager.playerIndex);
		// RankSetDelegate only unsubscribes itself, so it fires once.
		player.onRankSet += RankSetDelegate;
	}

	public void OnComplete () {
		Game.SelectRank.onComplete -= OnComplete;
		Bid bid = Game.BidManager.chosenBid;
		currentTrumpUI.SetContent (bid.numberOfTricks, bid.rankBid, Game.BidManager.subRank);
		FinishState ();
	}

	public void RankSetDelegate(TrickPlayer player, Bid.Rank rank) {
		player.onRankSet -= RankSetDelegate;

	}

	void ShowLastContent(){
		currentTrumpUI.gameObject.SetActive (true);
		Vector3 posSelect = Vector3.zero;
		Bid.Rank rank = Game.BidManager.chosenBid.rankBid;
        int currentBid = Game.BidManager.chosenBid.numberOfTricks;

		// The animation starts from the bid layer's position for the bid's rank; any other rank
		// starts from the zero vector.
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
