using System;
using System.IO;
using Host;
using HutongGames.PlayMaker;
using Xunit;

namespace Game.Tests
{
    public class TutorialGateTests
    {
        /// <summary>
        /// Shared across both starts, so its text still holds the first start's tutorial pages.
        /// </summary>
        readonly StringWriter m_Output = new StringWriter();
        GameHost m_Host;

        void StartGame()
        {
            m_Host = new GameHost(m_Output);
            m_Host.Start();
            Tap("Play");
        }

        void Tap(string name)
        {
            Assert.True(m_Host.Execute("tap " + name));
        }

        /// <summary>
        /// A first-time player sees the tutorial, pages through it and the match starts; the next
        /// start, with the saved record, goes straight to the match.
        /// </summary>
        [Fact]
        public void FirstMatchShowsTutorialOnce()
        {
            // A fresh folder, so no tutorial record exists yet.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "tutorial-tests-" + Guid.NewGuid().ToString("N")));
            StartGame();
            Assert.Contains("TutorialAsk", m_Host.Screen.Windows);
            Assert.DoesNotContain("BidLayer", m_Host.Screen.Windows);
            Tap("No");
            Assert.Contains("You and your partner", m_Output.ToString());
            Tap("Next");
            Tap("Next");
            Assert.Contains("Follow the suit led", m_Output.ToString());
            Tap("Finish");
            Assert.DoesNotContain("TutorialPage", m_Host.Screen.Windows);
            Assert.Contains("BidLayer", m_Host.Screen.Windows);

            // The global flag is cleared, so skipping the tutorial on the next start must come
            // from the saved record.
            FsmVariables.GlobalVariables.GetFsmBool("isPlayTutorialBefore").Value = false;
            StartGame();
            // No prompt this time; the match opens straight at bidding.
            Assert.DoesNotContain("TutorialAsk", m_Host.Screen.Windows);
            Assert.Contains("BidLayer", m_Host.Screen.Windows);
        }
    }
}
