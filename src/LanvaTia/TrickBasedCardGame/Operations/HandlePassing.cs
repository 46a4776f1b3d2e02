/*
 * Runs the card-passing phase. Handle clears earlier state and, unless the passer's style is KEEP,
 * subscribes to every player's onCardsPassed and asks each player to choose cards. Each reply is
 * stored once per player. When every player has replied, outside simulations, all passed cards are
 * first removed from their givers' hands and then added to the receivers the passer names. The
 * operation then completes, so completion waits for the last player's reply.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class HandlePassing : CardGameOperation
    {
        public delegate void RegisterPlayer(TrickPlayer player);

        private CardGameManager m_Manager;
        /// <summary>
        /// Holds each player's chosen cards until all players have answered. Because it is keyed by
        /// player, a second reply from the same player is ignored.
        /// </summary>
        private Dictionary<TrickPlayer, List<Card>> m_CardsBeingPassed = new Dictionary<TrickPlayer, List<Card>>();
        private AbstractCardPasser m_CardPasser;
        /// <summary>
        /// Called for each player before the request, so a listener can keep hold of the player
        /// instance.
        /// </summary>
        public RegisterPlayer OnRegisterPlayer;

        public HandlePassing(AbstractCardPasser cardPasser)
        {
            m_CardPasser = cardPasser;
        }

        public override void Handle(CardGameManager manager)
        {
            Debug.Log("HandlePassing");
            m_Manager = manager;
            m_CardsBeingPassed.Clear();
            if (m_CardPasser.GetCurrentPassingStyle(manager) == CardPassingConfig.CardPassingStyle.KEEP)
            {
                Complete();
                return;
            }
            for (int i = 0; i < manager.Players.Count; ++i)
            {
                if (OnRegisterPlayer != null)
                {
                    OnRegisterPlayer(manager.GetPlayerAtIndex(i));
                }
                // Subscribing before the request means a player that answers immediately is still
                // counted.
                manager.GetPlayerAtIndex(i).onCardsPassed += PlayerPassedCards;
                manager.GetPlayerAtIndex(i).RequestPassedCards(m_CardPasser.GetNumberOfCardsToPass());
            }
        }

        private void PlayerPassedCards(TrickPlayer player, List<Card> cards)
        {
            // Unsubscribed on the first reply, so later events from this player don't re-enter
            // this operation.
            player.onCardsPassed -= PlayerPassedCards;
            if (m_CardsBeingPassed.ContainsKey(player))
            {
                return;
            }
            m_CardsBeingPassed.Add(player, cards);
            if (m_CardsBeingPassed.Count == m_Manager.Players.Count)
            {
                if (!m_Manager.IsSimulation)
                {
                    // Remove the cards from Player
                    foreach (KeyValuePair<TrickPlayer, List<Card>> entry in m_CardsBeingPassed)
                    {
                        // Every passed card leaves its giver's hand before any card is handed out,
                        // so each hand is cut down to the cards it keeps before it receives new
                        // ones.
                        for (int i = 0; i < entry.Value.Count; ++i)
                        {
                            entry.Key.GetHand().RemoveCard(entry.Value[i]);
                        }
                    }

                    // Add the cards to the right player
                    foreach (KeyValuePair<TrickPlayer, List<Card>> entry in m_CardsBeingPassed)
                    {
                        TrickPlayer newPlayerForCards = m_CardPasser.GetPlayerReceivingPassedCardsFromPlayer(m_Manager, entry.Key);
                        for (int i = 0; i < entry.Value.Count; ++i)
                        {
                            newPlayerForCards.GetHand().AddCard(entry.Value[i]);
                        }
                    }
                }
                // Emptied so the dictionary starts clear if this instance handles another passing
                // phase.
                m_CardsBeingPassed.Clear();
                Complete();
            }
        }
    }
}
