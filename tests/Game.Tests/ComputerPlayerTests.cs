/*
 * Tests the computer players on hands set up by hand: the simulated deal that gives guessed hands
 * to opponents, the greedy play-out's card choice, and the bid decision. Each test builds its own
 * TestGame, or a real and a simulated one, and deals specific cards by id through Give. Guesser
 * exists only to call GuessCard from a test.
 */
using System.Collections.Generic;
using System.Linq;
using Hearts.AI;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.AI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The computer players' bid and the tree search's dealing and play-outs on hands set up by hand.
    /// </summary>
    public class ComputerPlayerTests
    {
        /// <summary>
        /// Subclass that exposes GuessCard through a public method.
        /// </summary>
        class Guesser : BaseCardGuesser
        {
            public void Guess(string cardId, TrickPlayer simulationPlayer)
            {
                GuessCard(cardId, simulationPlayer);
            }
        }

        [Fact]
        public void TheSimulatedDealGivesEachOpponentItsRealCountAndNoSuitItIsVoidIn()
        {
            var real = new TestGame("BidWhist");
            real.Manager.StartGame();
            var simulation = new TestGame("BidWhist");
            // The hearts lie on top of the deck, so the first opponent dealt draws them.
            simulation.Manager.Table.Deck.GetCards().Sort((a, b) => (a.Suit.name == "hearts").CompareTo(b.Suit.name == "hearts"));
            var guesser = new Guesser();
            // Seat 1 is recorded as void in hearts in the real game and is guessed to hold
            // A_SPADES in the simulation.
            guesser.PlayerVoidedSuit(real.Manager.GetPlayerAtIndex(1), real.Manager.GetSuits().Find(s => s.name == "hearts"));
            guesser.Guess("A_SPADES", simulation.Manager.GetPlayerAtIndex(1));

            // Deals the simulation from seat 0's view of the real game.
            guesser.DealCards(real.Manager.GetPlayerAtIndex(0), real.Manager, simulation.Manager);

            // Seats 1 to 3 are the opponents; each must hold as many cards as its real
            // counterpart.
            for (int seat = 1; seat < 4; seat++)
            {
                Assert.Equal(real.Manager.GetPlayerAtIndex(seat).GetHand().NumberOfCards, simulation.Manager.GetPlayerAtIndex(seat).GetHand().NumberOfCards);
            }
            List<Card> voidHand = simulation.Manager.GetPlayerAtIndex(1).GetHand().GetCards();
            Assert.Contains(voidHand, c => c.UniqueID == "A_SPADES");
            // Even with the hearts placed first in the deck, seat 1 gets none and keeps its
            // guessed A_SPADES.
            Assert.DoesNotContain(voidHand, c => c.Suit.name == "hearts");
        }

        [Fact]
        public void TheGreedyPlayOutTrumpsALedCardItCannotFollow()
        {
            var game = new TestGame("BidWhist");
            // The trick has spades as trump and Q_HEARTS as the card led. Seat 1 holds no heart,
            // so the play-out must choose the 3_SPADES trump over 2_CLUBS.
            game.Trick(Bid.WhistBid(Bid.Rank.UP_TOWN, 9), "spades", "Q_HEARTS");
            TrickPlayer player = game.Give(1, "2_CLUBS", "3_SPADES");

            Card card = new GreedyWhistSimulation().GetSimulationMove(player, player.GetHand().GetCards(), game.Manager);

            Assert.Equal("3_SPADES", card.UniqueID);
        }

        [Fact]
        public void AComputerPlayerPassesAWeakHandAfterBiddingAStrongOne()
        {
            var game = new TestGame("BidWhist");
            CardGameManager m = game.Manager;
            m.StartGame();
            // All dealt cards go back to the deck before the hands are set with Give.
            m.Dealer.ReturnAllCardsToDeck(m);
            TrickPlayer player = m.GetPlayerAtIndex(1);
            var ai = new CardGameAI(m, player, new DifficultyModel());
            CardEngineConfig cardEngine = game.Data.GetGlobalData<CardGameData>().cardEngine;
            m.BidManager.CreateDefaultBid();
            // Pass is added to the bids on offer, so passing is one of the choices the AI weighs.
            var bids = new List<Bid>(m.BidManager.listAvailableBid) { Bid.PassBid() };

            // Seat 1 gets both jokers, spades from A down to 8, A and K of hearts and A of clubs;
            // seat 3 gets a mixed hand. That is 12 cards each.
            game.Give(1, "BIG_JOKER", "LITTLE_JOKER", "A_SPADES", "K_SPADES", "Q_SPADES", "J_SPADES", "10_SPADES", "9_SPADES", "8_SPADES", "A_HEARTS", "K_HEARTS", "A_CLUBS");
            game.Give(3, "A_DIAMONDS", "K_DIAMONDS", "Q_HEARTS", "K_CLUBS", "7_SPADES", "6_SPADES", "Q_CLUBS", "J_HEARTS", "Q_DIAMONDS", "J_DIAMONDS", "J_CLUBS", "10_HEARTS");
            Assert.False(ai.DetermineBid(m.GameTypeConfig, cardEngine, 0.5f, 0.5f, 0, bids).pass);

            // In the second set of hands, seat 1 holds no card above 7 and seat 3 none above 9.
            game.Give(1, "7_HEARTS", "2_HEARTS", "5_CLUBS", "2_CLUBS", "3_DIAMONDS", "2_DIAMONDS", "6_HEARTS", "4_CLUBS", "6_DIAMONDS", "5_HEARTS", "3_CLUBS", "4_DIAMONDS");
            game.Give(3, "8_HEARTS", "3_HEARTS", "8_CLUBS", "6_CLUBS", "8_DIAMONDS", "5_DIAMONDS", "4_HEARTS", "7_CLUBS", "7_DIAMONDS", "9_HEARTS", "9_CLUBS", "9_DIAMONDS");
            Assert.True(ai.DetermineBid(m.GameTypeConfig, cardEngine, 0.5f, 0.5f, 0, bids).pass);
        }
    }
}
