using LanvaTia.App.Core.Data;

namespace Hearts.Config
{
    public static class GameDataExt
    {
        /// <summary>
        /// The animation timings of the game speed chosen in the settings.
        /// </summary>
        public static SpeedConfig SpeedConfig(this GameData gameData)
        {
            GameSettingData setting = gameData.GetGlobalData<GameSettingData>();
            return gameData.GetGlobalData<AnimationConfig>().speedAnim[setting.gameSpeed];
        }
    }
}
