using System;
using UnityEngine;

namespace LanvaTia.Console
{
    public class ActiveBennyCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Key name made public for other code to read.
        /// </summary>
        public const string CHEAT_ENABLE_BENNY = "CHEAT_ENABLE_BENNY";

        public override void Execute(string[] args)
        {
            PlayerPrefs.SetInt(CHEAT_ENABLE_BENNY, 1);
            PlayerPrefs.Save();
        }

        public override string HelpInfo()
        {
            return "ActiveBennyCommand";
        }
    }
}
