/*
 * Runs the whole host through the main menu with text commands such as "tap Settings" and "quit",
 * then reads its screen texts, open windows and printed output. Start sets GAME_DATA_DIR before
 * building the host, so a second Start on the same folder reads what the first saved. NewDataDir
 * gives each test an empty folder of its own. Printed swaps Console.Out to capture audio and link
 * messages, and puts it back even if the action throws.
 */
using System;
using System.IO;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main menu and its settings through the program as host/ joins it; a restart keeps the
    /// data folder.
    /// </summary>
    public class SettingsTests
    {
        static GameHost Start(string dataDir)
        {
            // The variable must be set before the host is created and started, or the host would
            // not use this folder.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            GameHost host = new GameHost(new StringWriter());
            host.Start();
            return host;
        }

        static string NewDataDir()
        {
            return Path.Combine(Path.GetTempPath(), "settings-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Runs the action and returns what it printed to the console (sound, links).</summary>
        static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // The original writer is restored in finally, so a failing action does not leave
                // later tests writing into this buffer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Theory]
        [InlineData("GameType", "Bid Whist", "Classic Whist")]
        [InlineData("Difficulty", "Medium", "Hard")]
        [InlineData("Speed", "Normal", "Fast")]
        [InlineData("WinCondition", "-5 / +5\n Points per hand", "-10 / +10\n Points per hand")]
        [InlineData("Music", "On", "Off")]
        [InlineData("Sound", "On", "Off")]
        public void EachToggleIsShownSavedAndReadAtTheNextStart(string toggle, string shown, string changed)
        {
            string dataDir = NewDataDir();
            GameHost host = Start(dataDir);
            host.Execute("tap Settings");
            // Each toggle is shown as "name: value", and one tap moves it from its default to the
            // changed value.
            Assert.Contains(toggle + ": " + shown, host.Screen.Texts);
            host.Execute("tap " + toggle);
            Assert.Contains(toggle + ": " + changed, host.Screen.Texts);
            // Execute returns false for quit, after which a new host is started on the same
            // folder.
            Assert.False(host.Execute("quit"));

            // The restarted host must show the saved value and no longer show the default.
            host = Start(dataDir);
            host.Execute("tap Settings");
            Assert.Contains(toggle + ": " + changed, host.Screen.Texts);
            Assert.DoesNotContain(toggle + ": " + shown, host.Screen.Texts);
        }

        [Fact]
        public void MenuMusicPlaysOnlyWhileMusicIsOn()
        {
            string dataDir = NewDataDir();
            GameHost host = null;
            // The host is assigned inside the lambda, so the audio line printed while it starts is
            // captured; music is on by default in a fresh folder.
            Assert.Contains("[audio] play " + Host.Scenes.MainMenuScene.Music, Printed(() => host = Start(dataDir)));
            host.Execute("tap Settings");
            Assert.Contains("[audio] stop", Printed(() => host.Execute("tap Music")));

            // Music was saved as off, so the restart prints no audio line at all, and turning it
            // on again starts the menu music.
            Assert.DoesNotContain("[audio]", Printed(() => host = Start(dataDir)));
            host.Execute("tap Settings");
            Assert.Contains("[audio] play " + Host.Scenes.MainMenuScene.Music, Printed(() => host.Execute("tap Music")));
        }

        [Fact]
        public void RankingOfTheChosenGameTypeOpensAndClosesLinksPrintTheirAddressesPlayLoadsTheGame()
        {
            GameHost host = Start(NewDataDir());
            host.Execute("tap Settings");
            host.Execute("tap CardRankings");
            // The ranking window follows the chosen game type: Bid Whist by default, then Classic
            // after one GameType tap.
            Assert.Equal(new[] { "BidWhistRankingView" }, host.Screen.Windows);
            host.Execute("tap CloseRanking");
            host.Execute("tap GameType");
            host.Execute("tap CardRankings");
            Assert.Equal(new[] { "ClassicRankingView" }, host.Screen.Windows);
            host.Execute("tap CloseRanking");
            // After closing, no window is left open.
            Assert.Empty(host.Screen.Windows);

            string printed = Printed(() =>
            {
                host.Execute("tap PrivacyPolicy");
                host.Execute("tap TermsOfService");
                host.Execute("tap Support");
            });
            // Privacy and terms links go to the console as OpenURL lines, but the support tap
            // writes to the host's own output writer.
            Assert.Contains("OpenURL: https://example.com/privacy-policy", printed);
            Assert.Contains("OpenURL: https://example.com/terms-of-service", printed);
            Assert.Contains("[UserVoice] open", host.Output.ToString());

            host.Execute("tap CloseSettings");
            host.Execute("tap Play");
            // Play loads the game scene and unloads the main menu scene.
            Assert.True(SceneManager.GetSceneByName(Host.Scenes.MainGameScene.Name).isLoaded);
            Assert.False(SceneManager.GetSceneByName(Host.Scenes.MainMenuScene.Name).isLoaded);
        }
    }
}
