/*
 * Deals cards from the table deck into players' hands one at a time, starting with the seat after
 * the dealer in the direction of play. At the end of a round it gathers hands and won tricks back
 * into the deck. After dealing, each hand is logged for the round unless the game is a simulation.
 */
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
    public class DefaultDealer : AbstractDealer
    {
        CardPlayingConfig m_Config;

        public DefaultDealer(CardPlayingConfig cardPlayingConfig)
        {
            m_Config = cardPlayingConfig;
        }

        public override void FillPlayersHands(CardGameManager manager)
        {
            // The deal stops at hand size times player count or when the deck runs out, whichever
            // comes first. For 4 players and 5 cards that is 20 cards, with the rest left in the
            // deck, where OrderUpBidder reads its top card.
            int t_NumberOfCardsToDraw = m_Config.numberOfCardsInHand * manager.Players.Count;
            int t_CardsDealt = 0;

            int t_PlayerIndex = manager.RoundData.GetDealer().GetIndex();

            CardEngine.Card t_DealtCard = null;
            while (!manager.Table.Deck.isEmpty && t_CardsDealt < t_NumberOfCardsToDraw)
            {
                // The index moves before each draw, so the dealer receives last. Clockwise with
                // dealer 2 of 4, cards go to 3, 0, 1, 2, 3 and so on.
                if (manager.IsDirectionOfPlayClockwise())
                {
                    t_PlayerIndex++;
                    if (t_PlayerIndex >= manager.Players.Count)
                        t_PlayerIndex = 0;
                }
                else
                {
                    t_PlayerIndex--;
                    if (t_PlayerIndex < 0)
                        t_PlayerIndex = manager.Players.Count - 1;
                }

                t_DealtCard = manager.Table.Deck.DrawTopCard();
                manager.GetPlayerAtIndex(t_PlayerIndex).GetHand().AddCard(t_DealtCard);

                t_CardsDealt++;
            }
            LogHandPlayer(manager);
        }

        private void LogHandPlayer(CardGameManager manager)
        {
            if (manager.IsSimulation)
                return;

            int t_NumberOfPlayers = manager.Players.Count;
            TrickPlayer t_Player = null;

            for (int i = 0; i < t_NumberOfPlayers; i++)
            {
                t_Player = manager.Players[i];
                manager.GameLog.CurrentRoundLog.AddHandBeforePass(t_Player, t_Player.GetHand());
            }
        }

        /// <summary>
        /// Only won-trick piles and hands are moved back. The play area is left as it is, and the
        /// deck is not shuffled here.
        /// </summary>
        public override void ReturnAllCardsToDeck(CardGameManager manager)
        {
            TrickPlayer t_TrickPlayer = null;

            CardEngine.Pile t_WonTricksPile = null;
            CardEngine.Deck t_Deck = null;
            CardEngine.Hand t_Hand = null;

            for (int i = 0; i < manager.Players.Count; ++i)
            {
                t_TrickPlayer = manager.GetPlayerAtIndex(i);
                t_WonTricksPile = t_TrickPlayer.GetWonTricksPile();
                t_Deck = manager.Table.Deck;
                t_Deck.AddCardList(t_WonTricksPile.GetCards());
                t_WonTricksPile.Clear();

                t_Hand = manager.GetPlayerAtIndex(i).GetHand();
                if (t_Hand.NumberOfCards > 0)
                {
                    t_Deck.AddCardList(t_Hand.GetCards());
                    t_Hand.Clear();
                }
            }
        }
    }
}
