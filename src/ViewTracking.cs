/*
 * Reports scene and dialog entries and exits, and ad starts and finishes, to analytics.
 * _listFlowSceneDialog works as a stack of the scenes and dialogs passed through, so each view
 * event reports the location it came from as a custom dimension, and _listScene is a queue of
 * entered scenes whose head labels ordinary ad starts.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Analytic;
using System.Collections.Generic;

public class ViewTracking : MonoBehaviour, IGameEventHandler {
	[Inject] private GameEventManager _eventManager;
	[Inject] private AnalyticManager _analyticManager;
	/// <summary>
	/// Location beneath the most recently opened dialog; incentivized ad starts report this, and it
	/// stays null until a dialog opens.
	/// </summary>
	private string lastView;
	private List<string> _listFlowSceneDialog = new List<string>();
	private List<string> _listScene = new List<string>();

	private void Start() {
		_eventManager.AddListener(this);
	}

	private void TrackingView(int eventId, object data) {
		string eventCategory = string.Empty;
		string label = string.Empty;
		string customDim = string.Empty;
	 
		switch (eventId) {
			case GameEvent.View.SceneEnter:
				eventCategory = "locen";
				label = (string)data;
				customDim = GetLastLocation();
				// Re-entering the location just below the top is a step back, so the top is popped
				// rather than a duplicate pushed. Example: with stack [Menu, Game], entering Menu
				// leaves [Menu].
				if(label == GetLastLocationWhenSceneExit()) {
					RemoveLastLocation();
				} else {
					_listFlowSceneDialog.Add(label);	
				}
				_listScene.Add(label);
				break;
			case GameEvent.View.SceneExit:
				eventCategory = "locex";
				label = (string)data;
				customDim = GetLastLocationWhenSceneExit();
				if(_listScene.Count > 0) {
					// Drops the oldest entered scene, not the one named in data.
					_listScene.RemoveAt(0);
				}
				break;
			case GameEvent.View.DialogEnter:
				eventCategory = "locen";
				label = (string)data;
				customDim = lastView = GetLastLocation();
				_listFlowSceneDialog.Add(label);
				break;
			case GameEvent.View.DialogExit:
				eventCategory = "locex";
				label = (string)data;
				// Pops first so the dimension is the location the dialog returns to.
				RemoveLastLocation();
				customDim = GetLastLocation();
				break;
		}

		// An empty category means the id was not a view event.
		if(!string.IsNullOrEmpty(eventCategory)) {
			_analyticManager.SendAnalyticsEvent(
				eventCategory, label, 
				string.Empty, string.Empty, 
				string.Empty, new string[] { customDim });
		}
	}

	private void TrackingAds(int eventID, object data) {
		string eventCategory = string.Empty;
		switch (eventID) {
		case GameEvent.Ads.Start_Watch_Ad: {
				Dictionary<string, object> dict = (Dictionary<string, object>)data;
				eventCategory = "stad";
				// With no scene queued, the label is empty.
				var eventLabel = _listScene.Count == 0 ? string.Empty : _listScene[0];
				var type = (string)dict["type"];

				if(type == "incentivized") {
					eventLabel = lastView;
				}
				_analyticManager.SendAnalyticsEvent(eventCategory, eventLabel, type, string.Empty, string.Empty, new string[0]);
			}
			break;
			case GameEvent.Ads.Finish_Watch_Ad: {
				Dictionary<string, object> dict = (Dictionary<string, object>)data;
				eventCategory = "fad";
				var status = (string)dict["status"];
				var type = (string)dict["type"];
				_analyticManager.SendAnalyticsEvent(eventCategory, status, type, string.Empty, string.Empty, new string[0]);
			}
			break;
		}
	}

	/// <summary>
	/// Every event goes to both trackers; each ignores ids it does not handle.
	/// </summary>
	public void HandleEvent(int eventId, object data) {
		TrackingView(eventId, data);
		TrackingAds(eventId, data);
	}

	private void RemoveLastLocation() {
		var length = _listFlowSceneDialog.Count;
		if(length == 0) return;
		_listFlowSceneDialog.RemoveAt(length - 1);
	}

	private string GetLastLocation() {
		var length = _listFlowSceneDialog.Count;
		return length == 0 ? string.Empty : _listFlowSceneDialog[length - 1];
	}

	/// <summary>
	/// Second entry from the top, or empty when fewer than two are stored.
	/// </summary>
	private string GetLastLocationWhenSceneExit() {
		var length = _listFlowSceneDialog.Count;
		return length - 2 < 0 ? string.Empty : _listFlowSceneDialog[length - 2];
	}
}
