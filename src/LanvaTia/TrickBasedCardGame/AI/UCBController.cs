/*
 * Acts for one player in the simulation game by answering its requests to pass, play or bid. Plays
 * follow the search tree at activeNode. At the root, a preset nextCard is played. Otherwise the
 * first card without a child node gets one and is played, and once every card has a child the
 * least-visited card is played.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
	public class UCBController
	{
		private CardGameManager m_SimulationGame;

		public Node activeNode;
		
		public Node rootNode;
		
		private TrickPlayer m_Player;

		public Card nextCard;

		private List<Card> _passCards = new List<Card>(3);
		public UCBController(CardGameManager simulationGame)
		{
			this.m_SimulationGame = simulationGame;
		}

		public void SetPlayer(TrickPlayer player)
		{
			this.m_Player = player;
			// Calling SetPlayer twice adds the handler twice, and each request is then answered
			// twice.
			this.m_Player.onInputRequired += InputRequested;
		}

		public void InputRequested(TrickPlayer.InputType inputType)
		{
			switch (inputType)
			{
				case TrickPlayer.InputType.PLAY_CARD:
					PlayCard();
					break;
				case TrickPlayer.InputType.PASS_CARDS:
					PassCards();
					break;
				case TrickPlayer.InputType.BID:
					this.Bid();
					break;
			}
		}

		private void PassCards()
		{
			_passCards.Clear();
			int nCardsNeedToPass = m_Player.GetNumberOfCardsToPass();
			// Passes the first cards in hand order, with no judgement of which cards to pass.
			for (int i = 0; i < nCardsNeedToPass; i++)
				_passCards.Add(m_Player.GetHand().GetCardAtIndex(i));
			
			m_Player.PassCards(_passCards);
		}
		private void PlayCard()
		{
			List<Card> playableCards = m_Player.GetPlayableCards();
			Card cardToPlay = null;

			// nextCard is used only at the root and only while it is still playable; otherwise the
			// search below runs.
			if (nextCard != null && playableCards.Contains(nextCard) && activeNode == rootNode)
			{
				if (!activeNode.Contains(nextCard))
				{
					activeNode.AddNode(nextCard);
				}
				
				cardToPlay = nextCard;
			}
			else
			{
				//give preference to a card we haven't checked before.
				int leastVisits = int.MaxValue;
				for (int i = 0; i < playableCards.Count; i++)
				{
					Card card = playableCards[i];
					if (!activeNode.Contains(card))
					{
						activeNode.AddNode(card);
						cardToPlay = card;
						break;
					}
					else
					{
						Node childNode = activeNode.Child(card);
						// On equal visit counts the earlier card stays. activeNode must be set
						// before any play request arrives.
						if (childNode.visits < leastVisits)
						{
							leastVisits = childNode.visits;
							cardToPlay = card;
						}
					}
		
					
				}
			}

			m_Player.PlayCardFromHand(cardToPlay);
		}

		private void Bid()
		{
			// Picks the first Bid it sees
			Bid nextBid = m_Player.GetViableBids()[0];
			m_Player.SetBid(nextBid);
		}
	}
}
