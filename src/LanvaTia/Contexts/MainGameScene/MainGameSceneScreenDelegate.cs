/*
 * Switches multi-touch input as the main game context changes: on load it takes the setting from
 * the global visual config, and on unload it turns multi-touch back on.
 */
using UnityEngine;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Data;
using Zenject;
using Hearts.Config;

namespace LanvaTia.Contexts.MainGameScene
{
	public class MainGameSceneScreenDelegate : AbstractContextDelegate
	{
		[Inject] GameData _gameData;

		public override void OnContextLoaded (Context applicationScreen)
		{
			//Set enable multiTouch for Input helper
			Input.multiTouchEnabled = _gameData.GetGlobalData<VisualConfig>().multiTouchEnabled;
		}

		public override void OnContextUnloaded (Context applicationScreen)
		{
			//Set enable multiTouch for Input helper
			Input.multiTouchEnabled = true;
		}

		public override void OnContextDestroyed (Context applicationScreen)
		{
		}
	}
}
