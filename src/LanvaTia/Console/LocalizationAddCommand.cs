/*
 * Debug console command that parses its first argument as an integer and assigns it to the
 * LocalizationManager's AddedCharacters; with no arguments it does nothing, and negative numbers
 * are accepted.
 */
using System;
using LanvaTia.App.Localization;
using Zenject;
using UnityEngine;

namespace LanvaTia.Console
{
    internal class LocalizationAddCommand : DebugConsoleCommand
    {
        [Inject]
        private LocalizationManager _localizationManager;

        public override void Execute(string[] args)
        {
            if(args.Length >= 1)
            {
                // Parses the number, which throws on bad input.
                _localizationManager.AddedCharacters = int.Parse(args[0]);
            }
        }

        public override string HelpInfo()
        {
            return "'localization add . [number]' to add more character into text, can use negative number";
        }
    }
}
