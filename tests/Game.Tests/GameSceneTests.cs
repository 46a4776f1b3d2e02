using System;
using System.IO;
using System.Linq;
using Host;
using LanvaTia.App.Core;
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

        void StartGame()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "scene-tests-" + Guid.NewGuid().ToString("N")));
            UnityEngine.Random.InitState(7);
            m_Host = new GameHost(m_Output);
            m_Host.Start();
            AppHub hub = UnityEngine.Object.FindObjectOfType<AppHub>();
            hub.LoadContext(hub.contextDataList.Find(c => c.sceneName == Host.Scenes.MainGameScene.Name));
            m_Host.RunUntilIdle();
        }

        void Tap(string name)
        {
            int before = m_Output.ToString().Length;
            m_Host.Execute("tap " + name);
            Assert.DoesNotContain("Nothing named", m_Output.ToString().Substring(before));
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
                        Tap(unplayable.name);
                        Assert.Contains(unplayable.Card.UniqueID + " cannot be played now", m_Output.ToString());
                        Assert.Equal(0, view.GameManager.activePlayerIndex);
                        Assert.Contains(unplayable, player.fanView.CardViews());
                    }
                    Tap(player.fanView.CardViews().First(c => c.fsm.ActiveStateName == "Play").name);
                }
                else
                {
                    int before = m_Output.ToString().Length;
                    m_Host.RunUntilIdle();
                    idle = m_Output.ToString().Length == before ? idle + 1 : 0;
                    Assert.True(idle < 3, "the match stands still");
                }
            }
        }

        [Fact]
        public void BidWhistMatchByTapsReachesMatchComplete()
        {
            try
            {
                StartGame();
                PlayToMatchEnd();
                Assert.Contains("MatchComplete", m_Host.Screen.Windows);
            }
            finally
            {
                File.WriteAllText("/tmp/scene-test.log", m_Output.ToString());
            }
        }
    }
}
