using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Host.Scenes;

namespace Host
{
    /// <summary>
    /// Does the Unity player's part: makes the scenes known by name, loads the boot scene, runs
    /// frames, prints what the screen shows and hands typed lines to the commands.
    /// </summary>
    public class GameHost
    {
        /// <summary>Frames without a change on the screen after which the program waits for input.</summary>
        public int IdleFrames = 90;

        public int MaxFrames = 100000;

        public readonly TextWriter Output;
        public readonly ScreenPrinter Screen;
        public readonly InputDispatcher Dispatcher;

        public GameHost(TextWriter output)
        {
            Output = output;
            Screen = new ScreenPrinter(output);
            Dispatcher = new InputDispatcher(this);
        }

        /// <summary>Starts the program afresh and runs it until it waits for input.</summary>
        public void Start()
        {
            PlayerLoop.Reset();
            Debug.Output = Output;
            Fsm.LogTransitions = true;

            BootScene.Register(this);
            GlobalWindowsScene.Register();
            MainMenuScene.Register();
            MainGameScene.Register();

            SceneManager.LoadScene(BootScene.Name);
            RunUntilIdle();
        }

        /// <summary>
        /// Runs frames until the screen has stayed the same for IdleFrames frames and no match runs on
        /// without the human seat, then prints it.
        /// </summary>
        public void RunUntilIdle()
        {
            int quiet = 0;
            for (int i = 0; i < MaxFrames && (quiet < IdleFrames || MainGameScene.RunsOn(Screen.Windows)); i++)
            {
                PlayerLoop.Frame();
                quiet = Screen.Update() ? 0 : quiet + 1;
            }
            Screen.PrintTexts();
        }

        /// <summary>Runs one typed line; false when the program should end.</summary>
        public bool Execute(string line)
        {
            return Dispatcher.Execute(line);
        }
    }
}
