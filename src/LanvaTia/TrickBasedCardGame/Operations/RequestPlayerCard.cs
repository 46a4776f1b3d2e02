/*
 * Asks the active player for a card and completes once the card is played. Handle completes at
 * once for inactive players and empty hands. Otherwise it registers itself as the player's play
 * delegate and sends the playable cards from the play logic. PlayCard then logs the card outside
 * simulations and hands it to the play logic.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class RequestPlayerCard : CardGameOperation, IPlayCardDelegate
    {
        //Registration provides a means for the player's instance to be saved.
        public delegate void RegisterPlayer(TrickPlayer player);
        private CardGameManager m_Manager;
        private AbstractPlayLogic m_CardLogic;
        public RegisterPlayer OnRegisterPlayer;

        public RequestPlayerCard(AbstractPlayLogic cardLogic)
        {
            m_CardLogic = cardLogic;
        }

        public override void Handle(CardGameManager manager)
        {
            m_Manager = manager;
            TrickPlayer player = manager.Players[manager.activePlayerIndex];

            if (player.Active)
            {
                if (OnRegisterPlayer != null)
                {
                    OnRegisterPlayer(player);
                }

                List<Card> playableCards = m_CardLogic.DeterminePlayableCards(manager, player);
                
                if(player.GetHand().NumberOfCards == 0)
                {
                    this.Complete();
                    return;
                }

                // Set just before the request, so an immediate answer still reaches PlayCard.
                player.OnCardPlaydDelegate = this;
                player.RequestCard(playableCards);
            }
            else
            {
                Complete();
            }
        }

        public void PlayCard(TrickPlayer player, Card card)
        {
            // Cleared first, so the player holds no reference to this operation once a card
            // arrives.
            player.OnCardPlaydDelegate = null;

            //Kind of a hack to fix the first trick after bidding. I haven't figured out why
            //PlayCard gets called twice after the first trick is selected
            if (player.GetIndex() != m_Manager.activePlayerIndex)
            {
                return;
            }
            if (!m_Manager.IsSimulation)
            {
                GameLog.RoundLogModel roundLog = m_Manager.GameLog.CurrentRoundLog;
                // An empty play area means this is the first card of a trick, so a new trick log
                // is created and its leader recorded before the card is logged.
                if (m_Manager.Table.PlayArea.NumberOfCards == 0)
                {
                    roundLog.CreateNewTrick();
                    roundLog.CurTrick.IndexLeadTrick = player.GetIndex();
                }
                roundLog.CurTrick.LogCardPlay(player.GetIndex(), card);
            }
            // With WhistPlayLogic, CardPlayed adds the card to the play area, so the empty-area
            // test above has to run before this call.
            m_CardLogic.CardPlayed(m_Manager, player, card);

            Complete();
        }
    }
}
