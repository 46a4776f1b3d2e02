using System;
using System.IO;
using HutongGames.PlayMaker;
using Hearts.AI;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Localization;
using LanvaTia.Console;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class ConsoleTests
    {
        private readonly GameData m_Data = TestGame.NewGameData();
        private readonly DebugConsole m_Console;
        private readonly LocalizationManager m_Localization;

        public ConsoleTests()
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            var container = new DiContainer();
            container.BindInstance(m_Data);
            GameObject app = new GameObject("App");
            m_Localization = app.AddComponent<LocalizationManager>();
            container.BindInstance(m_Localization);
            m_Console = app.AddComponent<DebugConsole>();
            container.Inject(m_Console);
        }

        private string Run(string line)
        {
            var output = new StringWriter();
            TextWriter console = System.Console.Out;
            Debug.Output = output;
            System.Console.SetOut(output);
            m_Console.Run(line);
            System.Console.SetOut(console);
            Debug.Output = null;
            return output.ToString();
        }

        [Fact]
        public void AWrongNameOrBadArgumentsPrintTheHelp()
        {
            string help = Run("print player hnd . all");
            Assert.Contains("print player hand: Print out", help);
            Assert.Contains("localization longest: ", help);
            Assert.Equal("localization add: 'localization add . [number]' to add more character into text, can use negative number\n", Run("localization add . x"));
            Assert.Equal("a b\n", Run("echo . a b"));
        }

        [Fact]
        public void DifficultyCommandsSetTheDifficultyOfTheNextMatch()
        {
            Run("hard");
            var saved = TestGame.NewGameData();
            saved.LoadGlobalData();
            Assert.Equal(CardGameAI.BaseDifficulty.HARD, saved.GetGlobalData<GameSettingData>().gameDifficult);
            Run("easy");
            Assert.Equal(CardGameAI.BaseDifficulty.EASY, m_Data.GetGlobalData<GameSettingData>().gameDifficult);
        }

        [Fact]
        public void CheatCommandsStoreTheKeysTheirReadersRead()
        {
            Run("active benny");
            Run("game bid . pass_2");
            Run("deal card . Dealer A");
            Assert.Equal(1, PlayerPrefs.GetInt("CHEAT_ENABLE_BENNY"));
            Assert.Equal("pass_2", PlayerPrefs.GetString("CHEAT_BID"));
            Assert.Equal("dealer a", PlayerPrefs.GetString("CHEAT_DEALER_TEMPLATE_ID"));
        }

        [Fact]
        public void LocalizationCommandsChangeTheStrings()
        {
            Run("localization add . 2");
            Assert.Equal("keyWW", m_Localization.GetString("key"));
            Run("localization longest . on");
            Run("localization add . -1");
            Assert.Equal("WW", m_Localization.GetString("key"));
        }

        [Fact]
        public void PrintPlayerHandPrintsTheFourHands()
        {
            var game = new TestGame("BidWhist");
            FsmVariables.GlobalVariables.Add(new FsmObject("GameMgr")).Value = game.Manager;
            game.Manager.StartGame();
            game.Run(() => game.NextRequest == LanvaTia.TrickBasedCardGame.TrickPlayer.InputType.PLAY_CARD);
            string hands = Run("print player hand . all");
            Assert.Contains("Player 3's hand : (", hands);
        }

        [Fact]
        public void SceneCommandsPrintDeleteAndCountFrames()
        {
            GameObject counter = new GameObject("Counter");
            GameObject label = new GameObject("Label", typeof(UnityEngine.UI.Text));
            label.transform.SetParent(counter.transform);
            counter.AddComponent<FPSCounter>().GetType().GetField("m_Label", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(counter.GetComponent<FPSCounter>(), label.GetComponent<UnityEngine.UI.Text>());
            PlayerLoop.Frame();
            Assert.False(label.activeSelf);
            Run("fps . on");
            PlayerLoop.Frame();
            Assert.Contains("FPS", label.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Contains("child[0]: Label", Run("obj . Counter all"));
            Run("delete object . Counter");
            PlayerLoop.Frame();
            Assert.Null(GameObject.Find("Counter"));
        }

        [Fact]
        public void ClearSaveDataDeletesTheProfileAndPrefs()
        {
            m_Data.SaveProfileData();
            string profile = Path.Combine(Application.persistentDataPath, "profile_default.dat");
            Assert.True(File.Exists(profile));
            PlayerPrefs.SetInt("FPSCounter", 1);
            Run("clear save data");
            Assert.False(PlayerPrefs.HasKey("FPSCounter"));
            Assert.False(File.Exists(profile));
        }
    }
}
