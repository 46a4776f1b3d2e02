/*
 * Runs a list of operations one after another. Each operation gets this state as its completion
 * delegate, and its call to OperationComplete starts the next one. After the last operation, the
 * state raises onComplete. If both a NextState selector and an onNextState receiver are set, the
 * state the selector picks for the manager is then handed to that receiver. Handle restarts the
 * sequence from the first operation.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System;
    using System.Collections.Generic;
    using LanvaTia.TrickBasedCardGame.Operations;

    public class CardGameState : ICardGameOperationDelegate
    {
        public delegate void StateCompleteDelegate();
        public StateCompleteDelegate onComplete;
        public ICardGameStateDelegate onNextState;

        int m_OperatingIndex;
        CardGameOperation[] m_Operations;
        CardGameManager m_Manager;

        NextState m_NextState;

        public CardGameState(params CardGameOperation[] operations) 
        {
            m_Operations = operations;
        }

        public NextState NextState
        {
            get{ return m_NextState; }
            set{ m_NextState = value; }
        }

        public void AddOperation(CardGameOperation operation)
        {
            m_Operations = ArrayAdd(m_Operations, operation);
        }

        /// <summary>
        /// Returns a new array one element longer with the item last, or a single-item array when
        /// target is null; the array passed in is not changed.
        /// </summary>
        public static T[] ArrayAdd<T>(T[] target, T item)
        {
            T[] result;
            if (target != null)
            {
                result = new T[target.Length + 1];
                target.CopyTo(result, 0);
                result[target.Length] = item;
            }
            else
            {
                result = new T[1];
                result[0] = item;
            }
            return result;
        }

        /// <summary>
        /// Returns the first operation, in list order, that is of type T or derives from it, or
        /// null when none matches.
        /// </summary>
        public T GetOperation<T>() where T: CardGameOperation
        {
            foreach(CardGameOperation o in m_Operations)
            {
                if(o is T)
                {
                    return (T)o;
                }
            }
                
            return null;
        }

        public virtual void Handle(CardGameManager manager)
        {
            m_Manager = manager;
            m_OperatingIndex = 0;

            PerformNextOperation();
        }

        /// <summary>
        /// If an operation calls back from inside its Handle, the next operation starts within that
        /// call, so the stack grows with each such operation.
        /// </summary>
        void PerformNextOperation()
        {
            if(m_OperatingIndex > m_Operations.Length -1)
            {
                ExitState();
                return;
            }

            CardGameOperation operation = m_Operations[m_OperatingIndex];
            operation.onComplete = this;
            operation.Handle(m_Manager);
        }

        public void OperationComplete()
        {
            // The finished operation's delegate is cleared before the index advances, because
            // after the increment the index points at the next operation.
            m_Operations[m_OperatingIndex].onComplete = null;

            m_OperatingIndex ++;

            PerformNextOperation();
        }

        void ExitState()
        {
            if(onComplete != null)
            {
                onComplete();
            }

            if(m_NextState != null 
                && onNextState != null)
            {
                CardGameState state = m_NextState.GetNextState(m_Manager);
                onNextState.NextState(state);
            }
        }
    }
}
