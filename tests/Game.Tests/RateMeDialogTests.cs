/*
 * Starts the full host in an empty data folder and takes the game data from the scene's container.
 * Step then builds a window container whose FSM has the rate-me dialog as its state, and runs the
 * host until idle. The test checks that the prompt stays hidden until the profile counters reach
 * the config's thresholds, then checks what the Later and No Thanks answers each store in the
 * profile.
 */
using System;
using System.IO;
using Host;
using Host.Scenes;
using LanvaTia.App.Core.Data;
using UnityEngine;
using Xunit;
using Zenject;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class RateMeDialogTests
    {
        [Fact]
        public void TheStepAfterAMatchShowsThePromptWhenDueAndEachAnswerIsRemembered()
        {
            // The folder must be set before the host starts, and a new GUID keeps saves from other
            // tests out of this one.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rate-tests-" + Guid.NewGuid().ToString("N")));
            var output = new StringWriter();
            GameHost host = new GameHost(output);
            host.Start();
            DiContainer container = GameObject.Find("SceneContext").GetComponent<SceneContext>().Container;
            GameData data = container.Resolve<GameData>();
            RateMeConfig config = data.GetGlobalData<RateMeConfig>();
            RateMeData rate = data.GetProfileData<RateMeData>();
            // Starting the host counts as the first session.
            Assert.Equal(1, rate.totalSession);

            // The container is injected only after the state is added, so the dialog gets its
            // dependencies, and RunUntilIdle lets the FSM settle before the screen is checked.
            PlayMakerFSM Step()
            {
                PlayMakerFSM fsm = null;
                PlayerLoop.Build(() =>
                {
                    GameObject parent = WindowContainer("GameWindows", GameObject.Find("MainCanvas"));
                    fsm = parent.AddComponent<PlayMakerFSM>();
                    fsm.AddState("Rate Me", RateMeDialog.Build(parent));
                    container.InjectGameObject(parent);
                });
                host.RunUntilIdle();
                return fsm;
            }

            Step();
            Assert.DoesNotContain("RateMeDialog", host.Screen.Windows);

            // These values meet the config's played-games threshold and its first last-place
            // value, which makes the prompt due.
            rate.totalGamePlayed = config.totalGamePlayed;
            rate.lastGamePlace = config.lastGamePlace[0];
            Step();
            Assert.Contains("RateMeDialog", host.Screen.Windows);
            host.Execute("tap Later");
            Assert.DoesNotContain("RateMeDialog", host.Screen.Windows);
            // Later sets the played-game count back to zero and writes a "later" analytics line to
            // the host output.
            Assert.Equal(0, rate.totalGamePlayed);
            Assert.Contains("[DarkMatter analytics] rmdr later", output.ToString());

            rate.totalSession = config.totalSession;
            rate.totalGamePlayed = config.totalGamePlayed;
            rate.lastGamePlace = config.lastGamePlace[0];
            Step();
            host.Execute("tap No Thanks");
            Assert.Equal(RateMeData.State.UserCancel, rate.state);
            // The counters still stand at their thresholds, but after UserCancel the dialog is not
            // shown.
            Step();
            Assert.DoesNotContain("RateMeDialog", host.Screen.Windows);
        }
    }
}
