/*
 * Debug console command that toggles the 'isEnableLongestCharacter' PlayerPrefs flag; on and off
 * are matched case-insensitively and any other word is ignored.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Localization;

namespace LanvaTia.Console
{
    internal class LocalizationLongestCommand : DebugConsoleCommand
    {
        [Inject]
        private LocalizationManager _localizationManager;

        public override void Execute(string[] args)
        {
            if (args.Length >= 1)
            {
                string operation = args[0];
                if (operation.ToLower().Equals("on"))
                {
                    PlayerPrefs.SetInt("isEnableLongestCharacter", 1);
                    PlayerPrefs.Save();
                }
                else if (operation.ToLower().Equals("off"))
                {
                    // 'off' removes the key rather than storing 0, so a later GetInt returns its
                    // default, as if the flag had never been set.
                    PlayerPrefs.DeleteKey("isEnableLongestCharacter");
                    PlayerPrefs.Save();
                }
            }
        }

        public override string HelpInfo()
        {
            return "'localization longest . on/off' to activate longest character";
        }
    }
}
