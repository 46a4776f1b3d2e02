using System;
using UnityEngine;
using LanvaTia.TrickBasedCardGame;

namespace LanvaTia.Console
{
    public class GameBidCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Exposes the key name; Execute does nothing.
        /// </summary>
        public const string CHEAT_BID = "CHEAT_BID";

        public override void Execute(string[] args)
        {
           
        }
        
        public override string HelpInfo()
        {
            return "type \"action\" +  \"_\" + \"index\" \n Ex: pass_0 , orderup_1\n Action allow: pass , orderup , alone";
        }
    }
}
