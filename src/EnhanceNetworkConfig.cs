/// <summary>
/// One ad network of the mediation layer and whether it may serve ads.
/// </summary>
public class EnhanceNetworkConfig
{
    public string network;
    public bool enabled;
}
