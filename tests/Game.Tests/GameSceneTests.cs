using System;
using System.IO;
using System.Linq;
using Host;
using LanvaTia.TrickBasedCardGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A match in the game scene as host/ joins it, the human seat answered only by taps.
    /// </summary>
    public class GameSceneTests
    {
        readonly StringWriter m_Output = new StringWriter();
        GameHost m_Host;
        bool m_LastTrickTried;

        /// <summary>
        /// Starts the program, makes the game super fast (and Classic if asked) in the settings,
        /// and taps Play.
        /// </summary>
        void StartGame(bool classic)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "scene-tests-" + Guid.NewGuid().ToString("N")));
            Restart();
            Tap("Settings");
            if (classic) Tap("GameType");
            Tap("Speed");
            Tap("Speed");
            Tap("CloseSettings");
            Tap("Play");
        }

        /// <summary>Starts the program again on the same data folder, as after a quit.</summary>
        void Restart()
        {
            m_Host = new GameHost(m_Output);
            m_Host.Start();
        }

        static CardGameManager Game
        {
            get { return UnityEngine.Object.FindObjectOfType<GameView>().GameManager; }
        }

        int Written
        {
            get { return m_Output.GetStringBuilder().Length; }
        }

        string Since(int position)
        {
            return m_Output.GetStringBuilder().ToString(position, Written - position);
        }

        void Tap(string name)
        {
            int before = Written;
            m_Host.Execute("tap " + name);
            Assert.DoesNotContain("Nothing named", Since(before));
        }

        void PlayToMatchEnd()
        {
            PlayUntil(() => m_Host.Screen.Windows.Contains("MatchComplete"));
        }

        /// <summary>
        /// Answers whatever the screen asks of the human seat until done, failing when the prompt
        /// comes back with nothing asked. The first card tapped is one that may not be played; the
        /// first button shown off is tapped too, and so, once a trick is done, is the last trick (once
        /// a test, since a resumed match shows no last trick until its next trick ends).
        /// </summary>
        void PlayUntil(Func<bool> done)
        {
            bool refusedTried = false, offTried = false;
            for (int step = 0; step < 3000 && !done(); step++)
            {
                GameView view = UnityEngine.Object.FindObjectOfType<GameView>();
                PlayerView player = view.playerView;
                var windows = m_Host.Screen.Windows;
                string off = m_Host.Screen.Texts.FirstOrDefault(t => t.EndsWith(" (off)"));
                if (!offTried && off != null)
                {
                    offTried = true;
                    int before = Written;
                    Tap(off.Substring(0, off.IndexOf(':')));
                    Assert.Contains("is off.", Since(before));
                    Assert.Contains(off, m_Host.Screen.Texts);
                }
                else if (windows.Contains("TutorialAsk")) Tap("Yes");
                else if (windows.Contains("BidLayer"))
                {
                    WhistBidLayer layer = UnityEngine.Object.FindObjectOfType<WhistBidLayer>();
                    Tap(layer.btnPass.interactable ? "Pass" : layer.bidButtons.First(b => b.button.interactable).button.name);
                }
                else if (windows.Contains("TrumpLayer")) Tap("spades");
                else if (windows.Contains("RankLayer")) Tap("Uptown");
                else if (windows.Contains("Explanation")) Tap("OK");
                else if (windows.Contains("ScoreBoard")) Tap("Continue");
                else if (m_Host.Screen.Texts.Any(t => t.StartsWith("Discard: Discard")))
                {
                    CardView card = player.fanView.CardViews().Concat(player.kitty.CardViews()).FirstOrDefault(c => c.IsPlayable.Value && !player.slotPassCards.Any(s => s.cardView == c));
                    Tap(card != null ? card.name : "Discard");
                }
                else if (SeatZeroToPlay())
                {
                    CardView unplayable = player.fanView.CardViews().FirstOrDefault(c => !c.IsPlayable.Value && !player.slotPassCards.Any(s => s.cardView == c));
                    if (!refusedTried && unplayable != null)
                    {
                        refusedTried = true;
                        int before = Written;
                        Tap(unplayable.name);
                        Assert.Contains(unplayable.Card.UniqueID + " cannot be played now", Since(before));
                        Assert.Equal(0, view.GameManager.activePlayerIndex);
                        Assert.Contains(unplayable, player.fanView.CardViews());
                    }
                    else if (!m_LastTrickTried && view.GameManager.RoundData.trickNumber > 1)
                    {
                        m_LastTrickTried = true;
                        LastTrickOpensAndCloses(view.GameManager.RoundData);
                    }
                    Tap(player.fanView.CardViews().First(c => c.fsm.ActiveStateName == "Play").name);
                }
                else Assert.Fail("the prompt came back with nothing asked of the human seat");
            }
        }

        /// <summary>The last trick's icon shows each seat's card of the last trick and its winner, and hides them again.</summary>
        void LastTrickOpensAndCloses(RoundData round)
        {
            int last = round.trickNumber - 2;
            string[] seats = Host.Scenes.MainGameScene.SeatNames;
            string shown = "[table] last trick: " + string.Join(", ", round.TrickHistory[last].OrderBy(p => p.Key.GetIndex()).Select(p => seats[p.Key.GetIndex()] + " " + p.Value.UniqueID))
                + " (won: " + seats[round.listWonTricks[last].GetIndex()] + ")";
            int before = Written;
            Tap("LastTrickIcon");
            Assert.Contains(shown, Since(before));
            before = Written;
            Tap("LastTrickIcon");
            Assert.DoesNotContain("last trick", Since(before));
            Assert.DoesNotContain(m_Host.Screen.Texts, t => t.StartsWith("Rank:"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MatchByTapsReachesMatchComplete(bool classic)
        {
            StartGame(classic);
            Assert.Equal(classic ? "Classic" : "BidWhist", Game.GameTypeId);
            PlayToMatchEnd();
            Assert.Contains("MatchComplete", m_Host.Screen.Windows);
            string type = classic ? "Classic" : "BidWhist";
            Assert.Contains("[DarkMatter analytics] ms " + type, m_Output.ToString());
            Assert.Contains("[DarkMatter analytics] cp tap", m_Output.ToString());
            Assert.Contains("[DarkMatter analytics] me " + type + "/game_finish", m_Output.ToString());
            if (classic) Assert.DoesNotContain("NoTrump: No Trump", m_Output.ToString());
            Tap("Back to Menu");
            Assert.Contains("Play: Play", m_Host.Screen.Texts);
        }
    
        static bool SeatZeroToPlay()
        {
            return UnityEngine.Object.FindObjectOfType<GameView>().playerView.fanView.CardViews().Any(c => c.fsm.ActiveStateName == "Play");
        }

        /// <summary>
        /// Seat 0's hand, the contract (with its trump), tricks won, scores and who led the trick,
        /// as the match saved after the last trick holds them when seat 0 is to play.
        /// </summary>
        static string Standing()
        {
            CardGameManager game = Game;
            Bid bid = game.BidManager.chosenBid;
            return string.Join(" ", game.GetPlayerAtIndex(0).GetHand().GetCards().Select(c => c.UniqueID).OrderBy(id => id))
                + " | " + game.BidManager.playerIndex + " " + bid.numberOfTricks + " " + bid.rankBid + " " + game.BidManager.subRank
                + " " + (bid.rankBid == Bid.Rank.NO_TRUMP ? string.Empty : game.RoundData.TrumpSuit.name)
                + " | " + string.Join(",", game.Players.Select(p => game.RoundData.GetNumberOfWonTricks(p)))
                + " | " + string.Join(",", game.Teams.Select(t => game.RoundScore.GetTotalScore(t)))
                + " | " + game.leadingPlayerIndex;
        }

        [Fact]
        public void MatchQuitMidwayResumesWhereItStood()
        {
            StartGame(false);
            PlayUntil(() => Game.GetPlayerAtIndex(0).GetHand().GetCards().Count <= 10 && SeatZeroToPlay());
            string standing = Standing();
            Assert.False(m_Host.Execute("quit"));

            Restart();
            Tap("Play");
            PlayUntil(SeatZeroToPlay);
            Assert.Equal(standing, Standing());
            PlayToMatchEnd();
            Tap("Back to Menu");
            Tap("Play");
            Assert.All(Game.Players, p => Assert.Equal(0, Game.RoundData.GetNumberOfWonTricks(p)));
            Assert.All(Game.Teams, t => Assert.Equal(0, Game.RoundScore.GetTotalScore(t)));
        }
    }
}
