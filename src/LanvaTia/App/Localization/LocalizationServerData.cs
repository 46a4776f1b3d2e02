using System.Collections.Generic;

namespace LanvaTia.App.Localization
{
    /// <summary>
    /// Where the strings of each language are found.
    /// </summary>
    public class LocalizationServerData
    {
        public class Language
        {
            /// <summary>
            /// The SystemLanguage name, e.g. "English".
            /// </summary>
            public string language;

            /// <summary>
            /// The strings file: a JSON object of key to text.
            /// </summary>
            public string url;
        }

        public List<Language> languages = new List<Language>();
    }
}
