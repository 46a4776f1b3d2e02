/*
 * Links one TrickPlayer's events to its PlayerUIView and keeps the trick count on this view and on
 * a paired teammate dispatcher's view in step. SetTrickPlayer subscribes the handlers and hooks
 * team score changes once a team exists, either at once or through a one-shot assign-team handler.
 * It then refreshes the count. OnDestroy removes the same subscriptions. Turn start and card play
 * switch the view's avatar highlight on and off, chat and bubble text go to the view's bubble, and
 * the local player's first passed card is reported to the game event manager.
 */
using LanvaTia.TrickBasedCardGame;
using LanvaTia.CardEngine;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class PlayerUIDispatcher : MonoBehaviour
{
	const string EVENT_ADD_SCORE = "ADD_SCORE";
	const string EVENT_PLAYER_IN_TURN = "PLAYER_IN_TURN";
	const string EVENT_PLAYER_TURN_EDNED = "PLAYER_TURN_EDNED";
	[Inject] LanvaTia.App.Core.Data.GameData _gameData;

	public PlayerUIView _playerUIView;
	/// <summary>
	/// Must be assigned: both score paths read its player and write to its view; when its
	/// _trickPlayer is null, only this player's own tricks are counted.
	/// </summary>
	public PlayerUIDispatcher _teammateUIDispatcher;
	public TrickPlayer _trickPlayer;

	/// <summary>
	/// Last team score received by OnScoreChanged; -1 until the first one arrives.
	/// </summary>
	int _oldScore = -1;

	[Inject] LanvaTia.App.Core.Event.GameEventManager _gameEventManager;
	[Inject] LanvaTia.App.Localization.LocalizationManager _localization;

	public void SetTrickPlayer(TrickPlayer player)
	{
		_trickPlayer = player;

		_trickPlayer.onInputRequired += OnInputRequired;

		// Point
		_trickPlayer.onCardPlayed += OnPlayCard;
		_trickPlayer.onTrickWon += OnTrickWon;

		_trickPlayer.onCardsPassed += OnPlayerPassCard;

		_trickPlayer.onPlayerAssignTeam += OnPlayerAssignTeam;

		_trickPlayer.onBidSet += OnBidSet;
		_trickPlayer.onBidLoad += OnBidLoad;
		_trickPlayer.onRankSet += OnRankSet;
		_trickPlayer.onTrumpSet += OnTrumpSet;

		_trickPlayer.onShowBubbleDelegate += OnShowBubbleText;

		// Chat
		_trickPlayer.onTalkDelegate += OnTalk;

        // When the team is already known, the handler is run directly so the score subscription
        // isn't missed; otherwise it waits for onPlayerAssignTeam.
        if(_trickPlayer.Team != null)
        {
			OnPlayerAssignTeam(_trickPlayer);
        }

        RefreshUIState();
	}

	private void RefreshUIState()
	{
		// Worked example: 3 own tricks, teammate 2, team bonus 1 give 6, which is written to both
		// views.
		int score = _trickPlayer.GeTrickHistory().Count;
		if (_teammateUIDispatcher._trickPlayer != null)
		{
			// check if teammate is not connected
			if (_teammateUIDispatcher._trickPlayer.GeTrickHistory() == null)
			{
				return;
			}

			// check if _trickPlayer not connected
			if (_trickPlayer.Team == null)
			{
				return;
			}

			score += _teammateUIDispatcher._trickPlayer.GeTrickHistory().Count + _trickPlayer.Team.BonusTrick;
		}
		_playerUIView.SetScore(score, Team.ScoreType.TRICK_WON);
		_teammateUIDispatcher._playerUIView.SetScore(score, Team.ScoreType.TRICK_WON);
	}

	/// <summary>
	/// onPlayerAssignTeam is not removed here; it removes itself when it fires.
	/// </summary>
	void OnDestroy()
	{
		if (_trickPlayer != null)
		{
			_trickPlayer.onInputRequired -= OnInputRequired;

			// Point
			_trickPlayer.onCardPlayed -= OnPlayCard;
			_trickPlayer.onTrickWon -= OnTrickWon;

			_trickPlayer.onCardsPassed -= OnPlayerPassCard;

			_trickPlayer.onBidSet -= OnBidSet;
			_trickPlayer.onBidLoad -= OnBidLoad;
			_trickPlayer.onRankSet -= OnRankSet;
			_trickPlayer.onTrumpSet -= OnTrumpSet;

			_trickPlayer.onShowBubbleDelegate -= OnShowBubbleText;

			// Chat
			_trickPlayer.onTalkDelegate -= OnTalk;

			if (_trickPlayer.Team != null)
			{
				// Mirrors OnPlayerAssignTeam, which added this subscription only once a team
				// existed.
				_trickPlayer.Team.OnScorechanged -= OnScoreChanged;
			}
		}

		StopAllCoroutines();
	}

	void OnInputRequired(TrickPlayer.InputType inputType)
	{
		if (inputType == TrickPlayer.InputType.PLAY_CARD)
		{
			_playerUIView.OnPlayerTurnEffect();
		}
		else if (inputType == TrickPlayer.InputType.PASS_CARDS)
		{
			if (_trickPlayer.GetIndex() == 0)
			{
			}
		}
	}

	void OnPlayCard(TrickPlayer player, LanvaTia.CardEngine.Card card)
	{
		_playerUIView.StopPlayerTurnEffect();
	}

	void OnPlayerAssignTeam(LanvaTia.TrickBasedCardGame.TrickPlayer player)
	{
		// Unsubscribing first makes this a one-shot handler; the current team score is then fed in
		// as a RESET.
		_trickPlayer.onPlayerAssignTeam -= OnPlayerAssignTeam;
		_trickPlayer.Team.OnScorechanged += OnScoreChanged;
		OnScoreChanged(_trickPlayer.Team.GetScore(), Team.ScoreType.RESET);
	}

	void OnPlayerShootTheMoon(LanvaTia.TrickBasedCardGame.TrickPlayer player)
	{
		_gameData.MemCached.Set("ShootTheMoonPlayerView", _playerUIView, int.MaxValue);
	}

	void OnScoreChanged(int score, Team.ScoreType type)
	{
		// Only records the value; no view is updated here.
		if (_oldScore != score)
		{
			_oldScore = score;
		}
	}

	void OnBidSet(TrickPlayer player, Bid bid)
	{
	}

	void OnTalk(TrickPlayer player, string content)
	{
		if (player != null)
		{
			Debug.Log("OnTalk -- player index: " + player.GetIndex() + " --- ");
			// The local player's own chat (index 0) is not shown in a bubble.
			if (player.GetIndex() != 0)
			{
				// show chatPlayerText
				_playerUIView.ShowBubbleChatbox(content);
			}
		}
	}

	void OnBidLoad(TrickPlayer player, Bid bid)
	{
		if (player != null && bid != null)
		{
			Debug.Log("OnBidLoad -- player index: " + player.GetIndex() + " --- " + bid.ToString());
		}
	}

	void OnRankSet(TrickPlayer player, Bid.Rank rank)
	{

	}

	void OnTrumpSet(TrickPlayer player, LanvaTia.CardEngine.Suit suit)
	{

	}

	void OnShowBubbleText(TrickPlayer player, string text)
	{
		_playerUIView.ShowBubbleChatbox(text);
	}

	void OnTrickWon(TrickPlayer player)
	{
		// Same sum as RefreshUIState, but it uses the player passed by the event and that player's
		// team bonus.
		int score = player.GeTrickHistory().Count;
		if (_teammateUIDispatcher._trickPlayer != null)
		{
			score += _teammateUIDispatcher._trickPlayer.GeTrickHistory().Count + player.Team.BonusTrick;
		}
		_playerUIView.SetScore(score, Team.ScoreType.TRICK_WON);
		_teammateUIDispatcher._playerUIView.SetScore(score, Team.ScoreType.TRICK_WON);
	}

	void OnPlayerPassCard(TrickPlayer player, List<LanvaTia.CardEngine.Card> cards)
	{
		// Only the local player's passes are reported, and only cards[0] of the passed list.
		if (player.GetIndex() == 0)
		{
			var card = cards[0];
			_gameEventManager.Track(GameEvent.Game.Discard_Card, card);
		}
	}
}
