/*
 * Applies a list of disabled ad networks to the Enhance SDK's "mopub_mediation" configuration
 * during bootstrapping. PreInitialize applies the copy cached in PlayerPrefs from an earlier run,
 * so the SDK gets a value before game data loads. ProcessNode runs after GameDataLoadingNode,
 * reads the current list from AdsRegistryConfig, applies it and caches it for the next launch.
 */
using System;
using System.Collections;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;
using UnityEngine;
using LanvaTia.App.Core.Data;
using Zenject;
using LanvaTia.Console;

[CreateAssetMenu(menuName = "Managers/Bootstrapping/EnhanceConfig", fileName = "EnhanceConfigNode")]
class EnhanceConfigNode : HiveDrone
{
    private const string KEY_ENHANCE_DISABLED_NETWORKS = "enhance_disabled_networks";

    [Inject]
    private GameData _gameData;
    private float m_Progress;

    public override float processProgress
    {
        get { return m_Progress; }
    }

    public override void PreInitialize()
    {
        var disabledNetworks = PlayerPrefs.GetString(KEY_ENHANCE_DISABLED_NETWORKS, string.Empty);
        SetDisabledNetworks(disabledNetworks);
    }

    public override IEnumerator ProcessNode(bool isReboot)
    {
        // On a reboot nothing is refreshed and m_Progress keeps whatever value it already had.
        if (isReboot)
        {
            yield break;
        }

        var registryConfig = _gameData.GetGlobalData<AdsRegistryConfig>();
        var disabledNetworks = registryConfig.GetDisabledEnhanceNetworks();
        SetDisabledNetworks(disabledNetworks);
        PlayerPrefs.SetString(KEY_ENHANCE_DISABLED_NETWORKS, disabledNetworks);
        PlayerPrefs.Save();
        m_Progress = 1;

        yield break;
    }

    private void SetDisabledNetworks(string disabledNetworks)
    {
        // A null or empty list leaves the SDK configuration untouched, although ProcessNode still
        // caches the empty value.
        if (!string.IsNullOrEmpty(disabledNetworks))
        {
            Enhance.Settings.SetSdkConfiguration(
                "mopub_mediation",
                "disabled_networks",
                disabledNetworks);
        }
    }

    public override Type[] typeDependencies
    {
        get { return new Type[] { typeof(GameDataLoadingNode) }; }
    }
}
