/*
 * MonoBehaviour base whose subclasses hold a TrickPlayer and answer its input requests by type.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using UnityEngine;
    using JetBrains.Annotations;

    public abstract class TrickPlayerController : MonoBehaviour
    {
        protected TrickPlayer m_Player;
        public abstract void InputRequested(TrickPlayer.InputType inputType);
    }
}
