namespace LanvaTia.CardEngine
{
    /// <summary>
    /// A seat at the table and the hand it holds.
    /// </summary>
    public class CardPlayer
    {
        private Hand m_Hand = new Hand();

        public Hand GetHand()
        {
            return m_Hand;
        }
    }
}
