using System;
using System.IO;
using System.Linq;
using Host;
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

        /// <summary>
        /// Starts the program, makes the game super fast (and Classic if asked) in the settings,
        /// and taps Play.
        /// </summary>
        void StartGame(bool classic)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "scene-tests-" + Guid.NewGuid().ToString("N")));
            m_Host = new GameHost(m_Output);
            m_Host.Start();
            Tap("Settings");
            if (classic) Tap("GameType");
            Tap("Speed");
            Tap("Speed");
            Tap("CloseSettings");
            Tap("Play");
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

        /// <summary>
        /// Answers whatever the screen asks of the human seat until the match complete window is
        /// up; the first card tapped in the match is one that may not be played.
        /// </summary>
        void PlayToMatchEnd()
        {
            bool refusedTried = false;
            int idle = 0;
            for (int step = 0; step < 3000 && !m_Host.Screen.Windows.Contains("MatchComplete"); step++)
            {
                GameView view = UnityEngine.Object.FindObjectOfType<GameView>();
                PlayerView player = view.playerView;
                var windows = m_Host.Screen.Windows;
                if (windows.Contains("TutorialAsk")) Tap("Yes");
                else if (windows.Contains("BidLayer"))
                {
                    WhistBidLayer layer = UnityEngine.Object.FindObjectOfType<WhistBidLayer>();
                    Tap(layer.btnPass.interactable ? "Pass" : layer.bidButtons.First(b => b.button.interactable).button.name);
                }
                else if (windows.Contains("TrumpLayer")) Tap("spades");
                else if (windows.Contains("RankLayer")) Tap("Uptown");
                else if (windows.Contains("Explanation")) Tap("OK");
                else if (windows.Contains("ScoreBoard")) Tap("Continue");
                else if (player.kitty.transform.localPosition.y > -8f && view.GameManager.BidManager.playerIndex == 0)
                {
                    CardView card = player.fanView.CardViews().Concat(player.kitty.CardViews()).FirstOrDefault(c => c.IsPlayable.Value && !player.slotPassCards.Any(s => s.cardView == c));
                    Tap(card != null ? card.name : "Discard");
                }
                else if (player.fanView.CardViews().Any(c => c.fsm.ActiveStateName == "Play"))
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
                    Tap(player.fanView.CardViews().First(c => c.fsm.ActiveStateName == "Play").name);
                }
                else
                {
                    int before = Written;
                    m_Host.RunUntilIdle();
                    idle = Written == before ? idle + 1 : 0;
                    Assert.True(idle < 3, "the match stands still");
                }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MatchByTapsReachesMatchComplete(bool classic)
        {
            StartGame(classic);
            Assert.Equal(classic ? "Classic" : "BidWhist", UnityEngine.Object.FindObjectOfType<GameView>().GameManager.GameTypeId);
            PlayToMatchEnd();
            Assert.Contains("MatchComplete", m_Host.Screen.Windows);
            Tap("Back to Menu");
            Assert.Contains("Play: Play", m_Host.Screen.Texts);
        }
    }
}
