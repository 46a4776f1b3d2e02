/*
 * Drives complete matches through TestGame, whose seats answer each queued input request, and
 * checks how a match ends, how a mid-round save resumes and what the game log records. A match
 * starts only after StartGame or LoadFromSaveData queues the first request; Run then answers
 * requests until none is pending or its condition holds. The save test plays one game up to a
 * chosen point, then builds a second manager from fresh GameData and compares the two seat by seat
 * before finishing the resumed match.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MatchTests
    {
        [Theory]
        [InlineData("BidWhist")]
        [InlineData("Classic")]
        public void AWholeMatchIsPlayedToTheEndOfGame(string gameType)
        {
            // Passing no end-of-game index to TestGame selects index 0 of the game type's
            // end-of-game configs.
            var game = new TestGame(gameType);
            game.Manager.StartGame();
            game.Run();

            Assert.True(game.Ended);
            EndOfGameConfig end = game.Manager.EndOfGame;
            // Ended only proves that the last state was EndGameState; this also requires at least
            // one team's total to meet the configured win condition.
            Assert.Contains(game.Manager.Teams, t => end.isSatisfy(game.Manager.RoundScore.GetTotalScore(t)));
        }
    
        [Fact]
        public void ASavedMatchLoadsBackWhereItStood()
        {
            var game = new TestGame("BidWhist");
            CardGameManager played = game.Manager;
            played.StartGame();
            // Stops at the lead of the fourth trick of the first round, just after the save.
            game.Run(() => played.RoundData.trickNumber == 4 && played.Table.PlayArea.NumberOfCards == 0
                && game.NextRequest == TrickPlayer.InputType.PLAY_CARD);
            // The stop must fall in the first round, so the save describes round 1 and not a later
            // deal.
            Assert.Equal(1, played.RoundNumber);

            // Both games use the one GAME_DATA_DIR set by TestGame's static constructor, so the
            // loaded profile holds what the played game saved.
            var data = TestGame.NewGameData();
            data.LoadProfileData();
            var resumed = new TestGame("BidWhist", 0, data);
            CardGameManager loaded = resumed.Manager;
            // Loading takes the place of StartGame, and it must queue the pending seat's request,
            // because the check below expects PLAY_CARD to be next.
            loaded.LoadFromSaveData();

            for (int i = 0; i < 4; i++)
            {
                // Ids sorts the card ids, so hands match even when their cards are stored in a
                // different order.
                Assert.Equal(Ids(played.GetPlayerAtIndex(i).GetHand().GetCards()), Ids(loaded.GetPlayerAtIndex(i).GetHand().GetCards()));
                Assert.Equal(played.RoundData.GetNumberOfWonTricks(played.GetPlayerAtIndex(i)), loaded.RoundData.GetNumberOfWonTricks(loaded.GetPlayerAtIndex(i)));
            }
            // Assert.Same requires the loaded trump to be the loaded manager's own suit object,
            // found by name, and not a separate suit rebuilt from the save.
            Assert.Same(loaded.GetSuits().Find(s => s.name == played.RoundData.TrumpSuit.name), loaded.RoundData.TrumpSuit);
            // The two bid objects belong to different managers, so they are compared through their
            // text form.
            Assert.Equal(played.BidManager.chosenBid.ToString(), loaded.BidManager.chosenBid.ToString());
            Assert.Equal(played.BidManager.playerIndex, loaded.BidManager.playerIndex);
            Assert.Equal(played.BidManager.listAvailableBid.Count, loaded.BidManager.listAvailableBid.Count);
            Assert.Equal(4, loaded.BidManager.listAvailableSuit.Count);
            Assert.Equal(played.activePlayerIndex, loaded.activePlayerIndex);
            Assert.Equal(TrickPlayer.InputType.PLAY_CARD, resumed.NextRequest);

            resumed.Run();
            Assert.True(resumed.Ended);
        }

        [Fact]
        public void TheGameLogHoldsEachRoundPlayed()
        {
            var game = new TestGame("BidWhist");
            // This text goes into the test log before the match; it must be gone by the end,
            // because the file holds only the last round's entry.
            TestLogManager.AddLog("before the match\n");
            game.Manager.StartGame();
            game.Run();

            // The AI's test log is saved at each round's end check and then starts afresh.
            Assert.Equal("CheckForEndOfGame\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "TestLog.txt")));
            Assert.Equal(0, TestLogManager.builder.Length);
            string log = game.Manager.GameLog.PrintLog();
            int rounds = game.Manager.RoundNumber;
            // One "-Round N" header is expected per round, and each round's kitty section must
            // list six entries.
            Assert.Equal(rounds, Regex.Matches(log, "-Round \\d+\n").Count);
            Assert.Equal(rounds, Regex.Matches(log, " ---- Kitty ----\n(\\S+ - ){6}").Count);
            Assert.Equal(4 * rounds, Regex.Matches(log, "have score").Count);
            TrickPlayer lastWinner = game.Manager.RoundData.listWonTricks.Last();
            // The regex also accepts a negative index; the last "Won Trick" entry in the log must
            // name the winner of the final trick.
            Assert.Equal("Won Trick : " + lastWinner.GetIndex(), Regex.Matches(log, "Won Trick : -?\\d+").Last().Value);
        }

        /// <summary>
        /// Sorting by id gives an order-free comparison of two card lists.
        /// </summary>
        private static List<string> Ids(List<Card> cards)
        {
            return cards.Select(c => c.UniqueID).OrderBy(id => id).ToList();
        }
    }
}
