using System.Collections.Generic;

namespace LanvaTia.App.Localization
{
    /// <summary>
    /// The shipped DefaultLocalizationData.json: the languages and where their strings are.
    /// </summary>
    public class LocalizationData
    {
        public List<LocalizationServerData.Language> languages = new List<LocalizationServerData.Language>();

        /// <summary>
        /// Keys of the strings file for the words of a win condition.
        /// </summary>
        public static class Text
        {
            public const string POINT = "point";
            public const string POINTS = "points";
            public const string ROUND = "round";
            public const string ROUNDS = "rounds";
        }
    }
}
