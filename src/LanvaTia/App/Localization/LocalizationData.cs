using System.Collections.Generic;

namespace LanvaTia.App.Localization
{
    /// <summary>
    /// The shipped DefaultLocalizationData.json: the languages and where their strings are.
    /// </summary>
    public class LocalizationData
    {
        public List<LocalizationServerData.Language> languages = new List<LocalizationServerData.Language>();
    }
}
