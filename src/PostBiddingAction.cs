/*
 * Runs the state after bidding. When the post-bidding state has a WhistPassing operation, the bid
 * winner discards cards into the kitty through the pass-card UI; otherwise the deck's top card is
 * shown and flown to the dealer. OnStateEnter subscribes OnComplete to the state's onComplete, and
 * OnComplete unsubscribes, updates the trump display, tracks the bid, and either finishes the
 * state or animates the hand. The passing path runs PassCardEnter, then OnClickPassCard on each
 * click, then PassCardExit, whose timed sequence ends with FinishState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.Operations;
using LanvaTia.CardEngine;
using DG.Tweening;
using Hearts.Config;
using Zenject;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Sound;

public class PostBiddingAction : BaseGameAction
{
    public PassCardAnim passCardAnim;
    public FanView fanView;
    public KittyView kitty;
    public PassCardUI passCardUI;

    public PlayerView playerView;
    public CardView cardView;
    public Seat seatManager;

    public BiddingTopCards otherCards;
    public CurrentTrumpUI currentTrumpUI;

    [Inject]
    private GameEventManager _gameEventManager;
    [Inject]
    private GameData _gameData;
    [Inject]
    private AudioManager _audio;

    /// <summary>
    /// Seat count; the partner of seat i is (i + 2) % MAX_PLAYER.
    /// </summary>
    private readonly int MAX_PLAYER = 4;

    /// <summary>
    /// Null when the post-bidding state has no WhistPassing operation, which sends OnStateEnter
    /// down the last-card path.
    /// </summary>
    public CardGameOperation HandlePassing
    {
        get
        {
            return Game.PostBiddingState.GetOperation<WhistPassing> ();
        }
    }

    public override void OnSetup ()
    {
        passCardUI.gameObject.SetActive (true);
    }

    public override void OnStateEnter ()
    {
        Game.PostBiddingState.onComplete += OnComplete;

        if (HandlePassing != null) {
            playerView.OnAddCards ();
            RequiredInput (TrickPlayer.InputType.PASS_CARDS, PassCardEnter);
            var bidWinner = Game.GetPlayerAtIndex (Game.BidManager.playerIndex);
            if (bidWinner != null) {
                bidWinner.ShowBubbleChat ("Discarding cards...");
            }
        } else {
            AddLastCard ();
        }
    }

    /// <summary>
    /// Shows the deck's top card at the view's origin and plays the trump animation for its suit.
    /// After the final-card delay configured for the current game speed, it moves the card to the
    /// dealer's seat in 0.5 seconds.
    /// </summary>
    private void AddLastCard ()
    {
        var lastCard = Game.Table.Deck.GetTopCard ();
        cardView.transform.localPosition = Vector2.zero;
        cardView.gameObject.SetActive (true);
        cardView.SetCard (lastCard);

        currentTrumpUI.ShowSelectTrumpAnimClassic (lastCard.Suit.name, cardView.transform.position, false);

        var posDealer = seatManager.players [Game.RoundData.GetDealer ().GetIndex ()].seat.position;

        AnimationConfig animationConfig = _gameData.GetGlobalData<AnimationConfig>();
        GameSettingData settingData = _gameData.GetGlobalData<GameSettingData>();
        float delay = animationConfig.speedAnim[settingData.gameSpeed].timeShowFinalCard.timeAnim;

        // In Classic games the card-back holder is hidden while the card flies and shown again
        // when the move completes.
        if (Game.GameTypeId == "Classic") {
            otherCards.cardbackHolder.SetActive (false);
        }

        var move = cardView.transform.DOMove (posDealer, 0.5f, false).SetDelay (delay);

        move.OnComplete (() => {
            otherCards.cardbackHolder.SetActive (true);
            otherCards.gameObject.SetActive (false);
            // The card is added to a hand here only when the dealer sits at seat index 0.
            if (Game.RoundData.GetDealer ().GetIndex () == 0) {
                Game.RoundData.GetDealer ().AddLastCard (lastCard);
            }
        });
    }

    private void OnComplete ()
    {
        otherCards.gameObject.SetActive (false);
        Game.PostBiddingState.onComplete -= OnComplete;

        Bid bid = Game.BidManager.chosenBid;
        if (bid != null) {
            if (Game.RoundData.TrumpSuit != null) {
                currentTrumpUI.SetCurrentTrump (Game.RoundData.TrumpSuit.name, true);
            }

            // The sub-rank is shown only for NO_TRUMP bids; every other bid passes Bid.Rank.NONE.
            if (bid.rankBid == Bid.Rank.NO_TRUMP) {
                currentTrumpUI.SetContent (bid.numberOfTricks, bid.rankBid, Game.BidManager.subRank);
            } else {
                currentTrumpUI.SetContent (bid.numberOfTricks, bid.rankBid, Bid.Rank.NONE);
            }

            // When seat 0 won the bid, the kitty slides to local Y -8.5 before the hand is
            // refreshed; only the other branch calls FinishState here.
            if (Game.BidManager.playerIndex == 0) {
                var kiittyDown = kitty.transform.DOLocalMoveY (-8.5f, 0.5f, false);
                kiittyDown.OnComplete (() => {
                    playerView.UpdateHandWithEffect ();
                });
            } else {
                FinishState ();
            }
            TrackBidMade ();
        } else {
            FinishState ();
            if (Game.RoundData.GetDealer ().GetIndex () == 0) {
                playerView.UpdateHandWithEffect ();
            }
        }
    }

    /// <summary>
    /// Sends a Bidding_Complete event for the chosen bid. For NO_TRUMP the ranking style comes from
    /// the sub-rank and the trump count stays 0; otherwise the style comes from the bid's rank and
    /// the trump count covers the bidder's partnership.
    /// </summary>
    private void TrackBidMade()
    {
        String rankingStyleBidMade;
        String trumpsuitBidMade;
        int numOfTrumsuitCards = 0;

        Bid bid = Game.BidManager.chosenBid;

        if (bid.rankBid == Bid.Rank.NO_TRUMP) {
            trumpsuitBidMade = "no trump";
            rankingStyleBidMade = Game.BidManager.subRank == Bid.Rank.DOWN_TOWN? "downtown" : "uptown";
            numOfTrumsuitCards = 0;
        } else {
            trumpsuitBidMade = Game.RoundData.TrumpSuit.name;
            rankingStyleBidMade = bid.rankBid == Bid.Rank.DOWN_TOWN? "downtown" : "uptown";
            numOfTrumsuitCards = GetNumTrumpSuitCardInPartnership (Game.RoundData.TrumpSuit);
        }

        // Even seats (0 and 2) form the player's partnership; for example, a bid by seat 3 gives
        // false.
        var isBidFromPlayerPartnership = Game.BidManager.playerIndex % 2 == 0;


        BiddingCompleteTrackModel data = new BiddingCompleteTrackModel ();
        data.eventName = "bm";
        data.numTrickBid = bid.numberOfTricks;
        data.rankingStyle = rankingStyleBidMade;
        data.isPlayerPartnershipBid = isBidFromPlayerPartnership;
        data.totalTrumpSuitCardInPartnership = numOfTrumsuitCards;
        data.trumpSuit = trumpsuitBidMade;

        _gameEventManager.Track (GameEvent.Game.Bidding_Complete, data);
    }

    private int GetNumTrumpSuitCardInPartnership(Suit trumpSuit)
    {
        var bidManagerPlayerIndex = Game.BidManager.playerIndex;
        // Example: bidder 3 gives partner (3 + 2) % 4 = 1, and bidder 1 gives 3.
        int playerOppositeIndex = (bidManagerPlayerIndex + 2) % MAX_PLAYER;
        return GetNumTrumpSuitCardInPlayerHand (bidManagerPlayerIndex, trumpSuit)
            + GetNumTrumpSuitCardInPlayerHand (playerOppositeIndex, trumpSuit);
    }

    private int GetNumTrumpSuitCardInPlayerHand(int playerIndex, Suit trumpSuit)
    {
        TrickPlayer player = Game.GetPlayerAtIndex(playerIndex);
        List<Card> playerCards = player.GetHand().GetCards();
        int numTrumpCards = 0;

        for (int i = 0; i < playerCards.Count; i++) {
            // Suit names are matched by substring, and a card whose suit name contains "joker"
            // also counts as trump.
            if (playerCards [i].Suit.name.Contains (trumpSuit.name) || playerCards [i].Suit.name.Contains ("joker")) {
                numTrumpCards++;
            }
        }
        return numTrumpCards;
    }

    /// <summary>
    /// Sets up the discard screen: the kitty shows the deck's cards at local Y -3.5 and shuffles.
    /// After 0.2 seconds DisableShiftDrag is called and the hand enters pass-card mode.
    /// </summary>
    private void PassCardEnter ()
    {
        passCardAnim.BackUpAnim ();
        passCardAnim.SetupPassCard (Game);
        passCardUI.Show ();
        kitty.SetCards (Game.Table.Deck.GetCards ());
        kitty.transform.localPosition = new Vector3 (0, -3.5f);
        kitty.StartAnimSuffle ();
        passCardUI.onClickPassCard = OnClickPassCard;
        var sequence = DOTween.Sequence ();
        sequence.AppendInterval (0.2f);
        sequence.OnComplete (() => {
            kitty.DisableShiftDrag ();
            playerView.BeginPassCard ();
        });
        sequence.Play ();
        _gameEventManager.Track (GameEvent.View.DialogEnter, "discard card dialog");
    }

    private void OnClickPassCard ()
    {
        // Clicks are ignored until the player view allows the pass.
        if (playerView.IsAllowPassCard ()) {
            PassCardExit ();
        }
    }

    private void PassCardExit ()
    {
        playerView.OnClickPassCard ();
        passCardUI.PassCard ();
        _audio.PlaySoundEffect (AudioKeys.PassCardOffTheTable);

        // Timeline: a 0.3 s wait, the pass animation, a 1 s wait, the hand sound and DoPassCard,
        // another 1 s wait, the animation reset, then FinishState, about 2.3 seconds in all.
        var sequence = DOTween.Sequence ();
        sequence.AppendInterval (0.3f);
        sequence.AppendCallback (passCardAnim.StartAnim);
        sequence.AppendInterval (1f);
        sequence.AppendCallback (() => {
            _audio.PlaySoundEffect (AudioKeys.CardUpInHand);
        });
        sequence.AppendCallback (playerView.DoPassCard);
        sequence.AppendInterval (1f);
        sequence.AppendCallback (passCardAnim.ResetAnim);
        sequence.OnComplete (FinishState);
        _gameEventManager.Track (GameEvent.View.DialogExit, "discard card dialog");
    }
}
