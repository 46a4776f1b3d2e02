/*
 * Waits for the asset, manifest and localization loaders to finish, then calls
 * BootstrapLoaderState.OverrideFirstLaunch. Each completion event rechecks the cached loader
 * state, so the call is made by whichever event finds all three done.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Bootstrapping;

public class VersionTracking : MonoBehaviour, IGameEventHandler {
	[Inject] private GameEventManager _eventManager;
	[Inject] private GameData _gameData;

	private void Start() {
		_eventManager.AddListener(this);
	}

	public void HandleEvent(int eventId, object data) {
		switch(eventId) {
		case GameEvent.Bootstrap.AssetAsyncLoadComplete:
		case GameEvent.Bootstrap.ManifestAsyncLoadComplete:
		case GameEvent.Bootstrap.LocalizationAsyncLoadComplete:
			CheckBootComplete();
			break;
		}
	}

	private void CheckBootComplete() {
		 var loaderState = _gameData.MemCached.Get<BootstrapLoaderState>("BootstrapLoaderState", false);
		 // Nothing is cached under that key yet, so there is no progress to check and the event is
		 // ignored.
		 if (loaderState == null) {
			 return;
		 }
		
		var allLoadersAreDone = 
			loaderState.assetLoaderState.isDone && 
			loaderState.manifestLoaderState.isDone && 
			loaderState.localizationLoaderState.isDone;

		if (allLoadersAreDone) {
			BootstrapLoaderState.OverrideFirstLaunch ();
		}
	}
}
