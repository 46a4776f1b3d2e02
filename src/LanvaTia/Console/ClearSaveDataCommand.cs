/*
 * Debug console command that deletes the 'default' profile data and then every PlayerPrefs key,
 * which also wipes the flags other console commands store there.
 */
using LanvaTia.App.Core.Data;
using UnityEngine;
using Zenject;

namespace LanvaTia.Console
{
    public class ClearSaveDataCommand : DebugConsoleCommand
    {
        [Inject]
        private GameData _gameData;
        
        public override void Execute(string[] args)
        {            
            _gameData.DeleteProfileData("default");            
            PlayerPrefs.DeleteAll();
        }

        public override string HelpInfo()
        {
            return "Clear save data";
        }
    }
}
