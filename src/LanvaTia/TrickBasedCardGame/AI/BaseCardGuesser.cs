using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.AI
{
    /// <summary>
    /// Tracks suits known to be void per real player and cards pinned to players while building a
    /// determinisation.
    /// </summary>
    public class BaseCardGuesser
    {

        // This dictionary stores which players have been determined to not have a suit.
        private Dictionary<TrickPlayer, List<string>> m_VoidedSuits = new Dictionary<TrickPlayer, List<string>>();
        
        private bool IsSimulationPlayerVoidedInSuit(TrickPlayer simulationPlayer, Suit suit, CardGameManager realCardGame)
        {
            if(m_VoidedSuits.ContainsKey(realCardGame.GetPlayerAtIndex(simulationPlayer.GetIndex())) &&
                m_VoidedSuits[realCardGame.GetPlayerAtIndex(simulationPlayer.GetIndex())].Contains(suit.name))
            {
                return true;
            }
            return false;
        }

        public void ClearVoidedSuits()
        {
            m_VoidedSuits.Clear();
        }

        public bool IsRealPlayerVoidedInSuit(TrickPlayer realPlayer, Suit suit)
        {
            if(m_VoidedSuits.ContainsKey(realPlayer) && m_VoidedSuits[realPlayer].Contains(suit.name))
            {
                return true;
            }
            return false;
        }
        
        public void PlayerVoidedSuit(TrickPlayer realPlayer, Suit suit)
        {
            if(!m_VoidedSuits.ContainsKey(realPlayer))
            {
                m_VoidedSuits.Add(realPlayer, new List<string>());
            }
            
            if(!m_VoidedSuits[realPlayer].Contains(suit.name))
            {
                m_VoidedSuits[realPlayer].Add(suit.name);
            }
        }


        // This dictionary stores the cards that have been guessed what playes have.
        private Dictionary<string, TrickPlayer> m_GuessedCards = new Dictionary<string, TrickPlayer>();

        public BaseCardGuesser()
        {
        }
        
        /// <summary>
        /// The first guess for a card wins; later guesses for the same card are ignored.
        /// </summary>
        protected void GuessCard(string cardId, TrickPlayer simulationPlayer)
        {
            if (!m_GuessedCards.ContainsKey(cardId))
            {
                m_GuessedCards.Add(cardId, simulationPlayer);
            }
        }

        /// <summary>
        /// Tries to swap each card a player is known to be void in with a card from another
        /// non-void opponent.
        /// </summary>
        protected void HandleVoidedSuits(TrickPlayer ourRealPlayer, CardGameManager realCardGame, CardGameManager simulationGame)
        {
            foreach (TrickPlayer simulationPlayer in simulationGame.Players)
            {
                if(simulationPlayer.GetIndex() == ourRealPlayer.GetIndex())
                {
                    continue;
                }

                for(int i = 0; i < simulationPlayer.GetHand().NumberOfCards; ++i)
                {
                    Card card = simulationPlayer.GetHand().GetCardAtIndex(i);

                    if (IsSimulationPlayerVoidedInSuit(simulationPlayer, card.Suit, realCardGame))
                    {
                        bool handOptimised = false;
                        for (int j = 0; j < simulationGame.Players.Count; j++)
                        {
                            // Walks the seats starting from the current player and wraps past the
                            // last index.
                            int suitSearchPlayerIndex = simulationPlayer.GetIndex() + j;

                            for (; suitSearchPlayerIndex >= simulationGame.Players.Count;)
                            {
                                suitSearchPlayerIndex -= simulationGame.Players.Count;
                            }

                            TrickPlayer suitSearchPlayer = simulationGame.GetPlayerAtIndex(suitSearchPlayerIndex);

                            // Our own hand is known, so it never takes part in a swap.
                            if (suitSearchPlayer.GetIndex() == ourRealPlayer.GetIndex() || simulationPlayer == suitSearchPlayer)
                            {
                                continue;
                            }

                            if (IsSimulationPlayerVoidedInSuit(suitSearchPlayer, card.Suit, realCardGame))
                            {
                                continue;
                            }

                            for (int k = 0; k < suitSearchPlayer.GetHand().NumberOfCards; ++k)
                            {
                                Card oppositionCard = suitSearchPlayer.GetHand().GetCardAtIndex(k);
                                // The swapped-in card must be of a suit this player may hold.
                                if(!IsSimulationPlayerVoidedInSuit(simulationPlayer, oppositionCard.Suit, realCardGame))
                                {
                                    simulationPlayer.GetHand().GetCards()[i] = oppositionCard;
                                    suitSearchPlayer.GetHand().GetCards()[k] = card;

                                    handOptimised = true;
                                    break;
                                }
                            }

                            if(handOptimised)
                            {
                                break;
                            }
                        }
                    }
                }
            }

        }

        // Clear the dictionary of guessed cards ready for the next determinisation.
        public void ClearGuessedCards()
        {
            m_GuessedCards.Clear();
        }

        // Guess Card Logic from Real Card Game State.
        public virtual void GuessCards(TrickPlayer ourRealPlayer, CardGameManager realCardGame, CardGameManager simulationGame)
        {
        }

        // Deal Cards to simulation players based on guessed knowledge.
        public void DealCards(TrickPlayer ourRealPlayer, CardGameManager realCardGame, CardGameManager simulationGame)
        {
            // First move all guessed cards to dealt pile, and deal guessed cards
            foreach (KeyValuePair<string, TrickPlayer> cardPair in m_GuessedCards)
            {
                // Guessed cards are dealt first so the random deal that follows cannot hand them
                // to anyone else.
                if (simulationGame.Table.Deck.MoveCardToTopOfDeck(cardPair.Key))
                {
                    Card foundCard = simulationGame.Table.Deck.DrawTopCard();
                    cardPair.Value.GetHand().AddCard(foundCard);
                }
            }

            // Now take random cards from the deck and give them randomly.
            foreach (TrickPlayer aiPlayer in simulationGame.Players)
            {
                // Don't give cards to real player
                if(aiPlayer.GetIndex() == ourRealPlayer.GetIndex())
                {
                    continue;
                }

                // Each opponent is filled up to as many cards as they really hold, drawn from the
                // top of the deck.
                for (int i = aiPlayer.GetHand().NumberOfCards; i < realCardGame.Players[aiPlayer.GetIndex()].GetHand().NumberOfCards; i++)
                {
                    Card randomCard = simulationGame.Table.Deck.DrawTopCard();
                    aiPlayer.GetHand().AddCard(randomCard);
                }
            }

            // Check for voided suits, optimise hands in case we just know nothing at all!
            HandleVoidedSuits(ourRealPlayer, realCardGame, simulationGame);
        }

        
    }
}
