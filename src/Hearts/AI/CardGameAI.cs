/*
 * Plays one seat of a trick-taking card game: it chooses a bid, chooses which cards to swap with
 * the table deck, and picks a card to play each turn. Bidding scores every suit as trump for both
 * ranking modes, plus two no-trump modes. Each score combines the AI's own hand with a share of
 * the partner's hand, which it reads directly. DetermineBid stores the winning candidate in
 * _chosenBid, and DetermineCardsToPass reads it, so the bid has to be decided first. DeterminePlay
 * averages three weighted heuristics per legal card and can override them while shooting the moon.
 * It reads per-round tracking fields that ResetTrackingData restores whenever the game manager
 * raises its round-complete or game-complete events.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.AI;
using UnityEngine;
using System;
using System.Linq;

namespace Hearts.AI
{
    /// <summary>
    /// Holds its tuning values from the DifficultyModel together with per-round tracking state.
    /// DeterminePlay is the override called by the engine for each play.
    /// </summary>
    public class CardGameAI : BaseCardAI
    {
        #region fields

        /// <summary>
        /// Allowed gap below the best desirability within which DeterminePlay may pick a
        /// lower-scored card instead of the best one. Zero turns that fallback off.
        /// </summary>
        private float m_FallbackThreshold;

        /// <summary>
        /// Compared with == and != only, to switch individual heuristics on or off for EASY, MEDIUM
        /// or HARD.
        /// </summary>
        private BaseDifficulty m_Difficulty;

        /// <summary>
        /// Suit constants are compared against Suit.name, and card constants against Card.UniqueID.
        /// </summary>
        private const string HEARTS_SUIT = "hearts";

        private const string DIAMONDS_SUIT = "diamonds";

        private const string SPADES_SUIT = "spades";

        private const string CLUBS_SUIT = "clubs";

        private const string QUEEN_OF_SPADES = "Q_SPADES";

        private const string JACK_OF_DIAMONDS = "J_DIAMONDS";

        private const string QUEEN_OF_DIAMONDS  = "Q_DIAMONDS";

        private const string KING_OF_DIAMONDS = "K_DIAMONDS";

        private const string ACE_OF_DIAMONDS = "A_DIAMONDS";

        private const string ACE_OF_SPADES = "A_SPADES";

        private const string KING_OF_SPADES = "K_SPADES";

        private const string BIG_JOKER = "BIG_JOKER";

        private const string LITTLE_JOKER = "LITTLE_JOKER";

        /// <summary>
        /// Weights applied to the avoid-winning, danger and void components in DeterminePlay before
        /// the three are averaged.
        /// </summary>
        private float m_Timid = 1f;
        private float m_Bold = 1f;
        private float m_Tactical = 1f;

        /// <summary>
        /// ShouldWeShootTheMoon returns true when the losing-card count summed over the four suits
        /// is at or below this value.
        /// </summary>
        private int m_ShootTheMoonLosingTrickThreshold = 2;

        /// <summary>
        /// Zero disables the lookup. Any other value lets
        /// CalculateChanceForTrickToContainDangerousCard find which opponent holds the queen of
        /// spades. At 2 or more it also checks whether that opponent still holds the led suit.
        /// </summary>
        private int m_QueenFindingCheatLevel;

        private bool m_EnableCardPassingOptimizationCheat;

        /// <summary>
        /// Once a lone opponent has taken at least this many point cards,
        /// CalculateDesirabilityOfAvoidingWin stops fearing the queen of spades and rewards winning
        /// a trick that contains it. The constructor overwrites this default.
        /// </summary>
        private int STM_BLOCK_QUEEN_THRESHOLD = 14;

        /// <summary>
        /// Same as the queen threshold, but applied to the chance of hearts landing in the trick.
        /// </summary>
        private int STM_BLOCK_HEART_THRESHOLD = 14;

        public delegate void DecidedToShootTheMoon(CardGameAI ai);

        /// <summary>
        /// Raised with this AI when ShouldWeShootTheMoon returns true and when
        /// ShouldWeAttemptToBlockShootTheMoonAttempt switches to shooting the moon. It may be null.
        /// </summary>
        public DecidedToShootTheMoon onDecidedToShootTheMoon;

        /// <summary>
        /// Set by DetermineBid, which leaves it null when passing is allowed and no candidate
        /// reaches 8 tricks. ChoseBid and DetermineCardsToPass read it.
        /// </summary>
        public BidAIModel _chosenBid;

        /// <summary>
        /// Multiplier for leading a spade other than the ace, queen or king while the hand holds
        /// the queen of spades. The next field applies when it doesn't.
        /// </summary>
        private float m_InterestInLeadingSpadesWithQueen = 1f;

        private float m_InterestInLeadingSpadesWithoutQueen = 1f;

        /// <summary>
        /// The value used to determine when the AI switches from protecting its score
        /// to trying to double other peoples scores.
        /// </summary>
        private int m_ThresholdToSwitchToShootingTheMoon = 8;

        /// <summary>
        /// Read as flags by the danger and avoid-winning estimates. ResetTrackingData clears both
        /// at the end of each round and game.
        /// </summary>
        private bool m_HasTheQueenBeenPlayed;

        private bool m_HasTheJackOfDiamondsBeenPlayed;

        /// <summary>
        /// Turned on by EnableOmnibus. While set, the jack of diamonds gets its own scoring in
        /// several methods.
        /// </summary>
        private bool m_UseSpecialLogicForJackOfDiamonds;

        private TrickPlayer m_Player;

        private CardGameManager m_CardGame;

        private CardTable m_Table;

        /// <summary>
        /// Maps each player to the suit names they are taken to be void of. A player with no entry
        /// counts as holding every suit.
        /// </summary>
        private Dictionary<TrickPlayer, List<string>> m_VoidedSuits = new Dictionary<TrickPlayer, List<string>>();

        /// <summary>
        /// Count of played cards per suit, keyed by the four suit names that ResetTrackingData
        /// adds. DeterminePlay uses it on HARD to spot suits that only this AI still holds.
        /// </summary>
        private Dictionary<string, int> m_CardsPlayedOfEachSuit = new Dictionary<string, int>();

        private bool m_ShootingTheMoon;

        /// <summary>
        /// Recomputed at the start of every DeterminePlay: hearts plus one for the queen of spades,
        /// counted only when exactly one other player has taken any point cards.
        /// </summary>
        private int m_NumberOfHeartsTakenByPlayerShootingTheMoon;

        #endregion

        /// <summary>
        /// Use this for initialization
        /// </summary>
        public CardGameAI(CardGameManager cardGame, TrickPlayer player, DifficultyModel model)
        {
            // Copies every tuning value from the model, so each AI instance can be configured
            // independently.
            m_Difficulty = model.baseDifficulty;
            m_Timid = model.timid;
            m_Bold = model.bold;
            m_Tactical = model.tactical;

            m_FallbackThreshold = model.fallbackThreshold;
            m_QueenFindingCheatLevel = model.queenLocationCheatLevel;
            m_EnableCardPassingOptimizationCheat = model.cardPassingOptimizationCheat;
            STM_BLOCK_QUEEN_THRESHOLD = model.stmBlockQueenThreshold;
            STM_BLOCK_HEART_THRESHOLD = model.stmBlockHeartThreshold;
            m_InterestInLeadingSpadesWithQueen = model.interestInLeadingSpadesWithQueen;
            m_InterestInLeadingSpadesWithoutQueen = model.interestInLeadingSpadesWithoutQueen;
            m_ShootTheMoonLosingTrickThreshold = model.shootTheMoonLosingTrickThreshold;
            m_ThresholdToSwitchToShootingTheMoon = model.switchToShootingTheMoonThreshold;
            

            // Must run before the first play so that the per-suit dictionary already holds its
            // four keys.
            ResetTrackingData();
            LinkWithData(cardGame, player);
        }

        /// <summary>
        /// Returns all per-round tracking to its starting state. Clear comes before Add because
        /// Dictionary.Add throws on a key that already exists, and this runs after every round.
        /// </summary>
        private void ResetTrackingData()
        {
            m_ShootingTheMoon = false;
            m_NumberOfHeartsTakenByPlayerShootingTheMoon = 0;
            m_HasTheJackOfDiamondsBeenPlayed = false;
            m_HasTheQueenBeenPlayed = false;
            m_VoidedSuits.Clear();

            m_CardsPlayedOfEachSuit.Clear();
            m_CardsPlayedOfEachSuit.Add(SPADES_SUIT, 0);
            m_CardsPlayedOfEachSuit.Add(CLUBS_SUIT, 0);
            m_CardsPlayedOfEachSuit.Add(DIAMONDS_SUIT, 0);
            m_CardsPlayedOfEachSuit.Add(HEARTS_SUIT, 0);
        }

        public TrickPlayer GetPlayer()
        {
            return m_Player;
        }

        public bool IsShootingTheMoon()
        {
            return m_ShootingTheMoon;
        }

        /// <summary>
        /// Nothing shown turns this off again, so the jack of diamonds logic stays on for this
        /// instance once enabled.
        /// </summary>
        public void EnableOmnibus()
        {
            m_UseSpecialLogicForJackOfDiamonds = true;
        }

        /// <summary>
        /// Caches the manager, table and player. It also hooks ResetTrackingData to the
        /// round-complete and game-complete events, so tracking restarts without an explicit call.
        /// </summary>
        private void LinkWithData(CardGameManager cardGame, TrickPlayer player)
        {
            m_CardGame = cardGame;
            m_Table = cardGame.Table;
            m_Player = player;

            m_CardGame.RoundCompleteState.onComplete += ResetTrackingData;
            m_CardGame.EndGameState.onComplete += ResetTrackingData;
        }

        /// <summary>
        /// Returns the top card of the table's deck.
        /// </summary>
        public Card GetLastCard()
        {
            return m_CardGame.Table.Deck.GetTopCard();
        }

        #region Determine Card

        /// <summary>
        /// Simulates swapping with the table deck and returns the resulting deck contents: the
        /// deck's strongest cards move into a copy of the hand, then the hand's weakest cards of
        /// the same count move back. Only local lists are changed; the real hand and deck are left
        /// to the caller. Sorting uses the rank, sub-rank and suit of _chosenBid, so DetermineBid
        /// has to have set it first.
        /// </summary>
        public List<Card> DetermineCardsToPass(GameTypeConfig gameConfig,int numberOfCardsToPass, float kittyCard)
        {
            var log = $"------ DetermineCardsToPass ------\n";

            var cardsInDeck = new List<Card>(m_CardGame.Table.Deck.GetCards());
            var suit = _chosenBid.SuitName.name;
            log+= $" * Card In Deck: {LogList(cardsInDeck)}\n";

            var orderedDeck = OrderCardStrengthWithRank(gameConfig, _chosenBid.Rank, _chosenBid.SubRank, cardsInDeck, suit);
            log += $" * Before Chose Card: {LogList(orderedDeck)}\n";
            var cardsInHand = new List<Card>(m_Player.GetHand().GetCards());
            var orderedHand = OrderCardStrengthWithRank(gameConfig, _chosenBid.Rank, _chosenBid.SubRank, cardsInHand, suit);

            // Truncates toward zero. For example, kittyCard 0.6 with 4 cards to pass gives
            // (int)2.4, which is 2. The result must not exceed the deck size, or GetRange below
            // throws.
            int number = (int)(kittyCard * numberOfCardsToPass);
            log += $" * Number Card Pick: {number}\n";
            // The list is sorted strongest first, so the first number entries are the deck's best
            // cards.
            var exchangedCards = orderedDeck.GetRange(0, number);
            orderedDeck.RemoveRange(0, number);
            log += $" * temp: {LogList(exchangedCards)}\n"; ;

            orderedHand.AddRange(exchangedCards);
            // Re-sorting puts the weakest cards at the end. That is why the removal below takes
            // from the tail, and cards just taken from the deck can go straight back if they rank
            // lowest.
            orderedHand = OrderCardStrengthWithRank(gameConfig, _chosenBid.Rank, _chosenBid.SubRank, orderedHand, suit);
            log += $" * Order Hand: {LogList(orderedHand)}\n";
            exchangedCards = orderedHand.GetRange(orderedHand.Count - number, number);
            orderedHand.RemoveRange(orderedHand.Count - number, number);

            orderedDeck.AddRange(exchangedCards);
            log += $" * After Chose Hand: {LogList(orderedDeck)}\n";

            Debug.Log(log);

            // The returned list holds the deck cards that weren't taken, followed by the cards
            // given up from the hand.
            return orderedDeck;
        }

        /// <summary>
        /// Builds bid candidates and picks one. There is one candidate per suit for UP_TOWN and for
        /// DOWN_TOWN, plus two no-trump candidates, and each gets a predicted trick count. The
        /// chosen one is stored in _chosenBid, and ChoseBid turns it into a concrete Bid from
        /// availableBid. valuePotential, partnerInsight and addMoreCard are fractions that scale
        /// how many uncertain, partner and extra cards count.
        /// </summary>
        public Bid DetermineBid(
            GameTypeConfig gameConfig, 
            CardEngineConfig cardEngine,
            float valuePotential,
            float partnerInsight,
            float addMoreCard,
            List<Bid> availableBid)
        {
            TestLogManager.AddLog($" ******* DetermineBid - Index: { m_Player.GetIndex()} "
                + $"-- Potential Card: {valuePotential} -- Partner Insight: {partnerInsight}");

            // Groups the hand by suit and then appends every joker to every suit group, so each
            // trump candidate counts the jokers.
            var cardInPlayerHand = new List<Card>(m_Player.GetHand().GetCards());
            var splitSuit = SplitSuit(cardInPlayerHand);
            AddJokerToSplitSuit(splitSuit);

            // Reads the partner's actual hand so that PredictCardFormPartner can take a share of
            // its strongest cards.
            var cardInPartnerHand = new List<Card>(m_Player.Team.GetPartnerForPlayer(m_Player).GetHand().GetCards());
            var partnerSplitSuit = SplitSuit(cardInPartnerHand);
            AddJokerToSplitSuit(partnerSplitSuit);

            var listBidModelFinal = new List<BidAIModel>();
            listBidModelFinal.AddRange(OrderCardStrengthWithRank(splitSuit, partnerSplitSuit, gameConfig, Bid.Rank.UP_TOWN, Bid.Rank.NONE,
                                                                 valuePotential, partnerInsight, addMoreCard));
            listBidModelFinal.AddRange(OrderCardStrengthWithRank(splitSuit, partnerSplitSuit, gameConfig, Bid.Rank.DOWN_TOWN, Bid.Rank.NONE,
                                                                 valuePotential, partnerInsight, addMoreCard));

            listBidModelFinal.Add(OrderCardStrengthWithNoTrump(cardInPlayerHand,cardInPartnerHand, gameConfig, cardEngine, Bid.Rank.UP_TOWN,
                                                               valuePotential, partnerInsight, addMoreCard));

            listBidModelFinal.Add(OrderCardStrengthWithNoTrump(cardInPlayerHand, cardInPartnerHand, gameConfig, cardEngine, Bid.Rank.DOWN_TOWN,
                                                               valuePotential, partnerInsight, addMoreCard));

            // The last entry's pass flag decides whether passing is allowed, so availableBid must
            // be non-empty.
            bool canPass = availableBid.Last().pass;

            TestLogManager.AddLog($" +++ Can Pass:{canPass}" + "\n");

            string log = " +++ List Bid\n";
            foreach(var bid in listBidModelFinal)
            {
                // Empty candidates are skipped only in this log; they stay in the list.
                if (bid.ListCard.Count == 0)
                    continue;
                log += "+ " + bid.ToString() + "\n";
            }
            TestLogManager.AddLog(log);

            if (canPass)
            {
                // When passing is allowed, only candidates worth at least 8 tricks stay. If none
                // do, no candidate is kept and the AI passes.
                listBidModelFinal = listBidModelFinal.FindAll(p => p.NumberBid >= 8);
                _chosenBid = null;
                log = " +++ sort available bid\n";
                foreach (var bid in listBidModelFinal)
                {
                    log += "+ " + bid.ToString() + "\n";
                }
                TestLogManager.AddLog(log);

                // Ascending order puts the candidate that relies least on random potential cards
                // first, and the first entry is the one chosen below.
                listBidModelFinal = listBidModelFinal.OrderBy(p => p.NumberPotentialCard).ToList();
                log = " +++ sort potential\n";
                foreach (var bid in listBidModelFinal)
                {
                    log += "+ " + bid.ToString() + "\n";
                }
                TestLogManager.AddLog(log);
            }
            else
            {
                // When a bid is forced, the candidate with the highest total trick count comes
                // first.
                listBidModelFinal = listBidModelFinal.OrderByDescending(p => p.NumberBid).ToList();
                log = " +++ force chose bid\n";
                foreach (var bid in listBidModelFinal)
                {
                    log += "+ " + bid.ToString() + "\n";
                }
                TestLogManager.AddLog(log);
            }

            if (listBidModelFinal != null)
            {
                if (listBidModelFinal.Count > 0)
                {
                    // The first remaining candidate becomes _chosenBid.
                    _chosenBid = listBidModelFinal[0];

                    TestLogManager.AddLog($"Rank : {_chosenBid.Rank} -- Card: {LogList(_chosenBid.ListCard)}");
                }
            }

            var bidChose = ChoseBid(availableBid);
            Debug.Log(TestLogManager.builder.ToString());
            return bidChose;
        }

        /// <summary>
        /// Returns the strongest share of an already sorted partner list: round(partnerInsight ×
        /// count) cards taken from the front. For 4 cards and insight 0.5, percent is 0.25 and 0.5
        /// / 0.25 is 2, so 2 cards. An empty list makes percent infinite, so the division gives 0
        /// cards. Insight above 1 would ask GetRange for more cards than exist.
        /// </summary>
        private List<Card> PredictCardFormPartner(List<Card> cardPartner, float partnerInsight)
        {
            var res = new List<Card>(cardPartner);
            var listPredictCard = new List<Card>();

            float percent = 1f / res.Count;
            int numberOfCards = (int)System.Math.Round(partnerInsight / percent);

            listPredictCard.AddRange(res.GetRange(0, numberOfCards));

            return listPredictCard;
        }

        /// <summary>
        /// Compares the chosen candidate, raised by one trick, with the first offered bid, and
        /// either passes, accepts the first offered bid, or builds a WhistBid at the candidate's
        /// own rank. With no candidate it passes when allowed and otherwise takes the first offered
        /// bid.
        /// </summary>
        private Bid ChoseBid(List<Bid> availableBid)
        {
            if (availableBid.Count == 1)
                return availableBid[0];

            var passBid = availableBid.Last();
            var firstBid = availableBid.First();
            Bid choseBid = null;

            if (_chosenBid == null)
            {
                if(passBid.pass)
                {
                    return passBid;
                }
                return firstBid;
            }

            // Example: a candidate with NumberBid 8 gives bidTricks 9. If the first offered bid
            // needs 10 tricks and passing is allowed, the AI passes.
            var bidTricks = _chosenBid.NumberBid + 1;
            var bidRank = _chosenBid.Rank;

            if (passBid.pass)
            {
                //pass
                if (firstBid.numberOfTricks > bidTricks)
                {
                    choseBid = passBid;
                }
                else if (firstBid.numberOfTricks == bidTricks)
                {
                    // On equal trick counts the enum order of the ranks breaks the tie. A higher
                    // rank in the offered bid wins over this AI's bid.
                    if(bidRank < firstBid.rankBid)
                    {
                        choseBid = passBid;
                    }
                    else
                    {
                        choseBid = Bid.WhistBid(bidRank, bidTricks);
                    }
                }
                else
                {
                    choseBid = Bid.WhistBid(bidRank, bidTricks);
                }
            }
            else
            {
                //whist
                if(firstBid.numberOfTricks > bidTricks || (firstBid.numberOfTricks == bidTricks && bidRank < firstBid.rankBid))
                {
                    choseBid = firstBid;
                }
                else
                {
                    choseBid = Bid.WhistBid(bidRank, bidTricks);
                }
            }

            return choseBid;
            
        }

        /// <summary>
        /// Groups cards by Suit.name, keeping hand order within each group. The capacity of 4 only
        /// presizes the dictionary, and jokers form groups under their own suit names.
        /// </summary>
        private Dictionary<string, List<Card>> SplitSuit(List<Card> cardInHand)
        {
            Dictionary<string, List<Card>> result = new Dictionary<string, List<Card>>(4);
            Card card = null;
            for (int index=0;index< cardInHand.Count;index++)
            {
                card = cardInHand[index];
                if (!result.ContainsKey(card.Suit.name))
                {
                    result.Add(card.Suit.name, new List<Card>());
                }
                result[card.Suit.name].Add(card);
            }

            TestLogManager.AddLog($"  ---- SplitSuit -- \n");
            string log = string.Empty;
            foreach(var kv in result)
            {
                for(int index = 0; index < kv.Value.Count; index++)
                {
                    log += kv.Value[index].ToString() + " - ";
                }
                log += "\n";
            }
            TestLogManager.AddLog(log);

            return result;
        }

        /// <summary>
        /// Moves every joker group out of the dictionary and appends those cards to each remaining
        /// suit group. Keys are collected first because removing entries while enumerating Keys
        /// would throw. If the hand held only jokers, the dictionary ends empty.
        /// </summary>
        private void AddJokerToSplitSuit(Dictionary<string, List<Card>> splitSuit)
        {
            var listJoker = new List<string>();
            foreach(var key in splitSuit.Keys)
            {
                if (SuitChecker.IsJokerSuit(key))
                {
                    listJoker.Add(key);
                }
            }

            if (listJoker.Count == 0)
                return;
            var store = new Dictionary<string, List<Card>>();
            foreach (var kJoker in listJoker)
            {
                store[kJoker] = splitSuit[kJoker];
                splitSuit.Remove(kJoker);
            }

            foreach(var el in splitSuit)
            {
                foreach (var suitJoker in store)
                {
                    el.Value.AddRange(suitJoker.Value);
                }
            }

            TestLogManager.AddLog($"  ---- AddJokerToSplitSuit -- \n");
            string log = string.Empty;
            foreach (var kv in splitSuit)
            {
                for (int index = 0; index < kv.Value.Count; index++)
                {
                    log += kv.Value[index].ToString() + " - ";
                }
                log += "\n";
            }
            TestLogManager.AddLog(log);
        }

        /// <summary>
        /// Scores one no-trump candidate. The partner's hand is sorted for no-trump, its top share
        /// is added to the AI's own cards, and the combined list is re-sorted. CountCardPerRank
        /// then yields the assured and potential counts. Only the number of extra cards from
        /// AddMoreCard enters the model, not the cards themselves.
        /// </summary>
        private BidAIModel OrderCardStrengthWithNoTrump(
            List<Card> cardInHand,
            List<Card> cardInPartnerHand,
            GameTypeConfig gameConfig,
            CardEngineConfig cardEngine,
            Bid.Rank subRank,
            float valuePotential,
            float partnerInsight,
            float addMoreCard)
        {
            TestLogManager.AddLog($"--------- OrderCardStrengthWithNoTrump - subRank: {subRank}" + "\n");
            int assurredCard = 0;
            int potentialCard = 0;

            var orderedPartnerCards = OrderCardStrengthWithRank(gameConfig, Bid.Rank.NO_TRUMP, subRank, cardInPartnerHand, string.Empty);

            TestLogManager.AddLog($" ++++ Order Partner\n");
            TestLogManager.AddLog(LogList(orderedPartnerCards) + "\n");

            var cardPredictFormPartner = PredictCardFormPartner(orderedPartnerCards, partnerInsight);

            TestLogManager.AddLog($" **** cardPredictFormPartner\n");
            TestLogManager.AddLog(LogList(cardPredictFormPartner) + "\n");

            var newSplitSuit = new List<Card>(cardInHand);
            newSplitSuit.AddRange(cardPredictFormPartner);

            TestLogManager.AddLog($" **** new list\n");
            TestLogManager.AddLog(LogList(newSplitSuit) + "\n");

            var order = OrderCardStrengthWithRank(gameConfig, Bid.Rank.NO_TRUMP, subRank, newSplitSuit, string.Empty);
            TestLogManager.AddLog($" ++++ Order\n");
            TestLogManager.AddLog(LogList(order) + "\n");

            // Also truncates the list to its 12 strongest cards, and that truncated list is stored
            // in the model.
            order = CountCardPerRank(order, gameConfig, subRank, ref assurredCard, ref potentialCard);

            var addMores = AddMoreCard(order, addMoreCard);

            TestLogManager.AddLog($" **** add more care\n");
            TestLogManager.AddLog(LogList(addMores) + "\n");

            var bidModel = new BidAIModel();
            // Potential is scaled by valuePotential and rounded half to even. For example, 5 × 0.5
            // is 2.5, which rounds to 2.
            bidModel.UpdateData(order, Bid.Rank.NO_TRUMP, subRank, assurredCard, (int)System.Math.Round(potentialCard * valuePotential), addMores.Count);
            bidModel.SuitName = new Suit();

            TestLogManager.AddLog($" **** full predict\n");
            TestLogManager.AddLog(LogList(order) + "\n");
            TestLogManager.AddLog($" ---------------------------------- ");

            return bidModel;
        }

        /// <summary>
        /// Groups the sorted cards by rank and converts each group size to tricks. Groups stay in
        /// the assured count only while they form an unbroken run that starts with an ace. Every
        /// group after the first break counts as potential. Example: two aces give 1 assured; three
        /// kings one strength lower give 2 more assured; a single queen gives 0 tricks, which ends
        /// the run; a pair of jacks then adds 1 potential.
        /// </summary>
        private List<Card> CountCardPerRank(
            List<Card> listCard,
            GameTypeConfig gameConfig,
            Bid.Rank subRank,
            ref int numberAssured,
            ref int numberPotential)
        {
            TestLogManager.AddLog($" **** CountCardPerRank");
            var cardsPerRank = new Dictionary<int, List<Card>>();
            var newSuitOrder = new List<Card>(listCard);
            Card card = null;

            // Only the 12 strongest cards are considered.
            if (newSuitOrder.Count > 12)
                newSuitOrder.RemoveRange(12, listCard.Count - 12);

            for (int index = 0; index < newSuitOrder.Count; index++)
            {
                card = newSuitOrder[index];
                if (!cardsPerRank.ContainsKey(card.Rank))
                {
                    cardsPerRank.Add(card.Rank, new List<Card>());
                }

                cardsPerRank[card.Rank].Add(card);
            }

            if(cardsPerRank.Count == 0)
            {
                return newSuitOrder;
            }

            int count = 0;
            numberAssured = 0;
            numberPotential = 0;
            int strength = 0;

            var c = cardsPerRank.Values.First().First();
            int preStrength = 0;
            bool isAssured = false;
            // The assured run can only begin with an ace (rank 1). Otherwise isAssured stays false
            // and every group counts as potential.
            if (c.Rank == 1)
            {
                preStrength = GetCardStrength(c, string.Empty, gameConfig, Bid.Rank.NO_TRUMP, subRank);
                isAssured = true;
            }

            foreach (var rankCards in cardsPerRank)
            {
                TestLogManager.AddLog($" + {LogList(rankCards.Value)}");
                strength = GetCardStrength(rankCards.Value.First(), string.Empty, gameConfig, Bid.Rank.NO_TRUMP, subRank);
                count = ConvertCardToBid(rankCards.Value.Count);

                bool addedToAssured = false;
                if (isAssured)
                {
                    // A group continues the run when its strength equals the previous group's or
                    // is one below it. The first group is compared with itself, so the difference
                    // is 0.
                    if ((preStrength - strength) == 0 || (preStrength - strength) == 1)
                    {
                        if (count > 0)
                        {
                            numberAssured += count;
                            addedToAssured = true;
                        }
                    }
                }

                // Once a group fails, isAssured stays false for every later group.
                if (!addedToAssured)
                {
                    isAssured = false;

                    numberPotential += count;
                }

                preStrength = strength;
            }

            TestLogManager.AddLog($" + numberAssured: {numberAssured}");
            TestLogManager.AddLog($" + numberPotential: {numberPotential}");

            return newSuitOrder;
        }

        /// <summary>
        /// Maps the number of same-rank cards to trick credit: 4 gives 4, 3 gives 2, 2 gives 1. Any
        /// other count, including a single card or more than four, gives 0.
        /// </summary>
        private int ConvertCardToBid(int numberCard)
        {
            switch(numberCard)
            {
                case 4:
                    //four of a kind
                    return 4;
                case 3:
                    return 2;
                case 2:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Builds one candidate per suit group for the given rank. For each suit it adds the
        /// predicted share of the partner's same-suit cards, sorts with that suit as trump, and
        /// takes assured and randomly chosen potential cards from CalculateCardToBidRank. It then
        /// appends extra hand cards from AddMoreCard and re-sorts. The suit name comes from each
        /// group's first card, which belongs to that suit because AddJokerToSplitSuit appends
        /// jokers after the suit's own cards.
        /// </summary>
        private List<BidAIModel> OrderCardStrengthWithRank(
            Dictionary<string,List<Card>> splitSuit, 
            Dictionary<string, List<Card>> splitSuitPartner,
            GameTypeConfig gameConfig, 
            Bid.Rank rank, 
            Bid.Rank subRank, 
            float valuePotential,
            float partnerInsight,
            float addMoreCard)
        {
            TestLogManager.AddLog($"--------- OrderCardStrengthWithRank - rank: {rank}" + "\n");
            var bidModels = new List<BidAIModel>();
            int assurredCard = 0;
            int potentialCard = 0;
            foreach (var el in splitSuit)
            {
                TestLogManager.AddLog(" ---------------------------------- \n");
                var suit = el.Value.First().Suit.name;

                var newSplitSuit = new List<Card>(el.Value);

                TestLogManager.AddLog($" ++++ Order Partner\n");
                if (!splitSuitPartner.ContainsKey(suit))
                {
                    TestLogManager.AddLog($"no {suit} in partner");
                }
                else
                {
                    var orderedPartnerCards = OrderCardStrengthWithRank(gameConfig, rank, subRank, splitSuitPartner[suit], suit);

                    TestLogManager.AddLog(LogList(orderedPartnerCards) + "\n");

                    var cardPredictFormPartner = PredictCardFormPartner(orderedPartnerCards, partnerInsight);

                    newSplitSuit.AddRange(cardPredictFormPartner);

                    TestLogManager.AddLog($" **** predict form Partner\n");

                    TestLogManager.AddLog(LogList(cardPredictFormPartner) + "\n");

                    TestLogManager.AddLog($" **** new list\n");

                    TestLogManager.AddLog(LogList(newSplitSuit) + "\n");
                }
                // Reset for each suit, because the counts come back through ref and out
                // parameters.
                assurredCard = 0;
                potentialCard = 0;

                var newSplitSuitOrder = OrderCardStrengthWithRank(gameConfig, rank, subRank, newSplitSuit, suit);
                TestLogManager.AddLog($" ++++ Order Player\n");

                TestLogManager.AddLog(LogList(newSplitSuitOrder) + "\n");

                var predict = CalculateCardToBidRank(newSplitSuitOrder, gameConfig, rank, valuePotential, ref assurredCard, ref potentialCard);

                TestLogManager.AddLog($" **** predict player\n");

                TestLogManager.AddLog(LogList(predict) + "\n");

                var addMores = AddMoreCard(predict, addMoreCard);

                TestLogManager.AddLog($" **** more card\n");

                TestLogManager.AddLog(LogList(addMores) + "\n");

                predict.AddRange(addMores);

                predict = OrderCardStrengthWithRank(gameConfig, rank, subRank, predict, suit);

                TestLogManager.AddLog($" **** after add more card\n");

                TestLogManager.AddLog(LogList(predict) + "\n");

                var bidModel = new BidAIModel();
                bidModel.UpdateData(predict, rank, subRank, assurredCard, potentialCard, addMores.Count);
                bidModel.SuitName = new Suit(suit);
                bidModels.Add(bidModel);
                TestLogManager.AddLog(" ----------------------------------\n ");
            }
            TestLogManager.AddLog($" ---------------------------------- ");
            return bidModels;
        }

        /// <summary>
        /// Returns extra cards from the hand that are not in predictCard, taken from the front in
        /// hand order rather than by strength. The count is the truncation of addMoreCard × the
        /// cards left: for 8 left and 0.3, 0.3 / 0.125 gives 2.4, so 2 cards. Predicted cards that
        /// came from the partner are not in the hand, so they match nothing and are skipped.
        /// </summary>
        private List<Card> AddMoreCard(List<Card> predictCard, float addMoreCard)
        {
            var listCardAvailable = new List<Card>(m_Player.GetHand().GetCards());

            int index = 0;
            foreach(var card in predictCard)
            {
                index = listCardAvailable.FindIndex(p => p == card);
                if(index != -1)
                {
                    listCardAvailable.RemoveAt(index);
                }
            }

            float percent = 1f / listCardAvailable.Count;
            int numberOfCards = (int)(addMoreCard / percent);

            return listCardAvailable.GetRange(0, numberOfCards);
        }

        /// <summary>
        /// Writes each card followed by " - ". A null list gives an empty string.
        /// </summary>
        private string LogList(List<Card> orderSuit)
        {
            string log = string.Empty;
            if (orderSuit == null)
                return log;
            for (int index = 0; index < orderSuit.Count; index++)
            {
                log += orderSuit[index].ToString() + " - ";
            }
            return log;
        }

        /// <summary>
        /// Sorts strongest first using the evaluator keyed by ConvertRankToString. For no-trump
        /// sub-ranks every card is ranked by rank value alone. Otherwise the trump-suit cards and
        /// jokers come first, ordered by their per-card trump value, followed by the rest ordered
        /// by rank value. LINQ ordering is stable, so equal values keep their input order. Each
        /// trump card's UniqueID must be a key under the given suit, or the lookup throws.
        /// </summary>
        private List<Card> OrderCardStrengthWithRank(GameTypeConfig gameConfig, Bid.Rank rank, Bid.Rank subRank, List<Card> listSuit, string suit)
        {
            var order = new List<Card>();

            if (listSuit.Count == 0)
                return order;

            //get config 
            string rankConfig = ConvertRankToString(rank, subRank);

            var cardEvaluator = gameConfig.cardEvaluatorPerMode.rankValues[rankConfig];

            //sort
            if (subRank != Bid.Rank.NONE)
            {
                order = listSuit.OrderByDescending(p => cardEvaluator.rankValues[p.Rank]).ToList();
            }
            else
            {
                var cardTrump = listSuit.FindAll(p => p.Suit.name == suit || SuitChecker.IsJokerSuit(p.Suit.name));
                cardTrump = cardTrump.OrderByDescending(p => cardEvaluator.trumpBasedValueChanges[suit][p.UniqueID]).ToList();

                var cardNoTrump = listSuit.FindAll(p => p.Suit.name != suit && !SuitChecker.IsJokerSuit(p.Suit.name));
                cardNoTrump = cardNoTrump.OrderByDescending(p => cardEvaluator.rankValues[p.Rank]).ToList();

                order.AddRange(cardTrump);
                order.AddRange(cardNoTrump);
            }

            return order;
        }

        /// <summary>
        /// Starts a run at a leading ace and keeps adding cards of the same strength. It drops to
        /// the next strength, exactly one lower, only after four further cards of the current
        /// strength have followed its first card. Example: A, A, K gives count 1 when the king
        /// arrives, so the loop stops and returns the two aces.
        /// </summary>
        private List<Card> GetAssuredCardNoTrump(List<Card> orderCard, GameTypeConfig gameConfig, Bid.Rank subRank)
        {
            var assurredCard = new List<Card>();

            if (orderCard == null || orderCard.Count == 0)
                return assurredCard;

            //check ace
            if (orderCard[0].Rank != 1)
            {
                return assurredCard;
            }

            Card card = null;
            assurredCard.Add(orderCard[0]);
            int count = 0;
            int preStrength = GetCardStrength(orderCard[0], string.Empty, gameConfig, Bid.Rank.NO_TRUMP, subRank);
            int strength = 0;
            for (int index = 1; index < orderCard.Count; index++)
            {
                card = orderCard[index];
                strength = GetCardStrength(card, string.Empty, gameConfig, Bid.Rank.NO_TRUMP, subRank);
                if (strength == preStrength)
                {
                    count++;
                    assurredCard.Add(card);
                }
                else
                {
                    if((count == 4) && (preStrength - strength == 1))
                    {
                        count = 0;
                        assurredCard.Add(card);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return assurredCard;
        }

        /// <summary>
        /// Returns null for an empty list. When the strongest card is the big joker, it collects
        /// the cards right after it whose strength is exactly one below the big joker's, stopping
        /// at the first that isn't. preStrength is never updated in the loop, so every card is
        /// compared with the joker itself. It then combines that assured run with GetCardSureWin
        /// through PredictCardWithRank.
        /// </summary>
        private List<Card> CalculateCardToBidRank(List<Card> orderCard, GameTypeConfig gameConfig, 
                                                Bid.Rank rank, float valuePotential,
                                                ref int numberAssuredCard, ref int numberPotential)
        {
            if (orderCard == null || orderCard.Count == 0)
            {
                return null;
            }

            var assurredCard = new List<Card>();

            Card card = null;
            //check joker
            if (orderCard[0].UniqueID == BIG_JOKER)
            {
                // Strengths are looked up under the suit of the last card, which in a single suit
                // group is that suit's weakest card rather than a joker.
                var suit = orderCard.Last().Suit.name;

                assurredCard.Add(orderCard[0]);
                int preStrength = GetCardStrength(orderCard[0], suit, gameConfig, rank, Bid.Rank.NONE);
                int strength = 0;
                for (int index = 1; index < orderCard.Count; index++)
                {
                    card = orderCard[index];
                    strength = GetCardStrength(card, suit, gameConfig, rank, Bid.Rank.NONE);
                    if (preStrength - strength == 1)
                    {
                        assurredCard.Add(card);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            TestLogManager.AddLog($" +++ orderCard - {LogList(orderCard)}" + "\n");
            TestLogManager.AddLog($" +++ assurredCard - {LogList(assurredCard)}" + "\n");

            var sureWin = GetCardSureWin(orderCard, gameConfig, rank);

            TestLogManager.AddLog($" +++ SureWin - {LogList(sureWin)}" + "\n");

            var results = PredictCardWithRank(assurredCard, sureWin, valuePotential, out numberAssuredCard, out numberPotential);

            return results;
        }

        /// <summary>
        /// Removes the assured cards from sureWin, so each assured card must appear in it. It then
        /// picks random cards from the rest until their share reaches valuePotential. Example: 4
        /// left and 0.5 gives shares 0.25 and then 0.5, so 2 cards. A valuePotential of 0 picks
        /// none. Because Random.Range draws differ, repeated calls can give different candidates.
        /// The result is the assured cards followed by the picks.
        /// </summary>
        private List<Card> PredictCardWithRank(List<Card> assuredCard, List<Card> sureWin, float valuePotential, out int numberAssuredCard, out int numberPotential)
        {
            var results = new List<Card>();
            int index = 0;
            
            foreach(var card in assuredCard)
            {
                index = sureWin.FindIndex(p => p == card);
                sureWin.RemoveAt(index);
            }

            TestLogManager.AddLog($" +++ Potential - {LogList(sureWin)}" + "\n");

            float percent = 1f / sureWin.Count;
            float totalPercent = 0;

            while (sureWin.Count != 0)
            {
                if (totalPercent >= valuePotential)
                    break;
                
                totalPercent += percent;

                index = UnityEngine.Random.Range(0, sureWin.Count);

                results.Add(sureWin[index]);

                sureWin.RemoveAt(index);
            }

            numberAssuredCard = assuredCard.Count;
            numberPotential = results.Count;

            var cardAssures = new List<Card>(assuredCard);
            cardAssures.AddRange(results);

            return cardAssures;
        }

        /// <summary>
        /// Compares the held cards with the strongest cards this AI doesn't hold in the same trump
        /// suit, position by position. A held card counts when it is strictly stronger than its
        /// counterpart. Example: held values 10, 7, 3 against remaining 9, 8, 2 keeps the 10 and
        /// the 3. When the AI holds more cards than remain elsewhere, its surplus weakest cards are
        /// added as well. A list of only jokers returns empty.
        /// </summary>
        private List<Card> GetCardSureWin(List<Card> orderCard, GameTypeConfig gameConfig, Bid.Rank rank)
        {
            var result = new List<Card>();

            //get config 
            string rankConfig = ConvertRankToString(rank, Bid.Rank.NONE);

            var cardEvaluator = gameConfig.cardEvaluatorPerMode.rankValues[rankConfig];

            var card = orderCard.Find(p => !SuitChecker.IsJokerSuit(p.Suit.name));
            if(card == null)
            {
                return result;
            }

            var suit = card.Suit.name;
            var listAllCard = new List<string>();
            // The evaluator's table for this trump suit gives the full set of card IDs, and every
            // held card must be among them, or RemoveAt(-1) below throws.
            foreach(var kv in cardEvaluator.trumpBasedValueChanges[suit])
            {
                listAllCard.Add(kv.Key);
            }
            orderCard = orderCard.OrderByDescending(p => cardEvaluator.trumpBasedValueChanges[suit][p.UniqueID]).ToList();
            listAllCard = listAllCard.OrderByDescending(p => cardEvaluator.trumpBasedValueChanges[suit][p]).ToList();

            var cardID = string.Empty;
            int index = 0;
            for(int i = 0; i < orderCard.Count; i++)
            {
                cardID = orderCard[i].UniqueID;
                index = listAllCard.FindIndex(p => p == cardID);
                listAllCard.RemoveAt(index);
            }

            string log = string.Empty;
            foreach(var el in listAllCard)
            {
                log += el + " - ";
            }

            TestLogManager.AddLog($" +++ Remain Card: {log}" + "\n");

            int count = listAllCard.Count < orderCard.Count ? listAllCard.Count : orderCard.Count;
            int valueIndex = 0;
            int valueRemain = 0;
            for(int i = 0; i < count; i++)
            {
                valueIndex = cardEvaluator.trumpBasedValueChanges[suit][orderCard[i].UniqueID];
                valueRemain = cardEvaluator.trumpBasedValueChanges[suit][listAllCard[i]];
                if ( valueIndex > valueRemain)
                {
                    result.Add(orderCard[i]);
                }
            }

            if(orderCard.Count > count)
            {
                result.AddRange(orderCard.GetRange(count, orderCard.Count - count));
            }

            return result;
        }

        /// <summary>
        /// The no-trump counterpart of GetCardSureWin. It lists one rank per card type from the
        /// engine config and removes one entry per held card's rank. It then pairs held and
        /// remaining ranks by descending value, and a held card counts when its value is equal or
        /// higher. Unlike GetCardSureWin it does not add surplus held cards, and every held rank
        /// must appear in the list or RemoveAt throws.
        /// </summary>
        private List<Card> GetSureWinNoTrump(List<Card> orderCard, GameTypeConfig gameConfig, CardEngineConfig cardEngine, Bid.Rank subRank)
        {
            var result = new List<Card>();

            List<int> allCardRank = new List<int>();
            foreach(var kv in cardEngine.cardTypes)
            {
                allCardRank.Add(kv.Value.rank);
            }

            int index = 0;
            for (int i = 0; i < orderCard.Count; i++)
            {
                index = allCardRank.FindIndex(p => p == orderCard[i].Rank);
                allCardRank.RemoveAt(index);
            }

            string rankConfig = ConvertRankToString(Bid.Rank.NO_TRUMP, subRank);

            var cardEvaluator = gameConfig.cardEvaluatorPerMode.rankValues[rankConfig];

            allCardRank = allCardRank.OrderByDescending(p => cardEvaluator.rankValues[p]).ToList();
            orderCard = orderCard.OrderByDescending(p => cardEvaluator.rankValues[p.Rank]).ToList();

            int count = allCardRank.Count < orderCard.Count ? allCardRank.Count : orderCard.Count;
            int valueIndex = 0;
            int valueRemain = 0;
            for (int i = 0; i < count; i++)
            {
                valueIndex = cardEvaluator.rankValues[orderCard[i].Rank];
                valueRemain = cardEvaluator.rankValues[allCardRank[i]];
                if (valueIndex >= valueRemain)
                {
                    result.Add(orderCard[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Trump modes look the card up by UniqueID under the given suit. NO_TRUMP modes use only
        /// the card's rank, so the suit argument can be empty there.
        /// </summary>
        private int GetCardStrength(Card card, string suit, GameTypeConfig gameConfig, Bid.Rank rank, Bid.Rank subRank)
        {
            string rankConfig = ConvertRankToString(rank, subRank);

            var cardEvaluator = gameConfig.cardEvaluatorPerMode.rankValues[rankConfig];


            int strength = 0;
            if (rank != Bid.Rank.NO_TRUMP)
            {
                strength = cardEvaluator.trumpBasedValueChanges[suit][card.UniqueID];
            }
            else
            {
                strength = cardEvaluator.rankValues[card.Rank];
            }

            return strength;
        }

        /// <summary>
        /// Builds the evaluator key: "uptown", "downtown", or "notrump" with an optional "_uptown"
        /// or "_downtown". For example, NO_TRUMP with UP_TOWN gives "notrump_uptown". Any other
        /// rank gives an empty string.
        /// </summary>
        private string ConvertRankToString(Bid.Rank rank, Bid.Rank subRank)
        {
            var rankString = string.Empty;
            switch (rank)
            {
                case Bid.Rank.UP_TOWN:
                    rankString = "uptown";
                    break;
                case Bid.Rank.DOWN_TOWN:
                    rankString = "downtown";
                    break;
                case Bid.Rank.NO_TRUMP:
                    rankString = "notrump";
                    switch (subRank)
                    {
                        case Bid.Rank.DOWN_TOWN:
                            rankString += $"_downtown";
                            break;
                        case Bid.Rank.UP_TOWN:
                            rankString += $"_uptown";
                            break;
                    }
                    break;
            }
            return rankString;
        }
        #endregion
        /// <summary>
        /// Given a list of availably plays (already completely determined as valid), use the difficulty to determine which is the best
        /// play
        /// </summary>
        /// <param name="availablePlays"></param>
        /// <returns></returns>
        public override Card DeterminePlay(List<Card> availablePlays)
        {
            // The shoot-the-moon check runs only while the hand still holds 13 cards, which is
            // this seat's first play of the round. Once shooting, the AI gives up as soon as any
            // other player has taken a heart or the queen of spades.
            if (!m_ShootingTheMoon)
            {
                if (m_Player.GetHand().NumberOfCards == 13)
                {
                    m_ShootingTheMoon = ShouldWeShootTheMoon();
                }
            }
            else
            {
                // Loop through all the player's tricks, and if anyone other then the player holds any hearts or the queen of spades, then stop shooting the moon
                foreach (TrickPlayer player in m_CardGame.Players)
                {
                    if (player == m_Player)
                        continue;
                    if (NumberOfCardsInSetOfSuit(player.GetWonTricksPile().GetCards(), HEARTS_SUIT) != 0 || DoesSetIncludeCard(player.GetWonTricksPile().GetCards(), QUEEN_OF_SPADES))
                    {
                        m_ShootingTheMoon = false;
                    }
                }
            }

            // Runs every turn: it refreshes the lone opponent's point count and may switch this AI
            // to shooting the moon.
            ShouldWeAttemptToBlockShootTheMoonAttempt();

            // Scores start from 0 with the first legal card as the default. If no card scores
            // above 0, the first card is returned, so availablePlays must be non-empty.
            float bestDesirability = 0f;
            Card bestCard = availablePlays[0];
            List<float> desirabilities = new List<float>();

            // Set initial values to 0
            foreach (Card card in availablePlays)
            {
                desirabilities.Add(0f);
            }

            for (int i = 0; i < availablePlays.Count; i++)
            {
                // "timid" stat: How much does the player value avoiding winning the trick
                float valueOfCardFromTimid = 0f;
                valueOfCardFromTimid = CalculateDesirabilityOfAvoidingWin(availablePlays[i]);
                valueOfCardFromTimid *= m_Timid;

                // "bold" stat: How much does the player value the danger of a card when leading a trick
                float valueOfCardFromBold = 0f;
                float chanceQueenForcedToPlay = CalculateDangerOfCard(availablePlays[i]);
                valueOfCardFromBold = chanceQueenForcedToPlay;
                valueOfCardFromBold *= m_Bold;

                // "tactical" stat: How much does the player value setting up voids
                float valueOfCardFromTactical = 0f;
                float desireToVoidSuit = CalculateDesireToVoidSuit(availablePlays[i]);
                valueOfCardFromTactical = desireToVoidSuit;
                valueOfCardFromTactical *= m_Tactical;

                // Example: timid 0.9, bold 0.3 and tactical 0.6 after weighting average to 0.6.
                float totalDesirability = (valueOfCardFromTimid + valueOfCardFromBold + valueOfCardFromTactical) / 3;

                // While the jack of diamonds is unplayed, the 2 to 10 of diamonds are marked down
                // by 30%. The ace (rank 1) and the face cards are not.
                if(m_Difficulty != BaseDifficulty.EASY && m_UseSpecialLogicForJackOfDiamonds && 
                    !m_HasTheJackOfDiamondsBeenPlayed && availablePlays[i].Suit.name == DIAMONDS_SUIT && availablePlays[i].Rank != 1 && availablePlays[i].Rank < 11)
                {
                    totalDesirability *= 0.7f;
                }

                // General AI Logic when leading a trick
                if (m_Table.PlayArea.GetCards().Count == 0)
                {
                    // On HARD, when the cards played in a suit plus those still held make 13,
                    // nobody else holds that suit and leading it wins the trick. Example: 9 clubs
                    // played and 4 held gives 9 == 13 − 4. Such leads are cut to a tenth, except
                    // the jack of diamonds under the special logic, which is multiplied by ten.
                    if (m_Difficulty == BaseDifficulty.HARD && m_CardsPlayedOfEachSuit[availablePlays[i].Suit.name] == 13 - NumberOfCardsInSetOfSuit(m_Player.GetHand().GetCards(), availablePlays[i].Suit.name))
                    {
                        if(m_UseSpecialLogicForJackOfDiamonds && availablePlays[i].UniqueID == JACK_OF_DIAMONDS)
                        {
                            totalDesirability *= 10f;
                        }
                        else
                        {
                            totalDesirability *= 0.1f;
                        }
                    }
                    else if (availablePlays[i].Suit.name == SPADES_SUIT && availablePlays[i].Rank != 1 && availablePlays[i].Rank != 12 && availablePlays[i].Rank != 13)
                    {
                        if(DoesSetIncludeCard(m_Player.GetHand().GetCards(), QUEEN_OF_SPADES))
                        {
                            totalDesirability *= m_InterestInLeadingSpadesWithQueen;
                        }
                        else
                        {
                            totalDesirability *= m_InterestInLeadingSpadesWithoutQueen;
                        }
                    }
                }

                // While shooting the moon, this score replaces everything computed above.
                if (m_ShootingTheMoon)
                {
                    totalDesirability = DetermineDesirabilityOfPlayWhileShootingTheMoon(availablePlays[i]);
                }

                desirabilities[i] = totalDesirability;

                // The strict comparison keeps the earliest card among equal scores.
                if (totalDesirability > bestDesirability)
                {
                    bestDesirability = totalDesirability;
                    bestCard = availablePlays[i];
                }
            }



            // Handle Fallback scenario
            float bestFallbackDesirability = 0f;
            // Picks the highest score that is positive, below the best and within the threshold,
            // in place of the best card. Example: best 0.9 and threshold 0.2, with others at 0.8
            // and 0.75, chooses the 0.8 card.
            if (m_FallbackThreshold != 0 && !m_ShootingTheMoon)
            {
                for (int i = 0; i < desirabilities.Count; i++)
                {
                    if (desirabilities[i] > bestFallbackDesirability && desirabilities[i] < bestDesirability && 
                        desirabilities[i] > (bestDesirability - m_FallbackThreshold))
                    {
                        bestFallbackDesirability = desirabilities[i];
                        bestCard = availablePlays[i];
                    }
                }
            }

            return bestCard;
        }

        /// <summary>
        /// Scores a card while shooting the moon. A small offset of up to 0.1 favours cards with a
        /// lower danger score. When shouldAvoidTrick ends up true, the card's chance of winning the
        /// trick is added on top, so cards that take this trick score higher. Otherwise only the
        /// offset is returned.
        /// </summary>
        private float DetermineDesirabilityOfPlayWhileShootingTheMoon(Card card)
        {
            List<Card> cardsInPlay = m_Table.PlayArea.GetCards();
            // Default the lead suite to the value of the card being played, since we don't know what the actual lead suite is at this time
            // The correct value is assigned later
            Suit ledSuit = card.Suit;
            if (cardsInPlay.Count > 0)
            {
                ledSuit = cardsInPlay[0].Suit;
            }


            // First, calculate the desirability of playing the card for library purposes
            float desirabilityOffsetForSavingCards = (1f - CalculateDangerOfCard(card)) * 0.1f;

            // Then calculate the desirability of playing the card for shooting the moon purposes
            bool shouldAvoidTrick = false;
            float desirabilityForShootTheMoonPurposes = DetermineChanceOfWinningTrick(card, ledSuit);

            //The following code deals with all the scenarios where the AI should try to avoid a trick with hearts or the queen of spades in it
            bool hasHearts = NumberOfCardsInSetOfSuit(cardsInPlay, HEARTS_SUIT) > 0;
            bool hasQueenOfSpades = DoesSetIncludeCard(cardsInPlay, QUEEN_OF_SPADES);
            bool hasJackOfDiamonds = false;
            if (m_UseSpecialLogicForJackOfDiamonds)
            {
                hasJackOfDiamonds = DoesSetIncludeCard(cardsInPlay, JACK_OF_DIAMONDS);
            }
            if (hasHearts || hasQueenOfSpades || hasJackOfDiamonds)
            {
                shouldAvoidTrick = true;
            }

            // Beyond point cards already in the trick, non-easy play also sets the flag unless
            // every opponent yet to play is recorded void of both hearts and spades. With no
            // opponents left, that count matches trivially.
            if (!shouldAvoidTrick)
            {
                if (m_Difficulty != BaseDifficulty.EASY)
                {
                    bool allOpponentsWouldWin = true;
                    List<TrickPlayer> opponentsThatNeedToPlay = OpponentsThatHaveNotPlayed();
                    int numOpponentsThatNeedToPlay = opponentsThatNeedToPlay.Count;
                    int numOpponentsVoidedOfHearts = 0;
                    int numOpponentsVoidedOfSpades = 0;
                    foreach (TrickPlayer player in opponentsThatNeedToPlay)
                    {
                        if (m_VoidedSuits.ContainsKey(player))
                        {
                            if (m_VoidedSuits[player].Contains(HEARTS_SUIT))
                            {
                                numOpponentsVoidedOfHearts++;
                            }
                            if (m_VoidedSuits[player].Contains(SPADES_SUIT))
                            {
                                numOpponentsVoidedOfSpades++;
                            }
                        }
                    }
                    if (numOpponentsVoidedOfHearts == numOpponentsThatNeedToPlay && numOpponentsVoidedOfSpades == numOpponentsThatNeedToPlay)
                    {
                        allOpponentsWouldWin = false;
                    }

                    if (allOpponentsWouldWin)
                    {
                        shouldAvoidTrick = true;
                    }
                }
                else
                {
                    // Easy mode avoids the current trick while fewer than three cards have been played
                    if (cardsInPlay.Count < 3)
                    {
                        shouldAvoidTrick = true;
                    }
                }
            }

            // A card that cannot win this trick is penalised by 2 if it is a heart or the queen of
            // spades, because either would give points away.
            if (desirabilityForShootTheMoonPurposes == 0f)
            {
                // Now we know we are trying to avoid winning this trick, so don't play hearts or queen of spades
                if (card.Suit.name == HEARTS_SUIT || card.UniqueID == QUEEN_OF_SPADES)
                {
                    desirabilityOffsetForSavingCards -= 2f;
                }
            }

            if (shouldAvoidTrick && m_Player.GetHand().NumberOfCards == 13)
            {
                // It's the first trick of the game, and even easy mode prefers not to unload hearts/queen of spades on the first trick
                // if it has other options
                shouldAvoidTrick = false;
            }

            if (shouldAvoidTrick)
            {
                return desirabilityForShootTheMoonPurposes + desirabilityOffsetForSavingCards;
            }

            return desirabilityOffsetForSavingCards;
        }

        /// <summary>
        /// Fewer cards held in the suit raise the score. One card gives 1.0, and four give 1 −
        /// 3/13, about 0.77.
        /// </summary>
        private float CalculateDesireToVoidSuit(Card card)
        {
            float desireToVoidSuit = 1f - (NumberOfCardsInSetOfSuit(m_Player.GetHand().GetCards(), card.Suit.name) - 1) / 13f;
            return desireToVoidSuit;
        }

        /// <summary>
        /// When leading a card, what is the probability that the card will cause the queen of spade to be played
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float CalculateDangerOfCard(Card card)
        {
            // Example for the fallback branch: the 10 of clubs has strength 10/14 ≈ 0.714, times
            // 0.7 ≈ 0.5.
            float chanceForQueenToEnterEventually = 0f;

            bool suitIsHearts = false;
            bool suitIsSpades = false;
            bool suitIsDiamonds = false;

            if (card.Suit.name == HEARTS_SUIT)
                suitIsHearts = true;
            if (card.Suit.name == SPADES_SUIT)
                suitIsSpades = true;
            if (card.Suit.name == DIAMONDS_SUIT)
                suitIsDiamonds = true;

            float strengthOfCardRank = StrengthOfCardRank(card);

            // Once the queen of spades is recorded as played, non-easy play scores spades like any
            // other suit.
            if (m_Difficulty != BaseDifficulty.EASY && m_HasTheQueenBeenPlayed)
            {
                suitIsSpades = false;
            }

            if (suitIsHearts)
            {
                // the higher the rank, the greater the chance the hearts card will lead to a heart or queen of spades being played
                // Ace would be 0.8, while the 2 would be about 0.37
                chanceForQueenToEnterEventually = 0.3f + strengthOfCardRank * 0.5f;
            }
            else if (suitIsSpades)
            {
                // The ace, king and queen of spades get fixed high values. Lower spades scale with
                // rank at 0.6.
                if (card.Rank == 1)
                {
                    chanceForQueenToEnterEventually = 0.95f;
                }
                else if (card.Rank == 13)
                {
                    chanceForQueenToEnterEventually = 0.9f;
                }
                else if (card.Rank == 12)
                {
                    chanceForQueenToEnterEventually = 1f;
                }
                else
                {
                    chanceForQueenToEnterEventually = strengthOfCardRank * 0.6f;
                }
            }
            else if (suitIsDiamonds && m_UseSpecialLogicForJackOfDiamonds && !m_HasTheJackOfDiamondsBeenPlayed && !m_ShootingTheMoon)
            {
                if (card.Rank == 1)
                {
                    chanceForQueenToEnterEventually = 0.01f;
                }
                else if (card.Rank == 13)
                {
                    chanceForQueenToEnterEventually = 0.012f;
                }
                else if (card.Rank == 12)
                {
                    chanceForQueenToEnterEventually = 0.013f;
                }
                else if (card.Rank == 11)
                {
                    chanceForQueenToEnterEventually = 0.0f;
                }
                else
                {
                    chanceForQueenToEnterEventually = strengthOfCardRank * 0.7f;
                }
            }
            else
            {
                chanceForQueenToEnterEventually = strengthOfCardRank * 0.7f;
            }

            return chanceForQueenToEnterEventually;
        }

        /// <summary>
        /// Return a list of players that have not played a card for the current trick
        /// </summary>
        /// <returns></returns>
        private List<TrickPlayer> OpponentsThatHaveNotPlayed()
        {
            List<TrickPlayer> result = new List<TrickPlayer>();

            foreach (TrickPlayer player in m_CardGame.Players)
            {
                if (player == m_Player)
                    continue;
                bool hasPlayed = false;
                foreach (Card card in m_Table.PlayArea.GetCards())
                {
                    if (m_CardGame.GetTrickPlayerForCardPlayer(m_Table.PlayArea.GetPlayerForCard(card)) == player)
                    {
                        hasPlayed = true;
                    }
                }
                if (hasPlayed == false)
                {
                    result.Add(player);
                }
            }

            return result;
        }

        /// <summary>
        /// Return a list of cards that aren't in hand or in play
        /// </summary>
        /// <returns></returns>
        private List<Card> UnplayedCards()
        {
            List<Card> result = new List<Card>();

            foreach (TrickPlayer player in m_CardGame.Players)
            {
                if (player != m_Player)
                {
                    result.AddRange(player.GetHand().GetCards());
                }
            }

            return result;

        }

        /// <summary>
        /// Return a value representing the percentage chance that no card in the unplayed cards
        /// can beat this card of the same suit
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float StrengthOfCardComparedToRemainingCards(Card card)
        {
            float result = 0f;
            List<Card> unplayedCards = UnplayedCards();

            int weakerCardsFoundInSure = 0;
            int strongerCardsFoundInSure = 0;

            foreach (Card unplayedCard in unplayedCards)
            {
                if (unplayedCard.Suit == card.Suit)
                {
                    if (StrengthOfCardRank(card) < StrengthOfCardRank(unplayedCard))
                    {
                        strongerCardsFoundInSure++;
                    }
                    else
                    {
                        weakerCardsFoundInSure++;
                    }
                }
            }

            if(strongerCardsFoundInSure == 0)
            {
                result = 1f;
            }
            else if(weakerCardsFoundInSure == 0)
            {
                result = 0f;
            }
            else
            {
                result = (float)weakerCardsFoundInSure / (strongerCardsFoundInSure + weakerCardsFoundInSure);
            }

            return result;
        }

        /// <summary>
        /// Return the chance that this trick will return to me when played
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float DetermineChanceOfWinningTrick(Card card, Suit ledSuit)
        {
            List<Card> cardsInPlay = m_Table.PlayArea.GetCards();


            bool cardWinsTrick = DoesCardWinTrick(card);
            float result = 0f;
            if (cardWinsTrick == false)
            {
                result = 0f;
                return result;
            }
            if (cardsInPlay.Count == 3)
            {
                result = 1f;
                return result;
            }

            if (m_Difficulty == BaseDifficulty.MEDIUM || m_Difficulty == BaseDifficulty.HARD)
            {
                List<TrickPlayer> opponentsThatNeedToPlay = OpponentsThatHaveNotPlayed();
                // Are all the opponents void of the led suit?
                int numOpponentsVoidOfLedSuit = 0;
                foreach(TrickPlayer player in opponentsThatNeedToPlay)
                {
                    if(m_VoidedSuits.ContainsKey(player) && m_VoidedSuits[player].Contains(ledSuit.name))
                    {
                        numOpponentsVoidOfLedSuit++;
                    }
                }
                if (numOpponentsVoidOfLedSuit == opponentsThatNeedToPlay.Count)
                {
                    // Guarunteed to win
                    result = 1f;
                    return result;
                }

                // Otherwise calculate the strength of the card
                if (m_Difficulty == BaseDifficulty.HARD)
                {
                    result = StrengthOfCardComparedToRemainingCards(card);
                    if (result == 1f)
                    {
                        return result;
                    }

                    // And know if opponents are void (aka not have a suit that 
                    // matches the ledSuit)
                    if (cardsInPlay.Count == 0)
                    {
                        return result;
                    }
                }
            }
            // AI not smart enough to calculate; gonna win what's it's chance is for the card's relative rank
            result = StrengthOfCardRank(card);
            return result;
        }

        /// <summary>
        /// This is used for the general desire to create a void logic
        /// Determine if an opponent doesn't have a card at all that match the card's given suit
        /// returns 0 if there is an opponent who hasn't played a card for this trick yet, and doesn't have any card that matches the given suit
        /// returns 0 is no one capable doesn't have any card of that given suit
        /// returns 0.8 (or 1) depending if the hand was played or is potential otherwise
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float CalculateChanceForTrickToContainDangerousCard(string cardUniqueID, string suit, string ledSuit, Card card)
        {
            // With the lookup enabled, player becomes the opponent holding the queen of spades and
            // isSearching is set. Otherwise the checks below rely on recorded voids.
            TrickPlayer player = null;
            bool isSearching = false;
            if (cardUniqueID == QUEEN_OF_SPADES && m_QueenFindingCheatLevel != 0)
            {
                foreach (TrickPlayer tmpPlayer in m_CardGame.Players)
                {
                    if (tmpPlayer == m_Player)
                        continue;
                    if (DoesSetIncludeCard(tmpPlayer.GetHand().GetCards(), cardUniqueID))
                    {
                        player = tmpPlayer;
                        isSearching = true;
                        break;
                    }
                }
            }


            float result = 0f;
            List<Card> cardsInPlay = m_Table.PlayArea.GetCards();
            // The card already in the trick, or being played now, is certain to land. The AI
            // holding it while playing another card makes it impossible.
            bool cardIsAlreadyPlayed = DoesSetIncludeCard(cardsInPlay, cardUniqueID);
            if (cardIsAlreadyPlayed)
            {
                result = 1f;
                return result;
            }
            if (card.UniqueID == cardUniqueID)
            {
                result = 1f;
                return result;
            }

            if (DoesSetIncludeCard(m_Player.GetHand().GetCards(), cardUniqueID) && card.UniqueID != cardUniqueID)
            {
                result = 0f;
                return result;
            }

            if (cardsInPlay.Count == 3)
            {
                // If only one player hasn't played, we don't know for sure if he's void of the
                // suit led, so try a calculation to see if we can be more certain
                result = 0f;
                return result;
            }

            bool needsToFallBackOnDefault = false;

            // Runs on MEDIUM and HARD, or on any difficulty while the holder is known. On EASY the
            // default branch further down then overwrites any value set here unless an early
            // return was taken.
            if ((m_Difficulty == BaseDifficulty.MEDIUM || m_Difficulty == BaseDifficulty.HARD) || isSearching)
            {

                result = 0f;
                List<TrickPlayer> opponentsThatNeedToPlay = OpponentsThatHaveNotPlayed();
                int numOpponentsThatNeedToPlay = opponentsThatNeedToPlay.Count;
                int numOpponentsVoidOfSuit = 0;
                int numOpponentsVoidOfLedSuit = 0;
                bool targetPlayerHasPlayedCard = false;
                bool targetPlayerCanBeatHand = false;

                List<TrickPlayer> playersThatHaveNotPlayed = OpponentsThatHaveNotPlayed();
                foreach (TrickPlayer tmpPlayer in playersThatHaveNotPlayed)
                {
                    if (isSearching == true && tmpPlayer == player)
                    {
                        targetPlayerCanBeatHand = true;

                    }
                    if (m_VoidedSuits.ContainsKey(tmpPlayer))
                    {
                        if (m_VoidedSuits[tmpPlayer].Contains(suit))
                        {
                            numOpponentsVoidOfSuit++;
                        }
                        else if (m_VoidedSuits[tmpPlayer].Contains(ledSuit))
                        {
                            numOpponentsVoidOfLedSuit++;
                            if (isSearching == true && tmpPlayer == player)
                            {
                                targetPlayerHasPlayedCard = true;
                            }
                        }
                    }

                }

                // Holder known: if they have already played this trick, the result is 0. If the
                // dangerous suit was led, the result is 0.95. Otherwise level 2 and above check
                // the holder's real hand for the led suit, giving 0.95 when it is missing and 0
                // when it is present. Level 1 gives 0.95 only when the holder is recorded void of
                // the led suit, and falls through otherwise.
                if (isSearching == true)
                {
                    if (targetPlayerCanBeatHand == false)
                    {
                        result = 0f;
                        return result;
                    }
                    else
                    {
                        if (suit != ledSuit)
                        {
                            if (m_QueenFindingCheatLevel >= 2)
                            {
                                if (NumberOfCardsInSetOfSuit(player.GetHand().GetCards(), ledSuit) == 0)
                                {
                                    targetPlayerHasPlayedCard = true;
                                }
                                else
                                {
                                    return 0f;
                                }
                            }
                            if (targetPlayerHasPlayedCard == true && targetPlayerCanBeatHand == true)
                            {
                                result = .95f;
                                return result;
                            }
                        }
                        else
                        {
                            if (targetPlayerCanBeatHand == true)
                            {
                                result = .95f;
                                return result;
                            }
                        }
                    }
                }

                // If some remaining opponent may still hold the suit and it wasn't led, a recorded
                // void in the led suit gives 0.8. If everyone still to play is void of the suit,
                // the result is 0.
                if (numOpponentsThatNeedToPlay > numOpponentsVoidOfSuit)
                {
                    if (suit != ledSuit)
                    {
                        if (numOpponentsVoidOfLedSuit > 0)
                        {
                            result = 0.8f;
                        }
                        else
                        {
                            needsToFallBackOnDefault = true;
                        }
                    }
                    else
                    {
                        needsToFallBackOnDefault = true;
                    }
                }
                else
                {
                    // Everyone's void of the suit, won't break a thing
                    result = 0f;
                }
            }
            if (m_Difficulty == BaseDifficulty.EASY || needsToFallBackOnDefault)
            {
                // Default estimate: 0.8 while the suit was led and fewer than three cards are
                // down. Otherwise it grows with tricks played and shrinks with cards in the trick.
                // Example: 4 tricks played and 1 card down gives (0.8 + 4/13 × 0.2) × 0.67 ≈ 0.58.
                if (cardsInPlay.Count < 3 && ledSuit == suit)
                {
                    result = 0.8f;
                }
                else
                {
                    result = 1f;
                    int numberOfTricksPlayed = 13 - m_Player.GetHand().GetCards().Count;
                    result *= 0.8f + numberOfTricksPlayed / 13f * 0.2f;
                    result *= 1f - cardsInPlay.Count * 0.33f;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines the number of losing hands of the given suit
        /// Aces and Below are a GIVEN loss for this suit. If suit >= 3 cards, Kings and Below are a loss
        /// If the player has max cards, Queens and Below are also a loss.
        /// Top 3 cards for any suit are the max
        /// </summary>
        /// <param name="hand"></param>
        /// <param name="suit"></param>
        /// <returns></returns>
        private int NumberOfLosingHandsForSuit(List<Card> hand, string suit)
        {
            // Counts at most three cards and subtracts one each for an ace, a king when the suit
            // has two or more cards, and a queen when it has three or more. Example: A, K, 7, 5
            // gives 3 − 1 − 1 = 1. Q, 4 gives 2, because the queen counts only with three or more
            // cards.
            List<Card> cardsOfSuit = GetAllCardsOfSuit(hand, suit);
            int numberCards = cardsOfSuit.Count;
            if (numberCards > 3)
            {
                numberCards = 3;
            }
            if (cardsOfSuit.Count == 0)
            {
                // No cards of a suit means 0 losing hands (a.k.a. a voided suit)
                return 0;
            }
            if (cardsOfSuit.Count >= 1)
            {
                if (DoesCardSetIncludeRank(cardsOfSuit, 1))
                {
                    numberCards -= 1;
                }
            }
            if (cardsOfSuit.Count >= 2)
            {
                if (DoesCardSetIncludeRank(cardsOfSuit, 13))
                {
                    numberCards -= 1;
                }
            }
            if (cardsOfSuit.Count >= 3)
            {
                if (DoesCardSetIncludeRank(cardsOfSuit, 12))
                {
                    numberCards -= 1;
                }
            }
            return numberCards;

        }

        /// <summary>
        /// Returns true on the first card with the given rank, and false for an empty set.
        /// </summary>
        private bool DoesCardSetIncludeRank(List<Card> cardSet, int rank)
        {
            foreach (Card card in cardSet)
            {
                if (card.Rank == rank)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides to shoot the moon when the number of losing hands over all suits
        /// is within the losing trick threshold
        /// </summary>
        /// <returns></returns>
        private bool ShouldWeShootTheMoon()
        {
            // Only the four named suits are counted, so jokers add nothing. Example: with
            // threshold 2, a total of 2 returns true and raises the event.
            List<Card> hand = m_Player.GetHand().GetCards();
            int numberOfLossingCards = 0;
            numberOfLossingCards += NumberOfLosingHandsForSuit(hand, DIAMONDS_SUIT);
            numberOfLossingCards += NumberOfLosingHandsForSuit(hand, SPADES_SUIT);
            numberOfLossingCards += NumberOfLosingHandsForSuit(hand, HEARTS_SUIT);
            numberOfLossingCards += NumberOfLosingHandsForSuit(hand, CLUBS_SUIT);


            if (numberOfLossingCards <= m_ShootTheMoonLosingTrickThreshold)
            {
                if (onDecidedToShootTheMoon != null)
                {
                    onDecidedToShootTheMoon(this);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The chance that a trick will containt the queen of spades, given I don't play the card
        /// Calculate the strength of the card I'm playing
        /// Calculate the strength of the cards remaining unplayed and in other peoples hand
        /// If the card I'm playing is stronger than the unplayed remaining cards, and this card will always win, then provide 100% chance
        /// that this card will win if played
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float CalculateDesirabilityOfAvoidingWin(Card card)
        {
            // Returns 1 minus the risk of taking points, plus bonuses. The queen chance (q) and
            // hearts chance (h) are weighted 1.2 and 0.8. Their sum is multiplied by the chance W
            // that this card wins the trick. The spade-lead favour term is further reduced by q ×
            // W. The jack-of-diamonds and blocking bonuses are added as 2 × chance × W. Example: q
            // 0.5, h 0.4, W 1, no bonuses gives 1 − 0.92 = 0.08, so cards unlikely to win score
            // near 1.
            float chanceQueenFallsOnSpadesFallsOnMe = 0f;
            float chanceQueenFallsIfIDontPlay = 0f;
            List<Card> cardsInPlay = m_Table.PlayArea.GetCards();

            //This is kinda hacky, but I'm not changing the DetermineChanceOfWinningTrick method.  The ledSuit should eventually be the suit of the 0 card, but
            //if the 0 card doesn't exist then the ledSuit will be default to the current card played.
            float desirabilityOffsetFromChanceOfWinning = 0f;
            float desirabilityToFavorSpadesWhileQueenOfSpadesInHand = 0f;
            float chanceJackOfDiamondsWillFall = 0f;
            Suit ledSuit = card.Suit;
            if (cardsInPlay.Count > 0)
            {
                ledSuit = cardsInPlay[0].Suit;
            }
            bool suitIsSpades = ledSuit.name == SPADES_SUIT;
            // The jack's chance is 1 if it is already in the trick and 0 once recorded played.
            // When playing the jack itself, it is 1 if opponents hold no higher diamond, or on
            // EASY with nobody left to play, or above EASY with every remaining opponent recorded
            // void of diamonds.
            if(DoesSetIncludeCard(cardsInPlay, JACK_OF_DIAMONDS))
            {
                chanceJackOfDiamondsWillFall = 1f;
            }
            else if (m_HasTheJackOfDiamondsBeenPlayed)
            {
                chanceJackOfDiamondsWillFall = 0f;
            }
            else if (card.UniqueID == JACK_OF_DIAMONDS)
            {
                chanceJackOfDiamondsWillFall = 0f;
                List<TrickPlayer> opponentsThatNeedToPlay = OpponentsThatHaveNotPlayed();
                int numOpponentsThatNeedToPlay = opponentsThatNeedToPlay.Count;
                int numOpponentsVoidOfSuit = 0;
                foreach (TrickPlayer player in opponentsThatNeedToPlay)
                {
                    if (m_VoidedSuits.ContainsKey(player) && m_VoidedSuits[player].Contains(DIAMONDS_SUIT))
                    {
                        numOpponentsVoidOfSuit++;
                    }
                }
                List<Card> unplayedCards = UnplayedCards();
                if(!DoesSetIncludeCard(unplayedCards, QUEEN_OF_DIAMONDS) && !DoesSetIncludeCard(unplayedCards, KING_OF_DIAMONDS) && !DoesSetIncludeCard(unplayedCards, ACE_OF_DIAMONDS))
                {
                    chanceJackOfDiamondsWillFall = 1f;
                }
                else if(numOpponentsThatNeedToPlay == 0 && m_Difficulty == BaseDifficulty.EASY)
                {
                    chanceJackOfDiamondsWillFall = 1f;
                }
                else if(m_Difficulty != BaseDifficulty.EASY && numOpponentsThatNeedToPlay == numOpponentsVoidOfSuit)
                {
                    chanceJackOfDiamondsWillFall = 1f;
                }
                else
                {
                    chanceJackOfDiamondsWillFall = 0f;
                }
            }

            // Above EASY, a queen of spades recorded as played and not in this trick can no longer
            // land, so the full estimate is skipped.
            if(!DoesSetIncludeCard(cardsInPlay, QUEEN_OF_SPADES) && m_HasTheQueenBeenPlayed && m_Difficulty != BaseDifficulty.EASY)
            {
                chanceQueenFallsOnSpadesFallsOnMe = 0f;
            }
            else
            {
                chanceQueenFallsOnSpadesFallsOnMe = CalculateChanceForTrickToContainDangerousCard(
                    QUEEN_OF_SPADES,
                    SPADES_SUIT,
                    ledSuit.name,
                    card);

                // if spades were led, give priority to playing the queen or the high spades

                if (suitIsSpades)
                {
                    // On a spade lead, the queen itself and, with fewer than three cards down, the
                    // king or ace of spades get a favour of 2. This term is subtracted, scaled by
                    // q and W, so it lowers their score.
                    if (card.UniqueID == QUEEN_OF_SPADES)
                    {
                        desirabilityToFavorSpadesWhileQueenOfSpadesInHand = 2f;
                    }
                    else if (cardsInPlay.Count < 3 && card.Suit.name == SPADES_SUIT)
                    {
                        if (card.Rank == 13 || card.Rank == 1)
                        {
                            desirabilityToFavorSpadesWhileQueenOfSpadesInHand = 2f;
                        }
                    }

                }
            }

            // A heart already in the trick, or this card being a heart, makes the hearts chance 1.
            // When this seat plays last with no heart down, the chance is 0.
            if (DoesSetIncludeHeart(cardsInPlay) || card.Suit.name == HEARTS_SUIT)
            {
                chanceQueenFallsIfIDontPlay = 1f;
            }
            else if (cardsInPlay.Count == 3)
            {
                chanceQueenFallsIfIDontPlay = 0f;
            }
            else
            {
                bool needsToFallBackOnDefault = false;

                if (m_Difficulty == BaseDifficulty.MEDIUM || m_Difficulty == BaseDifficulty.HARD)
                {
                    // Medium Calculation: Scan the tricks of all the players that have not played and determine
                    // if ALL the users that have not played will win the hand, and if they will, return 1f
                    chanceQueenFallsIfIDontPlay = 0f;
                    List<TrickPlayer> opponentsThatNeedToPlay = OpponentsThatHaveNotPlayed();
                    int numOpponentsThatNeedToPlay = opponentsThatNeedToPlay.Count;
                    int numOpponentsVoidOfSuit = 0;
                    foreach (TrickPlayer player in opponentsThatNeedToPlay)
                    {
                        if (m_VoidedSuits.ContainsKey(player) && m_VoidedSuits[player].Contains(HEARTS_SUIT))
                        {
                            numOpponentsVoidOfSuit++;
                        }
                    }
                    if (numOpponentsThatNeedToPlay > numOpponentsVoidOfSuit)
                    {
                        needsToFallBackOnDefault = true;
                    }
                    else
                    {
                        chanceQueenFallsIfIDontPlay = 0f;
                    }
                }
                // EASY and the fallback case scale by tricks played and cards down. Example: 6
                // tricks played and 2 cards down gives 6/13 × 0.34 ≈ 0.16.
                if (m_Difficulty == BaseDifficulty.EASY || needsToFallBackOnDefault)
                {
                    // Considers the number of tricks that have already been played
                    int numberOfTricksPlayed = 13 - m_Player.GetHand().GetCards().Count;
                    chanceQueenFallsIfIDontPlay = numberOfTricksPlayed / 13f;
                    chanceQueenFallsIfIDontPlay *= 1f - cardsInPlay.Count * 0.33f;
                }
            }

            desirabilityOffsetFromChanceOfWinning = DetermineChanceOfWinningTrick(card, ledSuit);

            float blockingBonus = 0f;

            // Past each threshold that risk is zeroed. When it was certain, the score gains 2 × W
            // so that winning the trick blocks the lone opponent. The second block assigns rather
            // than adds, so when both apply the bonus stays 2 × W.
            if (m_NumberOfHeartsTakenByPlayerShootingTheMoon >= STM_BLOCK_QUEEN_THRESHOLD)
            {
                if (chanceQueenFallsOnSpadesFallsOnMe >= 1.0f)
                {
                    blockingBonus = 2 * desirabilityOffsetFromChanceOfWinning;
                }
                chanceQueenFallsOnSpadesFallsOnMe = 0.0f;
            }
            if (m_NumberOfHeartsTakenByPlayerShootingTheMoon >= STM_BLOCK_HEART_THRESHOLD)
            {
                if (chanceQueenFallsIfIDontPlay >= 1.0f)
                {
                    blockingBonus = 2 * desirabilityOffsetFromChanceOfWinning;
                }
                chanceQueenFallsIfIDontPlay = 0;
            }

            float valueDenominator = 0f;
            valueDenominator += chanceQueenFallsOnSpadesFallsOnMe * 1.2f;
            valueDenominator += chanceQueenFallsIfIDontPlay * 0.8f;

            int tricksAlreadyPlayed = 13 - m_Player.GetHand().GetCards().Count;
            // On this seat's first trick, above EASY, the queen and hearts risks are ignored. This
            // happens before the favour term is computed, so that term also becomes 0.
            if (tricksAlreadyPlayed == 0 && m_Difficulty != BaseDifficulty.EASY)
            {
                chanceQueenFallsOnSpadesFallsOnMe = 0f;
                chanceQueenFallsIfIDontPlay = 0f;
                valueDenominator = 0f;
            }
            float valueNumerator = valueDenominator * desirabilityOffsetFromChanceOfWinning;
            float valueLastTrickNumerator = desirabilityToFavorSpadesWhileQueenOfSpadesInHand * chanceQueenFallsOnSpadesFallsOnMe * desirabilityOffsetFromChanceOfWinning;
            float bonus = 0f;

            if (m_UseSpecialLogicForJackOfDiamonds)
            {
                bonus = chanceJackOfDiamondsWillFall * 2 * desirabilityOffsetFromChanceOfWinning;
            }

            return (1f - valueNumerator - valueLastTrickNumerator + bonus + blockingBonus);
        }

        /// <summary>
        /// Counts the point cards in every player's won tricks. If only one other player has taken any,
        /// their count is kept so the AI can try to block their attempt to shoot the moon.
        /// If only this player has taken any and enough of them, it switches to shooting the moon itself.
        /// </summary>
        private void ShouldWeAttemptToBlockShootTheMoonAttempt()
        {

            // numHeartsFound is overwritten for each player with points, so it is meaningful only
            // when exactly one player has any. Example: an opponent holding 5 hearts and the queen
            // gives 6.
            m_NumberOfHeartsTakenByPlayerShootingTheMoon = 0;
            int numPlayerTricksWithHearts = 0;
            int numHeartsFound = 0;
            TrickPlayer playerFound = null;
            foreach (TrickPlayer trickPlayer in m_CardGame.Players)
            {
                List<Card> cardsTaken = trickPlayer.GetWonTricksPile().GetCards();
                int cardWithHearts = NumberOfCardsInSetOfSuit(cardsTaken, HEARTS_SUIT);
                bool cardQueenSpadesFound = DoesSetIncludeCard(cardsTaken, QUEEN_OF_SPADES);
                if (cardQueenSpadesFound || cardWithHearts > 0)
                {
                    numPlayerTricksWithHearts++;
                    numHeartsFound = cardWithHearts;
                    if (cardQueenSpadesFound)
                    {
                        numHeartsFound++;
                    }
                    playerFound = trickPlayer;
                }
            }
            if (numPlayerTricksWithHearts == 1)
            {
                if (playerFound != m_Player)
                {
                    m_NumberOfHeartsTakenByPlayerShootingTheMoon = numHeartsFound;
                }
                else if(!m_ShootingTheMoon && numHeartsFound >= m_ThresholdToSwitchToShootingTheMoon)
                {
                    if(onDecidedToShootTheMoon != null)
                        onDecidedToShootTheMoon(this);
                    m_ShootingTheMoon = true;
                }
            }



        }

        /// <summary>
        /// Determine if the card played wins.  CALCULATION:
        /// If I'm the first card to play the suit, then return true
        /// 
        /// If the suit I'm playing is less than the suit indicated in the play area,
        /// then no, I will not win this trick
        /// 
        /// If the suit I'm playing is the same value or higher as the suit in the play area,
        /// return "yes" until we find a card in the play area that is the same value or higher
        /// THEN return "no"
        /// 
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private bool DoesCardWinTrick(Card card)
        {
            // Only cards of the led suit are compared, and a card ties or wins unless one of them
            // has strictly higher strength. Leading always counts as winning.
            if (m_Table.PlayArea.GetCards().Count == 0)
            {
                return true;
            }

            Suit suit = m_Table.PlayArea.GetCards()[0].Suit;

            if (card.Suit != suit)
            {
                return false;
            }

            foreach (Card areaCard in m_Table.PlayArea.GetCards())
            {
                if (areaCard.Suit != suit)
                {
                    continue;
                }
                if (StrengthOfCardRank(areaCard) > StrengthOfCardRank(card))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Calculate a value inside a card's suit where an Ace is a 1, and the two is the lowest
        /// This is used for determining the value of the card compared to the other unplayed cards
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        private float StrengthOfCardRank(Card card)
        {
            // Ace (rank 1) maps to 1.0, above the king at 13/14 ≈ 0.93. A 2 gives 2/14 ≈ 0.14.
            if (card.Rank == 1)
            {
                return 1f;
            }
            return (float)card.Rank / 14;
        }

        /// <summary>
        /// Determines if a card-set includes a heart in it
        /// </summary>
        /// <param name="cardSet"></param>
        /// <returns></returns>
        private bool DoesSetIncludeHeart(List<Card> cardSet)
        {
            // Returns on the first heart found, and false for an empty set.
            for (int index = 0; index < cardSet.Count; index++)
            {
                if (cardSet[index].Suit.name == HEARTS_SUIT)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if a card-set includes a given card
        /// </summary>
        /// <param name="cardSet"></param>
        /// <returns></returns>
        private bool DoesSetIncludeCard(List<Card> cardSet, string uniqueID)
        {
            // Matches on UniqueID, so the same identity string in two sets counts as the same
            // card.
            for (int index = 0; index < cardSet.Count; index++)
            {
                if (cardSet[index].UniqueID == uniqueID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns all the cards in the given card set of the given suit
        /// </summary>
        /// <param name="cardSet"></param>
        /// <param name="suit"></param>
        /// <returns></returns>
        private List<Card> GetAllCardsOfSuit(List<Card> cardSet, string suit)
        {
            // Returns a new list in the input order, so changing it leaves the source set as it
            // was.
            List<Card> result = new List<Card>();
            for (int index = 0; index < cardSet.Count; index++)
            {
                if (cardSet[index].Suit.name == suit)
                {
                    result.Add(cardSet[index]);
                }
            }
            return result;
        }


        /// <summary>
        /// Determines number of cards in a card set of the given suit
        /// </summary>
        /// <param name="cardSet"></param>
        /// <param name="suit"></param>
        /// <returns></returns>
        private int NumberOfCardsInSetOfSuit(List<Card> cardSet, string suit)
        {
            int NumberOfCards = 0;
            for (int index = 0; index < cardSet.Count; index++)
            {
                if (cardSet[index].Suit.name == suit)
                {
                    NumberOfCards++;
                }
            }
            return NumberOfCards;
        }

        public void TrickComplete(TrickPlayer player)
        {

        }

        /// <summary>
        /// One bid candidate: the cards it relies on, its mode, its suit, and the split of its
        /// predicted tricks into assured, random-potential and extra cards.
        /// </summary>
        public class BidAIModel
        {
            public List<Card> ListCard;
            public Bid.Rank Rank;
            public Bid.Rank SubRank;
            public Suit SuitName;
            public int NumberAssuredCard;
            public int NumberPotentialCard;
            public int NumberMoreCard;
            public int NumberBid;

            /// <summary>
            /// NumberBid is recomputed only here. Example: 2 assured, 3 potential and 1 extra give
            /// 6. Assigning the count fields directly leaves NumberBid unchanged.
            /// </summary>
            public void UpdateData(List<Card> listCard, Bid.Rank rank, Bid.Rank subRank, int numberAssuredCard, int numberPotentialCard, int numberMoreCard)
            {
                ListCard = listCard;
                Rank = rank;
                SubRank = subRank;
                NumberAssuredCard = numberAssuredCard;
                NumberPotentialCard = numberPotentialCard;
                NumberMoreCard = numberMoreCard;
                NumberBid = NumberAssuredCard + NumberPotentialCard + NumberMoreCard;
            }

            /// <summary>
            /// Reads ListCard.Count and SuitName.name, so both must be set, as UpdateData plus the
            /// SuitName assignment in the callers do.
            /// </summary>
            public override string ToString()
            {
                return "[BidAIModel] -- ListCard count: " + ListCard.Count
                    + " - Suit: " + SuitName.name
                    + " - Rank: " + Rank
                    + " - SubRank: " + SubRank
                    + " - Number Bid: " + NumberBid
                    + " - numberAssuredCard: " + NumberAssuredCard
                    + " - numberPotentialCard: " + NumberPotentialCard
                    + " - numberMoreCard: " + NumberMoreCard;
            }
        }

        /// <summary>
        /// Read only through == and != comparisons, never through ordering.
        /// </summary>
        public enum BaseDifficulty
        {
            EASY = 0,
            MEDIUM = 1,
            HARD = 2,
        }
    }
}
