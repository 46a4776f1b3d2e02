/*
 * Maps ids to Handles. An id can be added only once, since Dictionary.Add throws on a repeat.
 * GetHandleForId returns null for an unknown id instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace LanvaTia.App.Core.HandleGeneration
{
    public class HandleCollection
    {
        private Dictionary<string, Handle> m_Handles = new Dictionary<string, Handle>();

        public Dictionary<string, Handle> handles
        {
            get { return m_Handles; }
        }

        public void AddHandle(String handleId, Handle handle)
        {
            m_Handles.Add(handleId, handle);
        }

        public Handle GetHandleForId(String handleId)
        {
            if (!m_Handles.ContainsKey(handleId))
            {
                return null;
            }

            return m_Handles[handleId];
        }
    }
}
