/*
 * Base for each step of the game flow. A subclass does its work in Handle and calls Complete,
 * which notifies onComplete if one is set.
 */
using UnityEngine;

namespace LanvaTia.TrickBasedCardGame.Operations
{
    public abstract class CardGameOperation
    {
        public ICardGameOperationDelegate onComplete;

        protected CardGameOperation()
        {
        }

        public abstract void Handle(CardGameManager manager);

        protected void Complete()
        {
            if (onComplete != null)
            {
                onComplete.OperationComplete();
            }
        }
    }
}
