using UnityEngine;

namespace LanvaTia.App.Core
{
    /// <summary>
    /// The app's settings asset.
    /// </summary>
    [CreateAssetMenu(fileName = "AppConfig", menuName = "Configuration/AppConfig")]
    public class AppConfig : ScriptableObject
    {
        /// <summary>
        /// Base address of the content server (asset bundles, strings); "{server}" in a url stands
        /// for it.
        /// </summary>
        public string serverUrl;

        public string FormatString(string text)
        {
            return text.Replace("{server}", serverUrl);
        }
    }
}
