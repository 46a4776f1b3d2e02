/*
 * Panel that shows the cards of the most recently finished trick and marks the card of the player
 * who won it. ToggleTrickPanel and the Show and Hide methods flip isExpanded, swap the button
 * icon, log the toggle and scale the panel with a DOTween animation. UpdateLastTrickView reads the
 * round data from the game manager held by GameView and fills one CardViewUGUI slot per player. It
 * falls back to the no-trick group when there is no round or no finished trick.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using DG.Tweening;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.CardEngine;
using SimpleWhist.Assets.Hearts.Contexts.MainGameScene;
using LanvaTia.App.Core.Event;

namespace SimpleWhist.Assets.Hearts.Contexts.MainGameScene
{
public class LastTrickLayer : MonoBehaviour
{
	//View
	[SerializeField]
	private GameView gameView;

	[Header("Common")]
	[SerializeField]
	private Transform panelTF;
	[SerializeField]
	private UnityEngine.UI.Image btnLastTrickIcon;
	[SerializeField]
	private Sprite collapsedSprite;
	[SerializeField]
	private Sprite expandedSprite;

	[Header("No trick view")]
	[SerializeField]
	private GameObject groupNoTrick;

	[Header("Has trick view")]
	[SerializeField]
	private GameObject groupHasTrick;
	[SerializeField]
	private CardViewUGUI[] cardUIViewSlots;


	//Variables
	private CardGameManager gm;
	/// <summary>
	/// Lets Show and Hide do nothing when the panel is already in the requested state, so no
	/// duplicate tween or duplicate tracked event is started.
	/// </summary>
	private bool isExpanded = false;

	private const int TRICK_NUMBER_START_VALUE = 1;
	
	//Animation
	[SerializeField]
	private float animationDuration = 0.8f;
	[SerializeField]
	private Ease easeType = Ease.InBack;
	private Vector3 minimumScale = new Vector3 (0.1f, 0.1f, 0.1f);


	[Inject]
	GameEventManager gameEventManager;

	void Awake()
	{
	}

	public void ToggleTrickPanel()
	{
		if(isExpanded)
		{
			HideTrickPanel();
		}
		else
		{
			ShowTrickPanel();
		}
	}

	public void ShowTrickPanel()
	{
		if( !isExpanded )
		{
			isExpanded = true;
			btnLastTrickIcon.sprite = expandedSprite;
			gameEventManager.Track(GameEvent.Button.Last_Trick_Indicator_Toggled, isExpanded);

			panelTF.DOScale(Vector3.one, animationDuration)
				.SetEase(easeType)
				.Play();
		}
	}

	public void HideTrickPanel()
	{
		if(isExpanded)
		{
			isExpanded = false;
			btnLastTrickIcon.sprite = collapsedSprite;
			gameEventManager.Track(GameEvent.Button.Last_Trick_Indicator_Toggled, isExpanded);
			
			panelTF.DOScale(Vector3.zero, animationDuration)
				.SetEase(easeType)
				.Play();
		}
	}

	public void ClearLastTrickView()
	{
		Debug.LogWarning("Clearing last trick");
		groupNoTrick.SetActive(true);
		groupHasTrick.SetActive(false);
	}

	public void UpdateLastTrickView()
	{
		gm = gameView.GameManager;
		bool hasWonTrick = false;

		RoundData roundData = gm.RoundData;
		if (roundData == null) {
			groupNoTrick.SetActive(true);
			groupHasTrick.SetActive(false);
			return;
		}
		List< TrickPlayer > wonTrickList = roundData.listWonTricks;
		List< Dictionary< TrickPlayer, Card > > trickHistoryList = roundData.TrickHistory;
		int trickNumber = roundData.trickNumber;

		// Use the current round but not trick
		hasWonTrick = trickNumber > TRICK_NUMBER_START_VALUE;

		if (hasWonTrick) {
			// trickNumber is treated as the 1-based trick in play: a value of 3 means trick 2 is
			// the last finished one, which sits at index 1 in listWonTricks and TrickHistory.
			int trickIndex = trickNumber - TRICK_NUMBER_START_VALUE - TRICK_NUMBER_START_VALUE; // Still calculating from an index 0
			var players = gm.Players;
			TrickPlayer winner = wonTrickList[trickIndex];
			Dictionary< TrickPlayer, Card > trickHistory = trickHistoryList[trickIndex];

			// If the player count differs from the slot count, the method returns without toggling
			// either group, so the previous view stays on screen.
			if (players.Count != cardUIViewSlots.Length) {
				return;
			}

			// Cards are placed by each player's GetIndex, so every player index must fall within
			// the slot range.
			Card[] wonTrickCards = new Card[players.Count];

			for (int i = 0; i < players.Count; i++) {
				var player = players [i];
				Card wonTrickCard = trickHistory [player];

				// Put card following turn position
				wonTrickCards [player.GetIndex ()] = wonTrickCard;
			}

			// Highlight the card of the winner
			Card highLightCard = trickHistory [winner];

			// Update data and show card image
			for (int i = 0; i < wonTrickCards.Length; i++)
			{
				cardUIViewSlots [i].SetCard (wonTrickCards [i]);
				// Every slot's highlight is set on each update, so highlights from an earlier
				// trick are cleared and only the winner's card stays lit.
				if (wonTrickCards [i] == highLightCard) {
					cardUIViewSlots [i].SetHightLight (true);
				} else {
					cardUIViewSlots [i].SetHightLight (false);
				}
				
			}

			groupNoTrick.SetActive(false);
			groupHasTrick.SetActive(true);
		}
		else
		{
			groupNoTrick.SetActive(true);
			groupHasTrick.SetActive(false);
		}

	}
}
}
