/*
 * Debug console command that forces a crash through Crashlytics so that a crash report is sent to
 * the dashboard.
 */
using Fabric.Crashlytics;

using UnityEngine;

namespace LanvaTia.Console
{
    public class CrashCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            Crashlytics.Crash();
        }

        public override string HelpInfo()
        {
            return "Trigger a crash to be report to the dashboard";
        }
    }
}
