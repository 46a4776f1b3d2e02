/*
 * Each test points GAME_DATA_DIR at a new folder under the temp path, then builds and starts a
 * GameHost whose output goes to a StringWriter that is never read, so no run sees data saved by
 * another. AssertMainMenu checks that the MainMenu scene is loaded, no window is open and "Play:
 * Play" is on screen. The manifest test overwrites streamingAssets/manifest.json with broken text
 * and writes the saved contents back in finally, even when an assertion fails.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program started as host/ joins it, each time with a new data folder.
    /// </summary>
    public class BootTests
    {
        static GameHost Start()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
            GameHost host = new GameHost(new StringWriter());
            host.Start();
            return host;
        }

        static void AssertMainMenu(GameHost host)
        {
            Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
            Assert.Empty(host.Screen.Windows);
            Assert.Contains("Play: Play", host.Screen.Texts);
        }

        [Fact]
        public void StartReachesTheMainMenu()
        {
            GameHost host = Start();
            AssertMainMenu(host);
            // Execute returns false for "quit".
            Assert.False(host.Execute("quit"));
        }

        [Fact]
        public void UnreadableManifestShowsErrorDialogAndRetryRecovers()
        {
            string path = Path.Combine(Application.streamingAssetsPath, "manifest.json");
            string manifest = File.ReadAllText(path);
            try
            {
                File.WriteAllText(path, "{ unreadable");
                GameHost host = Start();
                // With a broken manifest, start-up stops at the loading screen with a dialog on
                // top and the menu scene not loaded.
                Assert.Equal(new[] { "LoadingScreen", "GenericDialog" }, host.Screen.Windows);
                Assert.False(SceneManager.GetSceneByName("MainMenu").isLoaded);

                File.WriteAllText(path, manifest);
                // Once the manifest text is restored, tapping Retry reaches the main menu on the
                // same host, with no restart.
                host.Execute("tap Retry");
                AssertMainMenu(host);
            }
            finally
            {
                File.WriteAllText(path, manifest);
            }
        }
    }
}
