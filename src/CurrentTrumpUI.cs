/*
 * Shows the chosen trump suit and the bid content on a holder panel, either in place or flying in
 * from a start point with DOTween. SetCurrentTrump maps a lowercase suit name to one of four
 * sprites, and the Classic variants first reset the icon's scale and position. SetContent builds a
 * rich-text label from the trick count and rank. The Show...Anim methods place the elements at a
 * world position and tween them to their local resting point, enabling the holder and border when
 * the tween completes. OnDisable hides every image and clears the text, so a Set or Show call is
 * needed to display anything again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LanvaTia.TrickBasedCardGame;
using DG.Tweening;
using Hearts.Config;
using Zenject;
using LanvaTia.App.Localization;
using LanvaTia.App.Core.Data;

public class CurrentTrumpUI : MonoBehaviour {

	public GameView gameView;
	[SerializeField] Sprite sprHeart;
	[SerializeField] Sprite sprDiamond;
	[SerializeField] Sprite sprClub;
	[SerializeField] Sprite sprSpade;
	[SerializeField] Image imgCurrentTrump;
	[SerializeField] Image imgHolder;
	[SerializeField] Image imgBorder;
	[SerializeField] RectTransform targetTransform;
	[SerializeField] Sprite sprRedBorder;
	[SerializeField] Sprite sprBlueBorder;
	[SerializeField] TextMeshProUGUI content;
	[SerializeField] TextMeshProUGUI noTrumpText;

	[Inject]
	GameData _gameData;

	[Inject]
	LocalizationManager _localization;

	/// <summary>
	/// Local Y where the no-trump label rests: SetContent snaps it there and ShowSelectContentAnim
	/// tweens it there.
	/// </summary>
	private const int NOTRUMP_POS_Y = -15;
	/// <summary>
	/// Keys passed to the localization manager's GetString for the two town labels.
	/// </summary>
	private const int DownTownTextKey = 908987411;
	private const int UpTownTextKey = -2092947142;

	void OnDisable() 
	{
		imgHolder.enabled = false;
		imgCurrentTrump.enabled = false;
		imgBorder.enabled = false;
		content.enabled = false;
		content.text = string.Empty;
	}

	public void EnableHolder() 
	{
		gameObject.SetActive(true);
		imgHolder.enabled = true;
		imgBorder.enabled = true;
	}

	public void SetCurrentTrumpClassic(string suitName, bool enableHolder = true)
	{
		imgCurrentTrump.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		imgCurrentTrump.transform.localPosition = Vector2.zero;
		SetCurrentTrump(suitName, enableHolder);
	}

	public void SetCurrentTrump(string suitName, bool enableHolder = true)
	{
		gameObject.SetActive(true);
		imgHolder.enabled = true;
		// The holder is always shown, but the border follows enableHolder.
		imgBorder.enabled = enableHolder;
		imgCurrentTrump.enabled = true;

		switch (suitName)
		{
			case "diamonds":
				imgCurrentTrump.sprite = sprDiamond;
				break;
			case "hearts":
				imgCurrentTrump.sprite = sprHeart;
				break;
			case "clubs":
				imgCurrentTrump.sprite = sprClub;
				break;
			case "spades":
				imgCurrentTrump.sprite = sprSpade;
				break;
			// Any other name, including a differently cased one, hides the suit icon while the
			// holder stays visible.
			default:
				imgCurrentTrump.enabled = false;
				break;
		}
		// Runs even when the icon is hidden, sizing the image to its current sprite's pixel size.
		imgCurrentTrump.SetNativeSize();
	}

	public void UpdateBorderColor()
	{
		// Red border when the player at the bid manager's playerIndex is on the same team as
		// player 0, blue otherwise.
		int index = gameView.GameManager.BidManager.playerIndex;
		if (gameView.GameManager.GetPlayerAtIndex(0).Team == gameView.GameManager.GetPlayerAtIndex(index).Team)
		{
			imgBorder.sprite = sprRedBorder;
		}
		else
		{
			imgBorder.sprite = sprBlueBorder;

		}
	}

	public void ShowSelectTrumpAnim(string suitName, Vector3 fromPosition, bool enableHolder = true) 
	{	
		float time = _gameData.SpeedConfig().flyTrumpAnimConfig.time;
		targetTransform.position = fromPosition;
		SetCurrentTrump(suitName, enableHolder);

		// X and Y are tweened separately, with Y taking 1.5 times as long, so the path curves. The
		// OnComplete fires when X finishes, before Y has landed.
		targetTransform.DOLocalMoveY(0, time * 1.5f);
		targetTransform.DOLocalMoveX(0, time).OnComplete(() => 
		{
			imgHolder.enabled = true;
			imgBorder.enabled = enableHolder;
		});
	}

	public void ShowSelectTrumpAnimClassic(string suitName, Vector3 fromPosition, bool enableHolder = true) 
	{	
		imgCurrentTrump.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		imgCurrentTrump.transform.localPosition = Vector2.zero;
		ShowSelectTrumpAnim(suitName, fromPosition, enableHolder);
	}
	
	public void SetContent(int numberTrick, Bid.Rank rank, Bid.Rank subRank = Bid.Rank.NONE)
	{
		content.enabled = true;
		string contentText = string.Empty;
		// For example, 4 tricks with UP_TOWN gives "<size=35>4</size>\n " followed by the
		// localized up-town string. NO_TRUMP adds a town string only when subRank is DOWN_TOWN or
		// UP_TOWN, so NONE leaves just the number.
		contentText = "<size=35>" + numberTrick + "</size>\n ";
		switch(rank)
		{
			case Bid.Rank.NO_TRUMP:
				switch(subRank)
				{
					case Bid.Rank.DOWN_TOWN:
					contentText += _localization.GetString(DownTownTextKey);
					break;
				case Bid.Rank.UP_TOWN:
					contentText += _localization.GetString(UpTownTextKey);
					break;
				}
				break;
			case Bid.Rank.DOWN_TOWN:
				contentText += _localization.GetString(DownTownTextKey);
				break;
			case Bid.Rank.UP_TOWN:
				contentText += _localization.GetString(UpTownTextKey);
				break;
		}
		content.text = contentText;
		noTrumpText.gameObject.SetActive(rank == Bid.Rank.NO_TRUMP);
		noTrumpText.transform.localPosition = new Vector3(0, NOTRUMP_POS_Y, 0);
	}

	/// <summary>
	/// SetContent snaps the no-trump label back to its resting position, so it is moved to the
	/// start position again before the tweens run.
	/// </summary>
	public void ShowSelectContentAnim(int numberTrick, Bid.Rank rank, Vector3 fromPosition)
	{
		float time = _gameData.SpeedConfig().flyTrumpAnimConfig.time;
		// SetContent is called without a subRank, so a NO_TRUMP bid shown this way carries no town
		// string.
		noTrumpText.gameObject.SetActive(rank == Bid.Rank.NO_TRUMP);
		content.transform.position = fromPosition;
		noTrumpText.transform.position = fromPosition;
		SetContent(numberTrick, rank);
		noTrumpText.transform.position = fromPosition;
		
		noTrumpText.transform.DOLocalMoveY(NOTRUMP_POS_Y, time * 1.5f);
		noTrumpText.transform.DOLocalMoveX(0, time);

		// Content comes to rest at local (0, 45), above the icon. The completion callback is tied
		// to its X tween.
		content.transform.DOLocalMoveY(45, time * 1.5f);
		content.transform.DOLocalMoveX(0, time).OnComplete(() => 
		{
			imgHolder.enabled = true;
			imgBorder.enabled = true;
		});
	}
}
