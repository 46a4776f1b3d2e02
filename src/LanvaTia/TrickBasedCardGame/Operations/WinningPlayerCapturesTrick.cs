/*
 * Settles a finished trick. The card evaluator names the winner, whose index is stored in the
 * trick information. The winner gets the play-area cards in both the won-tricks and earned piles,
 * and the play area is emptied. RoundData records the win as a count and in win order. Outside
 * simulations the round log notes the winner, and a no-trump bid clears the trump suit after each
 * trick.
 */
using System.Collections.Generic;
using LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class WinningPlayerCapturesTrick : CardGameOperation
    {
        /// <summary>
        /// Delegate for registering the player who won the trick
        /// </summary>
        public delegate void RegisterPlayer(TrickPlayer player);
        /// <summary>
        /// Optional hook called with the winner before any cards move; when null, the call is
        /// skipped.
        /// </summary>
        public RegisterPlayer OnRegisterPlayer;

        private TrickCompleteInformation m_Information;
        
        private AbstractCardEvaluator m_CardEvaluator;

        public WinningPlayerCapturesTrick(AbstractCardEvaluator evaluator, TrickCompleteInformation information)
        {
            m_CardEvaluator = evaluator;
            m_Information = information;
        }

        public TrickCompleteInformation Information
        {
            get { return m_Information; }
        }

        public override void Handle(CardGameManager manager)
        {
            m_Information.winningPlayerIndex = m_CardEvaluator.DetermineTrickWinner(manager);
            var player = manager.GetPlayerAtIndex(m_Information.winningPlayerIndex);
            
            if(OnRegisterPlayer!=null)OnRegisterPlayer(player);

            List<Card> cards = manager.Table.PlayArea.GetCards();

            player.AddCardsToWonTricksPile(cards);

            player.AddEarnedPileCard(cards);

            manager.Table.PlayArea.Clear();
            // A player's first win adds the key at zero, so the increment below gives 1.
            if (!manager.RoundData.numberOfWonTricks.ContainsKey(player))
            {
                manager.RoundData.numberOfWonTricks.Add(player, 0);
            }

            manager.RoundData.listWonTricks.Add(player);
            manager.RoundData.numberOfWonTricks[player]++;
            if (!manager.IsSimulation)
            {
                manager.GameLog.CurrentRoundLog.CurTrick.IndexWonTrick = player.GetIndex();
            }

            // chosenBid may be null, and then the trump suit is left as it is.
            if (manager.BidManager.chosenBid != null && manager.BidManager.chosenBid.rankBid == Bid.Rank.NO_TRUMP)
            {
                manager.RoundData.TrumpSuit = null;
            }

            Complete();
        }
    }
}
