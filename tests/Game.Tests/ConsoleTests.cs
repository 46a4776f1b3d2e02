/*
 * Tests the debug console by typing into a started GameHost. The constructor makes fresh game
 * data, deletes every PlayerPref and starts the host. Run clears the captured output, sends
 * "console " plus the line and returns only what that command printed. Tests then check the
 * printed text or the state a command changes: saved settings, PlayerPrefs keys, localization
 * strings, scene objects, the profile file, and ad and purchase state. Arguments follow " . "
 * after the command name.
 */
using System.IO;
using HutongGames.PlayMaker;
using Hearts.AI;
using Host;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Localization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The debug console as typed into the started program: "console NAME . ARGS".
    /// </summary>
    public class ConsoleTests
    {
        private readonly StringWriter m_Output = new StringWriter();
        private readonly GameHost m_Host;

        public ConsoleTests()
        {
            TestGame.NewGameData(); // TestGame points the data folder at a temporary one
            // PlayerPrefs outlive a test, so they are cleared before the host starts, and no cheat
            // or counter key from earlier tests can show.
            PlayerPrefs.DeleteAll();
            m_Host = new GameHost(m_Output);
            m_Host.Start();
        }

        private string Run(string line)
        {
            // Clearing first means the returned text holds only this command's output.
            m_Output.GetStringBuilder().Clear();
            m_Host.Execute("console " + line);
            return m_Output.ToString();
        }

        [Fact]
        public void AWrongNameOrBadArgumentsPrintTheHelp()
        {
            // A misspelled name prints the full help, which is identical to what "help" prints. A
            // bad argument, "x" for a number, prints only that command's usage line.
            string help = Run("print player hnd . all");
            Assert.Contains("print player hand: Print out", help);
            Assert.Contains("localization longest: ", help);
            Assert.Equal(help, Run("help"));
            Assert.Equal("localization add: 'localization add . [number]' to add more character into text, can use negative number\n", Run("localization add . x"));
            // echo prints its arguments followed by a newline.
            Assert.Equal("a b\n", Run("echo . a b"));
        }

        [Fact]
        public void DifficultyCommandsSetTheDifficultyOfTheNextMatch()
        {
            GameData data = UnityEngine.Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<GameData>();
            Run("hard");
            Assert.Equal(CardGameAI.BaseDifficulty.HARD, data.GetGlobalData<GameSettingData>().gameDifficult);
            Run("easy");
            // Reloading global data shows that "easy" was saved, not only set in memory.
            data.LoadGlobalData();
            Assert.Equal(CardGameAI.BaseDifficulty.EASY, data.GetGlobalData<GameSettingData>().gameDifficult);
        }

        [Fact]
        public void CheatCommandsStoreTheKeysTheirReadersRead()
        {
            Run("active benny");
            Run("game bid . pass_2");
            Run("deal card . Dealer A");
            Assert.Equal(1, PlayerPrefs.GetInt("CHEAT_ENABLE_BENNY"));
            Assert.Equal("pass_2", PlayerPrefs.GetString("CHEAT_BID"));
            // The dealer template id is stored in lower case: "Dealer A" becomes "dealer a".
            Assert.Equal("dealer a", PlayerPrefs.GetString("CHEAT_DEALER_TEMPLATE_ID"));
        }

        [Fact]
        public void LocalizationCommandsChangeTheStrings()
        {
            LocalizationManager localization = UnityEngine.Object.FindObjectOfType<LocalizationManager>();
            // Adding 2 turns "key" into "keyWW". After "longest" is on, adding -1 gives "WW".
            Run("localization add . 2");
            Assert.Equal("keyWW", localization.GetString("key"));
            Run("localization longest . on");
            Run("localization add . -1");
            Assert.Equal("WW", localization.GetString("key"));
        }

        [Fact]
        public void PrintPlayerHandPrintsTheFourHands()
        {
            var game = new TestGame("BidWhist");
            (FsmVariables.GlobalVariables.GetFsmObject("GameMgr") ?? FsmVariables.GlobalVariables.Add(new FsmObject("GameMgr"))).Value = game.Manager;
            game.Manager.StartGame();
            // Runs until a card play is requested, so all four hands have been dealt before they
            // are printed.
            game.Run(() => game.NextRequest == LanvaTia.TrickBasedCardGame.TrickPlayer.InputType.PLAY_CARD);
            string hands = Run("print player hand . all");
            Assert.Contains("Player 0's hand : (", hands);
            Assert.Contains("Player 3's hand : (", hands);
        }

        [Fact]
        public void SceneCommandsCountFramesPrintAndDelete()
        {
            Assert.Contains("FPS: 30 FPS", Run("fps . on"));
            Assert.Contains("child[0]: FPS", Run("obj . FPSCounter all"));
            Run("delete object . FPSCounter");
            Assert.Null(GameObject.Find("FPSCounter"));
        }

        [Fact]
        public void ClearSaveDataDeletesTheProfileAndPrefs()
        {
            // The profile file SaveProfileData writes for "default"; clearing the save data must
            // delete it and every PlayerPref.
            string profile = Path.Combine(Application.persistentDataPath, "profile_default.dat");
            TestGame.NewGameData().SaveProfileData();
            PlayerPrefs.SetInt("FPSCounter", 1);
            Run("clear save data");
            Assert.False(PlayerPrefs.HasKey("FPSCounter"));
            Assert.False(File.Exists(profile));
        }

        [Fact]
        public void AdAndIapCommandsPrintAndChangeTheAdRegistryAndThePurchases()
        {
            AdvertisementManager ads = UnityEngine.Object.FindObjectOfType<AdvertisementManager>();
            // Setting the session count to 3 is echoed back, and "ad . info" lists the rewarded
            // play_game placement.
            Assert.Contains("Num Session: 3", Run("ad . session 3"));
            Assert.Contains("play_game_rewarded", Run("ad . info"));
            // unlock turns ads off and records one REMOVE_ADS purchase; reset turns ads back on.
            Run("iap . unlock");
            Assert.True(ads.IsRemovedAd());
            Assert.Contains("remove_ads: REMOVE_ADS x1", Run("iap . info"));
            Run("iap . reset");
            Assert.False(ads.IsRemovedAd());
        }
    }
}
