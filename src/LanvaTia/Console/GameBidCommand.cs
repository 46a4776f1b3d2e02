/*
 * Debug console command that saves its first argument under the CHEAT_BID PlayerPrefs key as
 * given, without checking it against the action_index form described in HelpInfo.
 */
using System;
using UnityEngine;
using LanvaTia.TrickBasedCardGame;

namespace LanvaTia.Console
{
    public class GameBidCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Exposes the key name.
        /// </summary>
        public const string CHEAT_BID = "CHEAT_BID";

        public override void Execute(string[] args)
        {
            PlayerPrefs.SetString(CHEAT_BID, args[0]);
            PlayerPrefs.Save();
        }
        
        public override string HelpInfo()
        {
            return "type \"action\" +  \"_\" + \"index\" \n Ex: pass_0 , orderup_1\n Action allow: pass , orderup , alone";
        }
    }
}
