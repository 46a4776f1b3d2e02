/*
 * Draws one card onto UI elements. SetCard looks up the card's rank, suit image and suit color in
 * the shared theme and shows the rank text. For joker suits it swaps the text for a rank sprite.
 * SetHightLight turns the highlight images on or off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.CardEngine;

namespace SimpleWhist.Assets.Hearts.Contexts.MainGameScene
{
	public class CardViewUGUI : MonoBehaviour
	{
		public CardUGUITheme theme;

		[Header("Renderers")]
		public TextMeshProUGUI rank;
		public Image rankImage;
		public List<Image> suits;
		public List<Image> hightLights;
		public List<Image> frontFaces;

		[SerializeField]
		private Card _card = null;
		public Card Card {
			get {
				return _card;
			}
		}

		public void SetCard(Card card)
		{
			_card = card;

			var rankImageMapping = theme.GetRankRender (card);
			var suitImageMapping = theme.GetSuitRender (card);
			var suitColorMapping = theme.GetSuitColor (card);

			// The rank text is the part of UniqueID before the first underscore, so "Q_x" gives
			// "Q"; an ID without an underscore is used whole.
			rank.text = card.UniqueID.Split ('_') [0];
			rank.color = suitColorMapping.color;

			rankImage.enabled = false;
			if (SuitChecker.IsJokerSuit(card.Suit.name))
			{
				rank.text = string.Empty;
				rankImage.enabled = true;
				rankImage.sprite = rankImageMapping.sprite;
			}

			for (int i = 0; i < suits.Count; i++)
			{
				if (suitImageMapping != null)
				{
					// When a suit mapping exists, the first suit image is always shown, and the
					// others are hidden if the rank text is empty or the suit is a joker.
					if (i == 0) {
						suits [i].enabled = true;
						suits [i].sprite = suitImageMapping.sprite;
					} else if (string.IsNullOrEmpty(rank.text) || SuitChecker.IsJokerSuit(card.Suit.name)) {
						suits [i].enabled = false;
					} else {
						suits [i].enabled = true;
						suits [i].sprite = suitImageMapping.sprite;
					}
				}
			}
          
		}

		public void SetHightLight(bool enable)
		{
			foreach (Image img in hightLights)
			{
				img.enabled = enable;
			}
		}
	}
}
