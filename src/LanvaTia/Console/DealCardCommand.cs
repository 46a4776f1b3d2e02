/*
 * Debug console command that stores a dealer template id in PlayerPrefs under
 * CHEAT_DEALER_TEMPLATE_ID.
 */
using System;
using System.Linq;
using UnityEngine;

namespace LanvaTia.Console
{
    public class DealCardCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            if (args.Length >= 1)
            {
                string dealerID = string.Empty;
                // All arguments are joined with spaces, then trimmed and lowercased, so the two
                // arguments 'Royal' and 'Flush' are saved as 'royal flush'.
                args.ToList().ForEach(arg => {
                    dealerID += arg + " ";
                });
                dealerID = dealerID.Trim().ToLower();
                PlayerPrefs.SetString("CHEAT_DEALER_TEMPLATE_ID", dealerID);
                PlayerPrefs.Save();
            }
        }
        public override string HelpInfo()
        {
            return "Deal predefine card from manifest to specific player";
        }
    }
}
