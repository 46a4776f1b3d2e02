/*
 * Three debug console commands each set the stored AI difficulty to one fixed level (hard, easy or
 * medium) and then save global data. They share one shape: an injected GameData, space-based
 * argument splitting and the same help text. Arguments are parsed but never read, so the level
 * comes only from which command runs.
 */
using Hearts.AI;
using LanvaTia.App.Core.Data;
using Zenject;

namespace LanvaTia.Console
{
    class HardCommand : DebugConsoleCommand
    {
        [Inject]
        private GameData _gameData;

        public HardCommand() { }

        public override string[] ParseArgs(string argsStr)
        {
            // Splits on spaces and drops empty pieces, so "a  b" gives ["a", "b"] and "" gives an
            // empty array; argsStr must not be null.
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            // Sets the level on the GameSettingData held by GameData, then saves so the change is
            // persisted rather than only held in memory.
            _gameData.GetGlobalData<GameSettingData>().gameDifficult = CardGameAI.BaseDifficulty.HARD;
            _gameData.SaveGlobalData();
        }

        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }


    }

    class EasyCommand : DebugConsoleCommand
    {
        [Inject]
        private GameData _gameData;

        public EasyCommand() { }

        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            // Same steps as HardCommand, with the easy level.
            _gameData.GetGlobalData<GameSettingData>().gameDifficult = CardGameAI.BaseDifficulty.EASY;
            _gameData.SaveGlobalData();
        }

        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }
    }

    class MediumCommand : DebugConsoleCommand
    {
        [Inject]
        private GameData _gameData;

        public MediumCommand() { }

        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            // Same steps as HardCommand, with the medium level.
            _gameData.GetGlobalData<GameSettingData>().gameDifficult = CardGameAI.BaseDifficulty.MEDIUM;
            _gameData.SaveGlobalData();
        }

        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }
    }
}
