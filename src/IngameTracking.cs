/*
 * Turns game events into analytics events. HandleEvent picks a tracker by event id. The tracker
 * reads the payload, which is usually the CardGameManager and otherwise a card, a timing
 * dictionary or a bidding model. It works out team scores, trick counts, ranks and win-condition
 * text, then sends them as strings in fixed positional slots through the injected AnalyticManager.
 * Events only arrive after Start registers the component with the GameEventManager. Helpers for
 * rank labels, per-player score lists and win-condition text are shared by several trackers.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using LanvaTia.App.Localization;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.App.Core.Analytic;
using static Hearts.AI.CardGameAI;
using LanvaTia.CardEngine;

/// <summary>
/// Receives game events and forwards each one as an analytics event; event ids with no case here,
/// and Show_Round_Result, send nothing.
/// </summary>
public class IngameTracking : MonoBehaviour, IGameEventHandler
{
    [Inject]
    private GameEventManager _eventManager;
    [Inject]
    private AnalyticManager _analyticManager;
    [Inject]
    private GameData _gameData;
    [Inject]
    private LocalizationManager _localization;

    /// <summary>
    /// Registers in Start, once injection has filled _eventManager; without this registration
    /// HandleEvent is never called.
    /// </summary>
    private void Start()
    {
        _eventManager.AddListener(this);
    }

    #region IGameEventHandler implementation

    /// <summary>
    /// Cases that use as pass null when the payload has another type; only the bidding and discard
    /// trackers return early on null.
    /// </summary>
    public void HandleEvent(int eventId, object data)
    {
        switch (eventId)
        {
            case GameEvent.Game.Start_Game:
                TrackStartGame(data);
                break;
            case GameEvent.Game.Quit_Game:
                TrackEndGame(data, "player_quit");
                break;
            case GameEvent.Game.End_Game:
                TrackEndGame(data, "game_finish");
                break;
            case GameEvent.Game.End_Round:
                TrackEndRound(data as CardGameManager);
                break;
            case GameEvent.Game.Show_Round_Result:
                break;
            case GameEvent.Game.Card_Played:
                // The payload is a play-timing dictionary, not a card.
                TrackCardPlay(data);
                break;
            case GameEvent.Game.Trick_Complete:
                TrackEndTrick(data as CardGameManager);
                break;
            case GameEvent.Game.Bag_Penalty_Deducted:
                TrackBagPenalty(data as CardGameManager);
                break;
            case GameEvent.Game.Success_Blind_Nil:
                TrackSuccessBlindNil(data as CardGameManager);
                break;
            case GameEvent.Game.Discard_Card:
                TrackDiscardCard(data as Card);
                break;
            case GameEvent.Game.Bidding_Complete:
                TrackBiddingComplete(data as BiddingCompleteTrackModel);
                break;
        }
    }
    #endregion

    #region Event Handle Tracking

    private void TrackBiddingComplete(BiddingCompleteTrackModel model)
    {
        if (model == null)
        {
            return;
        }

        // Integer and bool fields go through ToString, so the bools arrive as "True" or "False".
        _analyticManager.SendAnalyticsEvent(
            model.eventName, model.numTrickBid.ToString(), model.rankingStyle, model.isPlayerPartnershipBid.ToString(),
            model.totalTrumpSuitCardInPartnership.ToString(), model.trumpSuit);
    }

    private void TrackDiscardCard(Card card)
    {
        if (card == null)
        {
            return;
        }
        string cardNumber = ConvertRankToString(card.Rank);
        //Joker suit is sometimes null
        string suit = (card.Rank == 14 || card.Rank == 15) ? "Joker" : card.Suit.name;
        // The four empty strings fill the leading slots, so the card label and suit sit in the
        // same positions as in the trick-win event.
        _analyticManager.SendAnalyticsEvent("dc", string.Empty, string.Empty, string.Empty, string.Empty, cardNumber, suit);
    }

    /// <summary>
    /// Ranks 1 and 11 to 15 get face or joker labels and any other rank its number, e.g. 1 gives
    /// "A", 12 gives "Q", 15 gives "Big Joker" and 7 gives "7".
    /// </summary>
    private string ConvertRankToString(int rank)
    {
        string result = string.Empty;

        switch (rank)
        {
            case 1:
                result = "A";
                break;
            case 11:
                result = "J";
                break;
            case 12:
                result = "Q";
                break;
            case 13:
                result = "K";
                break;
            case 14:
                result = "Little Joker";
                break;
            case 15:
                result = "Big Joker";
                break;
            default:
                result = rank.ToString();
                break;
        }

        return result;
    }

    private void TrackCardPlay(object data)
    {
        // These are direct casts: the dictionary must hold both keys, and turn_duration must be a
        // boxed float, because unboxing a boxed double or int as float throws
        // InvalidCastException.
        Dictionary<string, object> raw = (Dictionary<string, object>)data;
        float turnDuration = (float)raw["turn_duration"];
        string cardPlayStyle = (string)raw["card_play_style"];
        // The duration goes in the fifth slot, after three empty ones, formatted by float.ToString
        // in the current culture.
        _analyticManager.SendAnalyticsEvent("cp", cardPlayStyle, string.Empty, string.Empty, turnDuration.ToString());
    }

    private void TrackStartGame(object data)
    {
        CardGameManager gmData = (CardGameManager)data;
        string game_type = gmData.GameTypeId;
        string win_condition  = GetWinConditionContent(gmData.EndOfGame);
        // Difficult is cast to the BaseDifficulty enum so that the event carries its name; a value
        // outside the enum prints as its number.
        BaseDifficulty level = (BaseDifficulty)gmData.Difficult;
        // Animation speed is read from the global settings data, not from the game manager.
        GameSpeed animationSpeed = _gameData.GetGlobalData<GameSettingData>().gameSpeed;
        _analyticManager.SendAnalyticsEvent("ms", game_type, string.Empty, string.Empty, string.Empty,
            win_condition, level.ToString(), animationSpeed.ToString());
    }

    private void TrackEndGame(object data, string reason)
    {
        CardGameManager gmData = (CardGameManager)data;
        float timeDuration = gmData.TimeDuration();
        string game_type = gmData.GameTypeId;
        // A finished game reports RoundNumber and a quit reports one less, e.g. quitting while
        // RoundNumber is 3 sends 2.
        int numberOfRounds = reason.Contains("game_finish") ? gmData.RoundNumber : gmData.RoundNumber - 1;
        Team teamPlayer = gmData.GetPlayerAtIndex(0).Team;
        // The opponents are Teams[0] when Teams[1] is the player's team, and Teams[1] otherwise;
        // the player's team is the team of the player at index 0.
        Team teamOpponents = gmData.Teams[1] == teamPlayer ? gmData.Teams[0] : gmData.Teams[1];
        int player1Score = gmData.RoundScore.GetTotalScore(teamPlayer);
        int player2Score = gmData.RoundScore.GetTotalScore(teamOpponents);
        
        // The comparison is strictly greater, so equal totals count as no victory.
        bool victory = player1Score > player2Score;
        string win_condition = GetWinConditionContent(gmData.EndOfGame); 
        string winning_trigger = GetWinConditionTrigger(gmData.EndOfGame, player1Score, player2Score);
        List<int> listRank = GetListRank(gmData);

        _analyticManager.SendAnalyticsEvent("me", game_type, reason, winning_trigger, victory.ToString(),
            win_condition, numberOfRounds.ToString(), player1Score.ToString(), player2Score.ToString(),
            timeDuration.ToString());
    }

    /// <summary>
    /// Gives one rank per player, in Players order, taken from that player's team, so teammates get
    /// the same value.
    /// </summary>
    List<int> GetListRank(CardGameManager data)
    {
        List<int> scores = new List<int>(4);
        int playerCount = data.Players.Count;
        TrickPlayer roundPlayer;
        int rank;
        for (int i = 0; i < playerCount; i++)
        {
            roundPlayer = data.Players[i];
            rank = data.RoundScore.GetRank(roundPlayer.Team);
            scores.Add(rank);
        }

        return scores;
    }

    private void TrackEndTrick(CardGameManager gameManagerData)
    {
        // The evaluator works out the winning card from the manager's state at the time the event
        // fires.
        Card winningCard = gameManagerData.CardEvaluator.GetWinningCard(gameManagerData);
        string cardValue = ConvertRankToString(winningCard.Rank);
        string suit = winningCard.Suit.name;
        bool isJoker = false;
        // A suit name containing "joker" marks the card as a joker, and its suit is reported as
        // "Joker".
        if (suit.Contains("joker"))
        {
            isJoker = true;
            suit = "Joker";
        }
        bool isTrumpSuit = winningCard.Suit.name.Equals(gameManagerData.RoundData.TrumpSuit.name);

        // A winning joker counts as trump when a bid was chosen and that bid is not NO_TRUMP; with
        // no chosen bid, the suit-name comparison above stands.
        if (isJoker)
        {
            Bid chosenBid = gameManagerData.BidManager.chosenBid;
            if (chosenBid != null && chosenBid.rankBid != Bid.Rank.NO_TRUMP)
            {
                isTrumpSuit = true;
            }
        }
        _analyticManager.SendAnalyticsEvent("tw", string.Empty, string.Empty, string.Empty, string.Empty, cardValue, suit, isTrumpSuit.ToString());
    }

    private void TrackEndRound(CardGameManager gameManagerData)
    {
        float timeDuration = gameManagerData.TimeRoundDuration();
        string game_type = gameManagerData.GameTypeId;
        int round = gameManagerData.RoundNumber;
        // The trump label is empty when no bid was chosen. For a NO_TRUMP bid, the BidManager's
        // subRank picks "downtown" or "uptown"; for any other bid its own rank does, and every
        // rank except DOWN_TOWN gives "uptown".
        string trump_suit;
        Bid chosenBid = gameManagerData.BidManager.chosenBid;
        if (chosenBid == null)
        {
            trump_suit = string.Empty;
        }
        else if (chosenBid.rankBid == Bid.Rank.NO_TRUMP)
        {
            trump_suit = (gameManagerData.BidManager.subRank == Bid.Rank.DOWN_TOWN) ? "downtown" : "uptown";
        }
        else
        {
            trump_suit = (chosenBid.rankBid == Bid.Rank.DOWN_TOWN) ? "downtown" : "uptown";
        }
        Team teamPlayer = gameManagerData.GetPlayerAtIndex(0).Team;
        Team teamOpponents = gameManagerData.Teams[1] == teamPlayer ? gameManagerData.Teams[0] : gameManagerData.Teams[1];
        List<TrickPlayer> tricks = gameManagerData.RoundData.listWonTricks;
        // Trick counts start from each team's BonusTrick and add one for each of that team's
        // entries in the won-tricks list, e.g. BonusTrick 1 plus four entries gives 5.
        int player1Trick = teamPlayer.BonusTrick;
        int player2Trick = teamOpponents.BonusTrick;
        for (int i = 0; i < tricks.Count; i++)
        {
            if (tricks[i].Team == teamPlayer)
            {
                player1Trick++;
            }
            if (tricks[i].Team == teamOpponents)
            {
                player2Trick++;
            }
        }
        int player1Score = gameManagerData.RoundScore.GetTotalScore(teamPlayer);
        int player2Score = gameManagerData.RoundScore.GetTotalScore(teamOpponents);
        bool victory = false;
        bool isPlayerPartnership = false;
        // The bid number stays -1 and both flags stay false for any game type other than BidWhist.
        int numTricksBid = -1;
        if (game_type == "BidWhist")
        {
            Team playerWhoBid = gameManagerData.GetPlayerAtIndex(gameManagerData.BidManager.playerIndex).Team;
            // Victory is true when the bidding team, the team of the player at
            // BidManager.playerIndex, has the higher total, whichever side it is on; equal totals
            // give false.
            victory = (player1Score > player2Score && playerWhoBid == teamPlayer) ||
                                (player1Score < player2Score && playerWhoBid == teamOpponents);
            numTricksBid = gameManagerData.BidManager.chosenBid.numberOfTricks;
            isPlayerPartnership = playerWhoBid == teamPlayer;
        }
        string win_condition = GetWinConditionContent(gameManagerData.EndOfGame);
        _analyticManager.SendAnalyticsEvent("re", game_type, numTricksBid.ToString(), trump_suit, victory.ToString(),
            win_condition, round.ToString(), player1Score.ToString(), player2Score.ToString(), timeDuration.ToString(),
            player1Trick.ToString(), player2Trick.ToString(), isPlayerPartnership.ToString());
    }

    /// <summary>
    /// Reads scores[0] to scores[3], so Players needs at least four entries, or the indexing throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void TrackShootTheMoon(object data)
    {
        CardGameManager gmData = (CardGameManager)data;
        int roundNumber = gmData.RoundNumber;
        List<int> scores = getListScore(gmData, roundNumber);
        _analyticManager.SendAnalyticsEvent("stm", string.Empty, string.Empty, string.Empty, 
            scores[0].ToString(), scores[1].ToString(), scores[2].ToString(), scores[3].ToString());
    }

    /// <summary>
    /// Returns one entry per player, in Players order, holding that player's team score for the
    /// given round, so partners repeat the same value.
    /// </summary>
    List<int> getListScore(CardGameManager data, int roundNumber)
    {
        List<int> scores = new List<int>(4);
        int playerCount = data.Players.Count;
        TrickPlayer roundPlayer;
        int score;
        for (int i = 0; i < playerCount; i++)
        {
            roundPlayer = data.Players[i];
            score = data.RoundScore.GetScore(roundPlayer.Team, roundNumber);
            scores.Add(score);
        }

        return scores;
    }

    /// <summary>
    /// Works like getListScore, but uses each team's total across all rounds instead of a single
    /// round.
    /// </summary>
    List<int> getListTotalScore(CardGameManager data)
    {
        List<int> scores = new List<int>(4);
        int playerCount = data.Players.Count;
        TrickPlayer roundPlayer;
        int score;
        for (int i = 0; i < playerCount; i++) {
            roundPlayer = data.Players[i];
            score = data.RoundScore.GetTotalScore(roundPlayer.Team);
            scores.Add(score);
        }

        return scores;
    }

    /// <summary>
    /// The low limit is checked first, so it wins when both limits are crossed. For example, with
    /// limits -200 and 500, scores 520 and -210 give "negative score", 520 and 100 give "positive
    /// score", and 300 and 100 give an empty string.
    /// </summary>
    string GetWinConditionTrigger(EndOfGameConfig config, int scoreTeam1, int scoreTeam2)
    {
        if (Mathf.Min(scoreTeam1, scoreTeam2) <= config.minValue)
        {
            return "negative score";
        }
        if (Mathf.Max(scoreTeam1, scoreTeam2) >= config.maxValue)
        {
            return "positive score";
        }
        return string.Empty;
    }

    /// <summary>
    /// Puts maxValue before a singular or plural label, e.g. 500 with Point gives "500 Points" and
    /// 1 with Round gives "1 Round". Any other win condition leaves the label empty, giving "500 "
    /// with a trailing space.
    /// </summary>
    string GetWinConditionContent(EndOfGameConfig config)
    {
        int roundNumberEndGame = config.maxValue;
        string content = string.Empty;
        if (config.winCondition == EndOfGameConfig.WinCondition.Point)
        {
            if (config.maxValue == 0 || config.maxValue == 1)
            {
                content = "Point";
            }
            else 
            {
                content = "Points";
            }
            
        }
        else if (config.winCondition == EndOfGameConfig.WinCondition.Round)
        {
            if (config.maxValue == 0 || config.maxValue == 1) {
                content = "Round";
            }
            else
            {
                content = "Rounds";
            }
        }
        return string.Format("{0} {1}", roundNumberEndGame, content);
    }

    private void TrackSuccessBlindNil(CardGameManager gameMamager)
    {
        // There is no earlier round at round 1 or below, so the previous score is 0; otherwise it
        // is the score of Players[0]'s team in RoundNumber - 1, e.g. round 4 reads round 3.
        int roundNumber = gameMamager.RoundNumber;
        List<int> scores = getListScore(gameMamager, roundNumber);
        //previous score of player
        int previousScore = (roundNumber <= 1) ? 0 : gameMamager.RoundScore.GetScore(gameMamager.Players[0].Team, roundNumber - 1);
        // Slot order is the first player's round score, the round, the previous score, then the
        // other three players' round scores.
        _analyticManager.SendAnalyticsEvent("sbn", string.Empty, string.Empty, string.Empty,
            scores[0].ToString(), roundNumber.ToString(), previousScore.ToString(),
            scores[1].ToString(), scores[2].ToString(), scores[3].ToString());
    }

    private void TrackBagPenalty(CardGameManager gameMamager)
    {
        int roundNumber = gameMamager.RoundNumber;
        List<int> scores = getListScore(gameMamager, roundNumber);
        //previous score of player
        int previousScore = (roundNumber <= 1) ? 0 : gameMamager.RoundScore.GetScore(gameMamager.Players[0].Team, roundNumber - 1);
        // Uses the same slot layout as the blind nil event, so both can be read the same way.
        _analyticManager.SendAnalyticsEvent("bpd", string.Empty, string.Empty, string.Empty,
            scores[0].ToString(), roundNumber.ToString(), previousScore.ToString(), 
            scores[1].ToString(), scores[2].ToString(), scores[3].ToString());
    }

    #endregion
}
