/*
 * Tests single rules of the two game types: dealing, following suit, trick winners, trump choice,
 * round scoring, the end-of-game check and free bids. Most tests set a position by hand, because
 * TestGame.Trick and Give draw named cards from the deck into the play area or a seat's hand. They
 * then query the manager's evaluator, play logic or score handlers directly. The rest start a
 * match and Run it until a given request is pending.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Nine tricks is the default bid size when a test gives none.
        /// </summary>
        private static Bid Whist(Bid.Rank rank, int tricks = 9)
        {
            return Bid.WhistBid(rank, tricks);
        }

        [Fact]
        public void BidWhistDealsTwelveEachAndLeavesAKittyOfSix()
        {
            var game = new TestGame("BidWhist");
            game.Manager.StartGame();
            Assert.Equal(TrickPlayer.InputType.BID, game.NextRequest);

            Assert.All(game.Manager.Players, p => Assert.Equal(12, p.GetHand().NumberOfCards));
            Assert.Equal(6, game.Manager.Table.Deck.GetCards().Count);
            var all = game.Manager.Players.SelectMany(p => p.GetHand().GetCards()).Concat(game.Manager.Table.Deck.GetCards());
            // Four hands of 12 and a kitty of 6 make 54, so the deck holds two jokers besides 52
            // suited cards, and no card is dealt twice.
            Assert.Equal(54, all.Select(c => c.UniqueID).Distinct().Count());
        }

        [Fact]
        public void ClassicDealsAllButOneAndTheTurnedUpCardMakesTrumpForTheDealer()
        {
            var game = new TestGame("Classic");
            game.Manager.StartGame();
            // Classic opens with ADD_LAST_CARD, and the one card left undealt is the turned-up
            // card.
            Assert.Equal(TrickPlayer.InputType.ADD_LAST_CARD, game.NextRequest);
            Assert.Single(game.Manager.Table.Deck.GetCards());
            Card turnedUp = game.Manager.Table.Deck.GetTopCard();
            TrickPlayer dealer = game.Manager.RoundData.GetDealer();

            game.Run(() => game.NextRequest == TrickPlayer.InputType.PLAY_CARD);

            // The dealer ends with 13 cards after TestGame's answer adds the deck's top card to
            // its hand.
            Assert.Equal(13, dealer.GetHand().NumberOfCards);
            Assert.Contains(turnedUp, dealer.GetHand().GetCards());
            Assert.Same(turnedUp.Suit, game.Manager.RoundData.TrumpSuit);
        }

        [Fact]
        public void APlayerMustFollowTheLedSuitAndAJokerCountsAsTrump()
        {
            var game = new TestGame("BidWhist");
            // Seat 0 leads 5_HEARTS with spades as trump; seat 1 holds a heart, so only that heart
            // may be played, even beside a trump and a joker.
            game.Trick(Whist(Bid.Rank.UP_TOWN), "spades", "5_HEARTS");
            TrickPlayer follower = game.Give(1, "K_HEARTS", "A_CLUBS", "2_SPADES", "BIG_JOKER");
            Assert.Equal(new[] { "K_HEARTS" }, Playable(game, follower));

            TrickPlayer voidPlayer = game.Give(2, "Q_CLUBS", "3_SPADES");
            // Seat 2 has no heart, so every card it holds is playable, in hand order.
            Assert.Equal(new[] { "Q_CLUBS", "3_SPADES" }, Playable(game, voidPlayer));

            // The play area is cleared so that the next trick is led fresh.
            game.Manager.Table.PlayArea.Clear();
            game.Trick(Whist(Bid.Rank.UP_TOWN), "spades", "9_SPADES");
            TrickPlayer jokerOnly = game.Give(3, "A_HEARTS", "LITTLE_JOKER");
            // With spades led, the joker is seat 3's only playable card, which shows that a joker
            // counts as trump for following suit.
            Assert.Equal(new[] { "LITTLE_JOKER" }, Playable(game, jokerOnly));
        }

        /// <summary>
        /// The ids keep the order that DeterminePlayableCards returns, and the assertions compare
        /// that order.
        /// </summary>
        private static IEnumerable<string> Playable(TestGame game, TrickPlayer player)
        {
            return game.Manager.PlayLogic.DeterminePlayableCards(game.Manager, player).Select(c => c.UniqueID).ToList();
        }

        /// <summary>
        /// The winner is the card's position from the leader. Uptown: 2_SPADES trumps the hearts,
        /// giving 2, and BIG_JOKER beats both the spade ace and LITTLE_JOKER, giving 2. Downtown:
        /// 2_HEARTS is the lowest heart, giving 1, while the off-suit ace does not win; K_SPADES
        /// trumps the hearts, giving 2.
        /// </summary>
        [Theory]
        [InlineData(Bid.Rank.UP_TOWN, "spades", new[] { "K_HEARTS", "A_HEARTS", "2_SPADES", "Q_HEARTS" }, 2)]
        [InlineData(Bid.Rank.UP_TOWN, "spades", new[] { "A_SPADES", "LITTLE_JOKER", "BIG_JOKER", "K_SPADES" }, 2)]
        [InlineData(Bid.Rank.DOWN_TOWN, "spades", new[] { "K_HEARTS", "2_HEARTS", "A_CLUBS", "3_HEARTS" }, 1)]
        [InlineData(Bid.Rank.DOWN_TOWN, "spades", new[] { "2_HEARTS", "A_HEARTS", "K_SPADES", "3_HEARTS" }, 2)]
        public void TheTrickGoesToTheStrongestCardOfTheMode(Bid.Rank rank, string trump, string[] cards, int winner)
        {
            var game = new TestGame("BidWhist");
            game.Trick(Whist(rank), trump, cards);
            Assert.Equal(winner, game.Manager.CardEvaluator.DetermineTrickWinner(game.Manager));
        }

        [Theory]
        [InlineData(Bid.Rank.UP_TOWN, 0)]
        [InlineData(Bid.Rank.DOWN_TOWN, 1)]
        public void NoTrumpUsesTheEvaluatorOfTheChosenDirection(Bid.Rank subRank, int winner)
        {
            var game = new TestGame("BidWhist");
            // With no trump, jokers and the off-suit club cannot win; subRank, set afterwards,
            // decides the direction: uptown K_HEARTS wins (0), downtown 3_HEARTS wins (1).
            game.Trick(Whist(Bid.Rank.NO_TRUMP, 10), null, "K_HEARTS", "3_HEARTS", "BIG_JOKER", "A_CLUBS");
            game.Manager.BidManager.subRank = subRank;
            Assert.Equal(winner, game.Manager.CardEvaluator.DetermineTrickWinner(game.Manager));
        }

        [Fact]
        public void ClassicTrumpBeatsTheLedSuitAndOffSuitCardsNeverWin()
        {
            var game = new TestGame("Classic");
            // 2_CLUBS trumps the hearts led, giving 2; with no trump below, 10_SPADES beats
            // 9_SPADES, while the higher Q_DIAMONDS is off-suit and does not win.
            game.Trick(null, "clubs", "9_HEARTS", "A_DIAMONDS", "2_CLUBS", "K_HEARTS");
            Assert.Equal(2, game.Manager.CardEvaluator.DetermineTrickWinner(game.Manager));

            game.Manager.Table.PlayArea.Clear();
            game.Trick(null, null, "9_SPADES", "Q_DIAMONDS", "10_SPADES", "J_HEARTS");
            Assert.Equal(2, game.Manager.CardEvaluator.DetermineTrickWinner(game.Manager));
        }

        [Fact]
        public void TheChosenTrumpIsTheDecksOwnSuit()
        {
            var game = new TestGame("BidWhist");
            game.Manager.StartGame();
            game.Run(() => game.NextRequest == TrickPlayer.InputType.SELECT_TRUMP);
            TrickPlayer bidder = game.Manager.GetPlayerAtIndex(game.Manager.BidManager.playerIndex);

            // Diamonds is picked by name from the suits the bid manager offers.
            bidder.SetTrump(game.Manager.BidManager.listAvailableSuit.Find(s => s.name == "diamonds"));

            Card diamond = game.Manager.Players.SelectMany(p => p.GetHand().GetCards()).First(c => c.Suit.name == "diamonds");
            // The trump must be the same object as the suit on the dealt diamonds.
            Assert.Same(diamond.Suit, game.Manager.RoundData.TrumpSuit);
        }

        /// <summary>
        /// After StartGame a request is already pending, so this Run answers none. The bid, the
        /// bidder seat and the trick counts are then written by hand, and the bidding team gets a
        /// bonus trick of 1 before the round is scored. Seats 0 and 1 sit on different teams.
        /// </summary>
        private static TestGame RoundPlayed(string gameType, Bid bid, int bidderTricks, int otherTricks)
        {
            var game = new TestGame(gameType);
            game.Manager.StartGame();
            game.Run(() => game.NextRequest != null);
            CardGameManager m = game.Manager;
            m.BidManager.chosenBid = bid;
            m.BidManager.playerIndex = 0;
            if (bid != null)
            {
                m.GetPlayerAtIndex(0).Team.BonusTrick = 1;
            }
            m.RoundData.numberOfWonTricks[m.GetPlayerAtIndex(0)] = bidderTricks;
            m.RoundData.numberOfWonTricks[m.GetPlayerAtIndex(1)] = otherTricks;
            m.ScoreManager.CalculateScoreForRound(m);
            return game;
        }

        /// <summary>
        /// Worked with the bonus trick of 1: 8+1 tricks make an uptown bid of 9 for 3, 7+1 miss a
        /// downtown 9 for -3, and 9+1 make a no-trump 10 for 8. Only the bidders' score changes.
        /// </summary>
        [Theory]
        [InlineData(Bid.Rank.UP_TOWN, 9, 8, 3)]
        [InlineData(Bid.Rank.DOWN_TOWN, 9, 7, -3)]
        [InlineData(Bid.Rank.NO_TRUMP, 10, 9, 8)]
        public void TheBiddersScoreTheirBidWhenTheyMakeItAndLoseItOtherwise(Bid.Rank rank, int bid, int tricks, int score)
        {
            var game = RoundPlayed("BidWhist", Whist(rank, bid), tricks, 12 - tricks);
            Assert.Equal(score, game.Manager.GetPlayerAtIndex(0).Team.GetScore());
            Assert.Equal(0, game.Manager.GetPlayerAtIndex(1).Team.GetScore());
        }

        [Fact]
        public void ClassicScoresEachTrickOverSix()
        {
            var game = RoundPlayed("Classic", null, 8, 5);
            // Eight tricks is two over six; the other team's 5 tricks earn nothing.
            Assert.Equal(2, game.Manager.GetPlayerAtIndex(0).Team.GetScore());
            Assert.Equal(0, game.Manager.GetPlayerAtIndex(1).Team.GetScore());
        }

        [Fact]
        public void TheGameEndsOnceATeamReachesThePointTarget()
        {
            // End-of-game config 0 for Classic ends the game at 5 points, as shown below.
            var game = new TestGame("Classic", 0);
            game.Manager.StartGame();
            CardGameManager m = game.Manager;
            var check = new CheckForEndOfGame(m.RoundStartState, m.EndGameState, m.EndOfGame);
            Team team = m.GetPlayerAtIndex(1).Team;

            // A total of 4 sends play back to the round start, and 5 moves it to EndGameState.
            m.RoundScore.SetScore(team, 1, 4);
            Assert.Same(m.RoundStartState, check.GetNextState(m));
            m.RoundScore.SetScore(team, 1, 5);
            Assert.Same(m.EndGameState, check.GetNextState(m));

            var byRounds = new CheckForEndOfGame(m.RoundStartState, m.EndGameState, new EndOfGameConfig
            {
                winCondition = EndOfGameConfig.WinCondition.Round,
                compareCondition = EndOfGameConfig.CompareCondition.GreaterOrEqual,
                value = 2
            });
            // A config needing two rounds does not end the game at this point of the first round.
            Assert.False(byRounds.IsEnding(m));
        }

        [Fact]
        public void BidScoringWithoutBagsEndsAndChargesNoBagPenalty()
        {
            var game = new TestGame("BidWhist");
            game.Manager.StartGame();
            Team team = game.Manager.GetPlayerAtIndex(0).Team;
            // The team has 3 bags but no bid was made. Each handler runs on a task with a 5-second
            // limit, so a hang fails the test instead of blocking it. An empty BagsConfig and a
            // null one must both leave the score at 0 and set no bag penalty.
            team.Bags = 3;
            foreach (BagsConfig bags in new[] { new BagsConfig(), null })
            {
                var handler = new BiddingBasedScoreHandler(new ScoringConfig { bagsConfig = bags }, null);
                Assert.True(Task.Run(() => handler.CalculateScoreForRound(team, game.Manager)).Wait(5000));
            }
            Assert.Equal(0, team.GetScore());
            Assert.False(game.Manager.HasBagPenalty);
        }

        [Fact]
        public void CardPointsOfEachTeammateAddToTheTeamScore()
        {
            var game = new TestGame("BidWhist");
            game.Manager.StartGame();
            Team team = game.Manager.GetPlayerAtIndex(0).Team;
            team.AddScore(5);
            List<Card> kitty = game.Manager.Table.Deck.GetCards();
            // The values are keyed to the first two kitty cards; these cards are then put into the
            // won piles of seats 0 and 2, which are teammates.
            var config = new ScoringConfig { scoreForCardsInWonTricks = { { kitty[0].UniqueID, 4 }, { kitty[1].UniqueID, 3 } } };
            game.Manager.GetPlayerAtIndex(0).GetWonTricksPile().AddCard(kitty[0], game.Manager.GetPlayerAtIndex(0).cardPlayer);
            game.Manager.GetPlayerAtIndex(2).GetWonTricksPile().AddCard(kitty[1], game.Manager.GetPlayerAtIndex(2).cardPlayer);
#pragma warning disable CS0618
            new SpecificCardScoreHandler(config).CalculateScoreForRound(team, game.Manager);
#pragma warning restore CS0618
            // 5 already held, plus 4 and 3 for the two cards, gives 12.
            Assert.Equal(12, team.GetScore());
        }

        [Fact]
        public void AFreeBidMayClaimEveryTrickOfTheHand()
        {
            var game = new TestGame("Classic");
            game.Manager.StartGame();
            GameTypeConfig config = game.Manager.GameTypeConfig;
            var bidder = new FreeBidBidder(config.biddingConfig, config.cardPlayingConfig, "Classic");
            List<Bid> bids = bidder.GetViableBids(game.Manager, game.Manager.GetPlayerAtIndex(0));
            // Classic deals 13 cards a hand, so the highest viable free bid claims all 13 tricks.
            Assert.Equal(13, bids.Max(b => b.numberOfTricks));
        }

        [Fact]
        public void PlayTimeCountsFromTheStartOfTheMatchAndAStateWithoutOperationsFindsNone()
        {
            // 300 frames pass before the match is made, so a duration of 0 shows that the clock
            // starts with StartGame.
            for (int i = 0; i < 300; i++)
            {
                PlayerLoop.Frame();
            }
            var game = new TestGame("BidWhist");
            game.Manager.StartGame();
            Assert.Equal(0f, game.Manager.TimeDuration());

            // A state built with no operations returns null for an operation type it lacks.
            Assert.Null(new CardGameState().GetOperation<RequestBid>());
        }
    }
}
