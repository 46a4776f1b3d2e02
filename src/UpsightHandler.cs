/*
 * Registers with the event manager at Start and is handed events there, but its handler takes no
 * action.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;

public class UpsightHandler : MonoBehaviour, IGameEventHandler {
	[Inject] private LocalizationManager _localization;
	[Inject] private Hearts.UI.GenericDialog.DialogManager _dialogMgr;
	[Inject] private GameEventManager _eventManager;
	[Inject] private PurchaseManager _purchaser;
	[Inject] private Hearts.UI.GenericDialog.DialogManager _dialogManager;
	[Inject] private GameData _gameData;

	private int mainMenuCount;

	/// <summary>
	/// Public here, unlike the other trackers, but Unity still calls Start once before the first
	/// frame.
	/// </summary>
	public void Start() {
		_eventManager.AddListener(this);
	}

	public void HandleEvent(int eventId, object data) {
	}
}
