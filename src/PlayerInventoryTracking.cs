/*
 * Registers with the injected event manager at Start; its handler takes no action on any event.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Data;

public class PlayerInventoryTracking : MonoBehaviour, IGameEventHandler {
	[Inject] private GameData _gameData;
	[Inject] private GameEventManager _eventManager;

	private void Start() {
		_eventManager.AddListener(this);	
	}

	public void HandleEvent(int eventId, object data) { }
}
