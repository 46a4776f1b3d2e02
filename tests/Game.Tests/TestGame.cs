using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using Newtonsoft.Json;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A CardGameManager set up as the game sets it up, from GameData built with the shipped
    /// manifest, whose seats answer each input request with a legal choice once the request has
    /// returned (as the scene would, a frame later).
    /// </summary>
    public class TestGame
    {
        public readonly GameData Data;
        public readonly CardGameManager Manager = new CardGameManager();
        public readonly List<CardGameState> States = new List<CardGameState>();
        public Func<TrickPlayer, Card> ChoosePlay;
        public Func<TrickPlayer, Bid> ChooseBid;
        private readonly Queue<Action> m_Pending = new Queue<Action>();
        private readonly Queue<TrickPlayer.InputType> m_PendingTypes = new Queue<TrickPlayer.InputType>();

        static TestGame()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        }

        public static GameData NewGameData()
        {
            GameData data = new GameData(new SimpleCrypto("test"));
            string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "manifest.json"));
            data.AddPrototypeData(JsonConvert.DeserializeObject<Dictionary<string, object>>(json));
            return data;
        }

        public TestGame(string gameType, int endOfGame = 0, GameData data = null)
        {
            Data = data ?? NewGameData();
            CardGameData cardGameData = Data.GetGlobalData<CardGameData>();
            Manager.SetupConfig(Data, cardGameData.gameTypes[gameType], cardGameData.endOfGameConfigs, gameType, endOfGame, 0);
            Manager.onGameStateChanged += s => States.Add(s);
            ChoosePlay = HelpTheBidders;
            // The seat with the longest suit takes the lowest bid and the others pass (pass is
            // offered last, and not at all to a dealer whom nobody has outbid).
            ChooseBid = p => Manager.BidManager.chosenBid == null && LongestSuit(p) == Manager.Players.Max(LongestSuit) ? p.GetViableBids()[0] : p.GetViableBids().Last();
            foreach (TrickPlayer player in Manager.Players)
            {
                TrickPlayer seat = player;
                seat.onInputRequired += t =>
                {
                    m_PendingTypes.Enqueue(t);
                    m_Pending.Enqueue(() => Answer(seat, t));
                };
            }
        }

        public bool Ended
        {
            get { return States.Count > 0 && States[States.Count - 1] == Manager.EndGameState; }
        }

        /// <summary>
        /// Answers requests until none is left or the condition holds.
        /// </summary>
        public void Run(Func<bool> until = null)
        {
            int steps = 0;
            while (m_Pending.Count > 0 && (until == null || !until()))
            {
                Assert(++steps < 100000, "the match does not end");
                m_PendingTypes.Dequeue();
                m_Pending.Dequeue()();
            }
        }

        public TrickPlayer.InputType? NextRequest
        {
            get { return m_Pending.Count == 0 ? (TrickPlayer.InputType?)null : m_PendingTypes.Peek(); }
        }

        /// <summary>
        /// Sets up a round by hand: the given bid and trump (null for none), and the cards laid on
        /// the table in seat order from the leader.
        /// </summary>
        public void Trick(Bid bid, string trump, params string[] cardIds)
        {
            if (Manager.RoundData == null)
            {
                Manager.RoundData = new RoundData();
            }
            Manager.BidManager.chosenBid = bid;
            Manager.RoundData.TrumpSuit = trump == null ? null : Manager.GetSuits().Find(s => s.name == trump);
            for (int i = 0; i < cardIds.Length; i++)
            {
                Card card = Manager.Table.Deck.DrawCard(cardIds[i]);
                Manager.Table.PlayArea.AddCard(card, Manager.GetPlayerAtIndex(i).cardPlayer);
            }
        }

        /// <summary>
        /// Replaces the seat's hand with the given cards, taken from the deck.
        /// </summary>
        public TrickPlayer Give(int seat, params string[] cardIds)
        {
            TrickPlayer player = Manager.GetPlayerAtIndex(seat);
            player.GetHand().Clear();
            foreach (string id in cardIds)
            {
                player.GetHand().AddCard(Manager.Table.Deck.DrawCard(id));
            }
            return player;
        }

        public void Answer(TrickPlayer player, TrickPlayer.InputType inputType)
        {
            switch (inputType)
            {
                case TrickPlayer.InputType.BID:
                    player.SetBid(ChooseBid(player));
                    break;
                case TrickPlayer.InputType.SELECT_TRUMP:
                    player.SetTrump(player.GetViableSuit().OrderBy(s => HandAndKitty(player).Count(c => c.Suit.name == s.name)).Last());
                    break;
                case TrickPlayer.InputType.SELECT_RANK:
                    player.SetRank(player.GetViableRank()[0]);
                    break;
                case TrickPlayer.InputType.PASS_CARDS:
                    player.PassCards(HandAndKitty(player).OrderBy(Strength).Take(player.GetNumberOfCardsToPass()).ToList());
                    break;
                case TrickPlayer.InputType.ADD_LAST_CARD:
                    player.AddLastCard(Manager.Table.Deck.GetTopCard());
                    break;
                case TrickPlayer.InputType.PLAY_CARD:
                    player.PlayCardFromHand(ChoosePlay(player));
                    break;
            }
        }

        /// <summary>
        /// The bidding team plays its strongest card and the others their weakest, so that bids
        /// are made and a match ends in a few rounds; with no bidder, the first playable card.
        /// </summary>
        public Card HelpTheBidders(TrickPlayer player)
        {
            List<Card> playable = player.GetPlayableCards();
            if (Manager.BidManager.playerIndex < 0)
            {
                return playable[0];
            }
            bool bidders = Manager.GetPlayerAtIndex(Manager.BidManager.playerIndex).Team == player.Team;
            IOrderedEnumerable<Card> byStrength = playable.OrderBy(Strength);
            return bidders ? byStrength.Last() : byStrength.First();
        }

        private static int LongestSuit(TrickPlayer player)
        {
            List<Card> cards = player.GetHand().GetCards();
            return cards.GroupBy(c => c.Suit.name).Max(g => g.Count()) + cards.Count(c => c.Suit.name == "joker");
        }

        private List<Card> HandAndKitty(TrickPlayer player)
        {
            return player.GetHand().GetCards().Concat(Manager.Table.Deck.GetCards()).ToList();
        }

        public int Strength(Card card)
        {
            CardEvaluatorConfig config = Manager.GetCurrentCardEvaluator();
            Suit trump = Manager.RoundData.TrumpSuit;
            Dictionary<string, int> trumps;
            if (config.allowTrump && trump != null && config.trumpBasedValueChanges.TryGetValue(trump.name, out trumps) && trumps.ContainsKey(card.UniqueID))
            {
                return 100 + trumps[card.UniqueID];
            }
            return config.rankValues[card.Rank];
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
