/// <summary>
/// An ad placement: it is due once its hits exceed the interval; a rewarded one grants the reward.
/// </summary>
public class AdPlacementConfig
{
    public bool enabled;
    public int interval;
    public string rewardId;
    public int rewardQuantity;
}
