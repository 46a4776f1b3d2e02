/*
 * Keeps rate-prompt counters in the profile, counting sessions and finished games and storing the
 * last game's place, and saves after each change. _rateData is set only by the OnProfileDataLoaded
 * callback, so events must not arrive before the profile loads.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.App.Core.Data;

public class RateMeTracking : MonoBehaviour, IGameEventHandler {
	[Inject] private GameEventManager _eventManager;
	[Inject] private GameData _gameData;
	private RateMeData _rateData;
	private RateMeConfig _rateConfig;

	private void Start() {
		_eventManager.AddListener(this);
		_gameData.OnProfileDataLoaded += OnProfileLoaded;
	}

	private void OnProfileLoaded() {
		_rateData = _gameData.GetProfileData<RateMeData>();
		_rateConfig = _gameData.GetGlobalData<RateMeConfig>();
	}

	public void HandleEvent(int eventId, object data) {
		switch (eventId) {
		case GameEvent.Session.New_Session:
			TrackNewSession();
			break;
		case GameEvent.Game.End_Game:
			TrackGameResult((CardGameManager)data);			
			break;
		}
	}
	public void TrackGameResult(CardGameManager gameManager) {
		_rateData.totalGamePlayed++;
		_rateData.lastGamePlace = CalculatePlayerPlace(gameManager);
		_gameData.SaveProfileData();
	}

	/// <summary>
	/// Place is 1 plus the other teams scoring at least the team of Players[0], so ties count
	/// against that player: scores 50, 50 and 30 with the player on a 50 team give place 2.
	/// </summary>
	private int CalculatePlayerPlace(CardGameManager gameManager) {
		var player = gameManager.Players[0];
		var playerPoint = gameManager.RoundScore.GetTotalScore(player.Team);
		var teamTotalPoint = gameManager.RoundScore.GetTeamTotalScore();

		var place = 1;
		foreach (var point in teamTotalPoint) {
			// The object casts make this a reference comparison, so the player's own team is
			// skipped only when the key is that same instance.
			if((object)point.Key != (object)player.Team && playerPoint <= point.Value) {
				++place;
			}
		}

		return place;
	}

	private void TrackNewSession() {
		// On a version change the data is reset before counting, so this session is counted on the
		// fresh data.
		if(!Application.version.Equals(_rateData.lastGameVersion)) {
			_rateData.Reset();
		}
		_rateData.totalSession++;
		_gameData.SaveProfileData();
	}
}
