/*
 * Base transition that returns a fixed state given at construction. The parameterless constructor
 * leaves that state unset unless a subclass overrides GetNextState.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public class NextState
    {
        private CardGameState m_DefaulNextState;

        public NextState()
        {
        }

        public NextState(CardGameState state)
        {
            m_DefaulNextState = state;
        }

        public virtual CardGameState GetNextState(CardGameManager manager)
        {
            return m_DefaulNextState;
        }
    }
}
