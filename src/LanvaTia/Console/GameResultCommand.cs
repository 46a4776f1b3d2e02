/*
 * Holds the CheatGameResult key name as a public constant; executing the command itself does
 * nothing.
 */
using System;
using UnityEngine;

namespace LanvaTia.Console
{
    public class GameResultCommand : DebugConsoleCommand
    {
        public const string CHEAT_ENABLE_GAME_RESULT = "CheatGameResult";

        public override void Execute(string[] args)
        {
            
        }

        public override string HelpInfo()
        {
            return "GameResultCommand";
        }
    }
}
