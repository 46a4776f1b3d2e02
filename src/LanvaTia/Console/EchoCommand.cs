/*
 * Debug console command that logs all of its arguments joined by single spaces as one message.
 */
using UnityEngine;

namespace LanvaTia.Console
{
    internal class EchoCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            Debug.Log(string.Join(" ", args));
        }

        public override string HelpInfo()
        {
            return "Test command which will output to as a log message all arguments provided to it.";
        }
    }
}
