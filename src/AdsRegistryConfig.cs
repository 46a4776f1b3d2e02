using System.Collections.Generic;
using LanvaTia.App.Core.Data;

/// <summary>
/// The manifest's ads registry: session settings, the mediation networks and the placements.
/// </summary>
[Manifest, DontSave]
public class AdsRegistryConfig : IGlobalData
{
    public class SessionConfig
    {
        public int preventIntersitialInterval;
        public int inactiveTime;
        public int activeTime;
    }

    public SessionConfig sessionConfig = new SessionConfig();
    public List<EnhanceNetworkConfig> enhanceNetworks = new List<EnhanceNetworkConfig>();
    public Dictionary<string, AdPlacementConfig> placements = new Dictionary<string, AdPlacementConfig>();

    /// <summary>
    /// Comma-separated names of the networks that are not enabled; empty when all are.
    /// </summary>
    public string GetDisabledEnhanceNetworks()
    {
        List<string> disabled = new List<string>();
        foreach (EnhanceNetworkConfig network in enhanceNetworks)
        {
            if (!network.enabled)
            {
                disabled.Add(network.network);
            }
        }
        return string.Join(",", disabled);
    }
}
