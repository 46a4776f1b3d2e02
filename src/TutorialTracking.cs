/*
 * Turns tutorial button events into "tc" analytics events that carry the page count reached. No
 * resets the count to 1 and Next adds one, neither sending anything; Yes and Skip send "closed
 * early", Finish sends "finished tutorial".
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Analytic;

[DisallowMultipleComponent]
public class TutorialTracking : MonoBehaviour, IGameEventHandler {
	[Inject] private GameEventManager _eventManager;
	[Inject] private AnalyticManager _analyticManager;
	private int _pageView;

	private void Start() {
		_eventManager.AddListener(this);
	}

	public void HandleEvent(int eventId, object data) {
		string eventCategory = "tc";
		string eventAction = string.Empty;
		string eventLabel = string.Empty;
		switch (eventId) {
		case GameEvent.Button.Tutorial_Yes:
			eventAction = "closed early";
			eventLabel = "yes";
			break;
		case GameEvent.Button.Tutorial_No:
			_pageView = 1;
			break;
		case GameEvent.Button.Tutorial_Next:
			++_pageView;
			break;
		case GameEvent.Button.Tutorial_Finish:
			eventLabel = "no";
			eventAction = "finished tutorial";
			break;
		case GameEvent.Button.Tutorial_Skip:
			eventLabel = "no";
			eventAction = "closed early";
			break;
		}

		// Only Yes, Skip and Finish set an action, so every other event id sends nothing.
		if(!string.IsNullOrEmpty(eventAction)) {
			_analyticManager.SendAnalyticsEvent(
				eventCategory, eventAction, string.Empty, 
				string.Empty, _pageView.ToString(), 
				new string[] { eventLabel });
		}
	}
}
