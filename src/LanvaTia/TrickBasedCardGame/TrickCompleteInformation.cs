/*
 * Carries a winning player index that starts at -1 until assigned.
 */
namespace LanvaTia.TrickBasedCardGame
{
    public class TrickCompleteInformation
    {
        public int winningPlayerIndex = -1;

        public TrickCompleteInformation()
        {
            
        }
    }
}
