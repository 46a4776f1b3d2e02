/*
 * Hive manager asset that injects the DI container into each drone before the base initialization
 * runs, so the drones' [Inject] members are filled before the hive starts.
 */
using Zenject;
using UnityEngine;
using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace Nucleus.Hive{
    [CreateAssetMenu(menuName = "Managers/HiveExtension", fileName = "Hive")]
    public class HiveManagerExtension : HiveManager {
        
        [Inject]
        DiContainer _diContainer;

        public override void Initialize(){

            foreach(HiveDrone drone in nodes){

                _diContainer.Inject(drone);
            }

            base.Initialize();
        }
	}
}
