using System.Collections.Generic;

namespace LanvaTia.App.Core.Event
{
    /// <summary>
    /// Hands each tracked event to every listener, in the order they were added.
    /// </summary>
    public class GameEventManager : AbstractGameSystem
    {
        private List<IGameEventHandler> m_Listeners = new List<IGameEventHandler>();

        public void AddListener(IGameEventHandler listener)
        {
            if (!m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        public void RemoveListener(IGameEventHandler listener)
        {
            m_Listeners.Remove(listener);
        }

        /// <summary>
        /// Iterates over a copy, so a listener may add or remove listeners while handling.
        /// </summary>
        public void Track(int eventId, object data = null)
        {
            foreach (IGameEventHandler listener in m_Listeners.ToArray())
            {
                listener.HandleEvent(eventId, data);
            }
        }
    }
}
