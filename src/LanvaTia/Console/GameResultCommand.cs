using System;
using UnityEngine;

namespace LanvaTia.Console
{
    public class GameResultCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Exposes the key name.
        /// </summary>
        public const string CHEAT_ENABLE_GAME_RESULT = "CheatGameResult";

        public override void Execute(string[] args)
        {
            PlayerPrefs.SetInt(CHEAT_ENABLE_GAME_RESULT, 1);
            PlayerPrefs.Save();
        }

        public override string HelpInfo()
        {
            return "GameResultCommand";
        }
    }
}
