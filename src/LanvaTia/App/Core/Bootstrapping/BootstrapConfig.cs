/*
 * Global bootstrap settings kept in GameData: whether localization, the manifest and asset bundles
 * load synchronously or asynchronously, and how long fetched data stays fresh.
 * AppHub.IsNeedFetchNewData reads the expiry.
 */
using LanvaTia.App.Core.Data;

namespace LanvaTia.App.Core.Bootstrapping {
    /// <summary>
    /// bootstrap loading type
    /// </summary>
    public enum BootstrapLoadingType {
        Sync,
        Async
    }

    [Manifest]
    [DontSave]
    public class BootstrapConfig : IGlobalData {
        public BootstrapLoadingType localizationLoadingType = BootstrapLoadingType.Async;
        public BootstrapLoadingType manifestLoadingType = BootstrapLoadingType.Async;
        public BootstrapLoadingType assetBundleLoadingType = BootstrapLoadingType.Async;
        public int expireDataTime = 15; // in minute
    }


}
