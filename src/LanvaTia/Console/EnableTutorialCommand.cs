/*
 * Debug console command that sets the PlayMaker global bool isPlayTutorialBefore to false, so the
 * tutorial flow can run again.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace LanvaTia.Console
{
    public class EnableTutorialCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            FsmBool isPlayTutorialBefore = FsmVariables.GlobalVariables.GetFsmBool("isPlayTutorialBefore");
            isPlayTutorialBefore.Value = false;
        }

        public override string HelpInfo()
        {
            return "Enable tutorial flow";
        }
    }
}
