using UnityEngine;

namespace LanvaTia.Console
{
    /// <summary>
    /// Accepts arguments but has no effect.
    /// </summary>
    internal class EchoCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
        }

        public override string HelpInfo()
        {
            return "Test command which will output to as a log message all arguments provided to it.";
        }
    }
}
