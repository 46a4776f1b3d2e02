/*
 * Supplies the card-passing rules from CardPassingConfig: a fixed count per player, a direction
 * that may rotate by round number, and the seat index that receives each player's passed cards.
 */
using CardEngine = LanvaTia.CardEngine;

namespace LanvaTia.TrickBasedCardGame
{
	/// <summary>
	/// Decides how many cards are passed and to whom, rotating direction by round when the style is
	/// ALTERNATING.
	/// </summary>
	public class DefaultCardPasser : AbstractCardPasser
	{
		CardPassingConfig m_Config;

		public DefaultCardPasser(CardPassingConfig cardPassingConfig)
		{
			m_Config = cardPassingConfig;
		}

		public override int GetNumberOfCardsToPass()
		{
			return m_Config.numberOfCardsPassed;
		}

		public override CardPassingConfig.CardPassingStyle GetCurrentPassingStyle(CardGameManager manager)
		{
			return GetCurrentPassingStyle(manager.RoundNumber);
		}

	    CardPassingConfig.CardPassingStyle GetCurrentPassingStyle(int roundNumber)
		{
			CardPassingConfig.CardPassingStyle t_PassingStyle = m_Config.cardPassingStyle;
			if (m_Config.passingEnabled == true && t_PassingStyle == CardPassingConfig.CardPassingStyle.ALTERNATING)
			{
				// With ALTERNATING and passing enabled, rounds cycle LEFT, RIGHT, ACROSS, KEEP:
				// round 1 passes left, round 4 keeps, and round 5 passes left again. A round
				// number of 0 gives -1 here, which matches no case, so ALTERNATING itself is
				// returned.
				switch ((roundNumber - 1) % 4)
				{
					case (0):
						t_PassingStyle = CardPassingConfig.CardPassingStyle.LEFT;
						break;
					case (1):
						t_PassingStyle = CardPassingConfig.CardPassingStyle.RIGHT;
						break;
					case (2):
						t_PassingStyle = CardPassingConfig.CardPassingStyle.ACROSS;
						break;
					case (3):
						t_PassingStyle = CardPassingConfig.CardPassingStyle.KEEP;
						break;
				}
			}
			return t_PassingStyle;
		}

		/// <summary>
		/// Seats are walked by index with wraparound, and KEEP or any other style returns the
		/// passing player themself. With four players, player 3 passes left to 0, player 0 passes
		/// right to 3, and player 3 passes across to 3 + 2 - 4 = 1.
		/// </summary>
		public override TrickPlayer GetPlayerReceivingPassedCardsFromPlayer(CardGameManager manager, TrickPlayer trickPlayer)
		{
			int t_PlayerIndxFromTrickPlayer = trickPlayer.GetIndex();
			CardPassingConfig.CardPassingStyle t_CurrentPassingStyle = GetCurrentPassingStyle(manager);

			if (t_CurrentPassingStyle == CardPassingConfig.CardPassingStyle.LEFT)
			{
				t_PlayerIndxFromTrickPlayer++;
				if (t_PlayerIndxFromTrickPlayer >= manager.Players.Count)
					t_PlayerIndxFromTrickPlayer -= manager.Players.Count;
			}
			else if (t_CurrentPassingStyle == CardPassingConfig.CardPassingStyle.RIGHT)
			{
				t_PlayerIndxFromTrickPlayer--;
				if (t_PlayerIndxFromTrickPlayer < 0)
                    t_PlayerIndxFromTrickPlayer = manager.Players.Count - 1;
			}
			else if (t_CurrentPassingStyle == CardPassingConfig.CardPassingStyle.ACROSS)
			{
				t_PlayerIndxFromTrickPlayer += manager.Players.Count / 2;
                if (t_PlayerIndxFromTrickPlayer >= manager.Players.Count)
                    t_PlayerIndxFromTrickPlayer -= manager.Players.Count;
			}

			return manager.GetPlayerAtIndex(t_PlayerIndxFromTrickPlayer);
		}
	}
}
