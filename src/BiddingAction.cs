/*
 * Handles one bidding turn. It waits for the bid request to register a player, then for that
 * player's bid, and then finishes the state. For the local player it also registers an input
 * request. When that fires, the bid layer opens after the AI speech-bubble time, and the bid and
 * trump layers' callbacks pass the chosen bid to the player view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.Operations;
using LanvaTia.App.Core.ScreenManagement;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Data;
using Hearts.Config;
using System.Collections;
using LanvaTia.App.Core.Sound;

public class BiddingAction : BaseGameAction
{
    [Inject]
    UIScreenManager uiManager;

    public PlayerView playerView;

    public CurrentTrumpUI currentTrumpUI;

    [Inject]
    GameData _gameData;

    public WhistBidLayer whistBidLayer;
    public SelectTrumpLayer trumpLayer;

    [Inject]
    GameEventManager _gameEventManager;

    const float TIME_BUBBLE_ANIM = 1.5f;

    const string spades = "spades";

    public GameView gameView;

    public FanView fanView;

    public BiddingTopCards otherCards;

    #region private methods

    void ShowBiddingLayer()
    {
        otherCards.gameObject.SetActive(false);
        // The bid layer gets the current chosen bid and how many bids the round already holds.
        whistBidLayer.UpdateListBid(Game.BidManager.chosenBid, Game.RoundData.playersBids.Count);
        uiManager.PresentWindow(whistBidLayer);
        whistBidLayer.OnPass = delegate()
        {
            playerView.SetBid(Bid.PassBid());
        };
        whistBidLayer.OnBid = delegate(int number, Bid.Rank type)
        {
            playerView.SetBid(Bid.WhistBid(type, number));
        };
    }

    void ShowTrumpLayer(bool disablePass, bool isLocalPlayer)
    {
        trumpLayer.ShowTrump(Game.GetTrumpSuitRound(), disablePass);
        if (isLocalPlayer)
        {
            trumpLayer.EnableUI();
        }
        else
        {
            trumpLayer.DisableUI();
        }
        if (!trumpLayer.IsShowing)
        {
            uiManager.PresentWindow(trumpLayer);
            _gameEventManager.Track(GameEvent.View.DialogEnter, "trump selection dialog");
            trumpLayer.onClose = delegate () {
                _gameEventManager.Track(GameEvent.View.DialogExit, "trump selection dialog");
            };
        }
    }
    #endregion

    public RequestBid RequestBid {
        // Fetched from the bidding state on every access rather than cached.
        get { return Game.BiddingState.GetOperation<RequestBid>(); }
    }

    public override void OnStateEnter()
    {
        RequestBid.OnRegisterPlayer += OnPlayerRequestBid;
    }

    void OnPlayerRequestBid(TrickPlayer player)
    {
        // Unsubscribing first makes this one-shot: only the first player registered after entry is
        // tracked in this state.
        RequestBid.OnRegisterPlayer -= OnPlayerRequestBid;
        player.onBidSet += OnPlayerBid;
        if (player == LocalPlayer)
        {
            RequiredInput(TrickPlayer.InputType.BID, MyPlayerBid);
        }
    }

    void OnPlayerBid(TrickPlayer player, Bid bid)
    {
        player.onBidSet -= OnPlayerBid;
        // Any bid from the tracked player, local or not, ends the state.
        FinishState();
    }

    void MyPlayerBid()
    {
        // The delay is the bubble's pass-card lifetime plus its animation time; for example, 1.0 +
        // 0.5 gives 1.5 seconds before the bid layer opens.
        float bubbleDuration = _gameData.SpeedConfig().aiBubbleTime.lifeTimePassCard + _gameData.SpeedConfig().aiBubbleTime.timeAnim;
        CallDelayFunc(bubbleDuration, ShowBiddingLayer);
        // Trump layer callbacks are wired here as well. Pass sends a pass bid, and ordering up
        // builds a suit bid, marked alone when the layer's going-alone option is set.
        trumpLayer.onPass = delegate() {
            playerView.SetBid(Bid.PassBid());
        };
        trumpLayer.onOrderUp = delegate (string suitName)
        {
            var bid = Bid.SuitBid(new Suit(suitName));
            bid.alone = trumpLayer.IsGoingAlone;
            playerView.SetBid(bid);

        };
    }

    void CallDelayFunc(float time, System.Action func)
    {
        StartCoroutine(_CallDelayFunc(time, func));
    }

    IEnumerator _CallDelayFunc(float timeDelay, System.Action func)
    {
        // WaitForSeconds runs on scaled time, so a changed time scale stretches or shortens this
        // delay.
        yield return new WaitForSeconds(timeDelay);
        func();
    }
}
