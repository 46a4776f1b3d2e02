using System.Collections.Generic;
using UnityEngine;

namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Values kept in memory for a number of seconds of play time.
    /// </summary>
    public class MemCached
    {
        private class Entry
        {
            public object value;
            public float expireAt;
        }

        private Dictionary<string, Entry> m_Entries = new Dictionary<string, Entry>();

        public void Set(string key, object value, long seconds)
        {
            m_Entries[key] = new Entry { value = value, expireAt = Time.realtimeSinceStartup + seconds };
        }

        /// <summary>
        /// The value under key, or default when it is missing or expired; remove takes it out.
        /// </summary>
        public T Get<T>(string key, bool remove)
        {
            Entry entry;
            if (!m_Entries.TryGetValue(key, out entry))
            {
                return default(T);
            }
            if (remove || entry.expireAt < Time.realtimeSinceStartup)
            {
                m_Entries.Remove(key);
            }
            if (entry.expireAt < Time.realtimeSinceStartup || !(entry.value is T))
            {
                return default(T);
            }
            return (T)entry.value;
        }
    }
}
