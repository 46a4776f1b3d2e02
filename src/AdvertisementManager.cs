using App.Core.Purchasing;
using Jalnodor.Libraries.DarkMatter.Ads;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Data;
using Zenject;

/// <summary>
/// Decides when an ad is due: never once ads are bought off, and for a placement only when its hits
/// exceed its interval. Ads come from the mediation SDK, through the ad adapter's switch.
/// </summary>
public class AdvertisementManager : AbstractGameSystem
{
    [Inject]
    private GameData _gameData;

    public bool IsRemovedAd()
    {
        return _gameData.GetProfileData<PlayerInventory>().purchases.ContainsKey(PurchaseManager.REMOVE_ADS);
    }

    /// <summary>
    /// Counts a hit of the placement and saves it. When the hits exceed the interval the count
    /// starts again; a placement that is missing or disabled is never due and is not counted.
    /// </summary>
    public bool IsPlacementExceedInterval(string placement)
    {
        AdPlacementConfig config;
        if (!_gameData.GetGlobalData<AdsRegistryConfig>().placements.TryGetValue(placement, out config) || !config.enabled)
        {
            return false;
        }

        AdsRegistryData data = _gameData.GetProfileData<AdsRegistryData>();
        int count;
        data.placementsCount.TryGetValue(placement, out count);
        bool exceed = ++count > config.interval;
        data.placementsCount[placement] = exceed ? 0 : count;
        _gameData.SaveProfileData();
        return exceed;
    }

    public bool IsRewardedReady()
    {
        return AdSystemAdapter.enabled && Enhance.IsRewardedAdReady();
    }
}
