using System;
using UnityEngine;

namespace LanvaTia.Console
{
    public class ActiveBennyCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Key name made public for other code to read; Execute itself does nothing.
        /// </summary>
        public const string CHEAT_ENABLE_BENNY = "CHEAT_ENABLE_BENNY";

        public override void Execute(string[] args)
        {
            
        }

        public override string HelpInfo()
        {
            return "ActiveBennyCommand";
        }
    }
}
