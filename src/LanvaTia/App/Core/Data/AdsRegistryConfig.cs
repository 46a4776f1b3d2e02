using System.Collections.Generic;

namespace LanvaTia.App.Core.Data
{
    [Manifest]
    [DontSave]
    public class AdsRegistryConfig : IGlobalData
    {
        /// <summary>
        /// Ad networks the mediation layer must leave out.
        /// </summary>
        public List<string> disabledEnhanceNetworks = new List<string>();

        /// <summary>
        /// The networks as one comma-separated list, as the mediation settings take them.
        /// </summary>
        public string GetDisabledEnhanceNetworks()
        {
            return string.Join(",", disabledEnhanceNetworks);
        }
    }
}
