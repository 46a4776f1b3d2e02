/*
 * Zenject installer asset that binds the inspector-assigned AppConfig and AssetConfig instances
 * into the container, so the fields that inject them, such as AppHub's AppConfig, can be filled.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.AssetManagement;

namespace LanvaTia.App.Core.Config {
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Configuration/GameSettings")]
    public class GameSettings : ScriptableObjectInstaller<GameSettings> {
        public AppConfig appConfig;
        public AssetConfig assetConfig;

        public override void InstallBindings() {
            Container.BindInstance<AppConfig>(appConfig);
			Container.BindInstance<AssetConfig>(assetConfig);
		}
    }
}
