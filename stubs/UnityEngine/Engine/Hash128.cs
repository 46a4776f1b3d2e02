// Stand-in for UnityEngine.Hash128: a 128-bit value (as in asset bundle manifests) with Parse/ToString.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public partial struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        private ulong m_U64_0;
        private ulong m_U64_1;

        public Hash128(ulong u64_0, ulong u64_1) { m_U64_0 = u64_0; m_U64_1 = u64_1; }

        public bool isValid { get { return m_U64_0 != 0 || m_U64_1 != 0; } }

        public static Hash128 Parse(string hashString)
        {
            if (string.IsNullOrEmpty(hashString)) return default(Hash128);
            string s = hashString.Trim().PadRight(32, '0');
            ulong a, b;
            if (!ulong.TryParse(s.Substring(0, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a)) a = 0;
            if (!ulong.TryParse(s.Substring(16, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b)) b = 0;
            return new Hash128(a, b);
        }

        /// <summary>
        /// Hashes the string's characters with its own mixing loop, which is not the algorithm of
        /// Unity's Hash128.Compute, so values made here will not equal hashes the engine computes
        /// for the same text.
        /// </summary>
        public static Hash128 Compute(string data)
        {
            ulong h1 = 1469598103934665603UL, h2 = 1099511628211UL;
            foreach (char c in data ?? string.Empty)
            {
                h1 = (h1 ^ c) * 1099511628211UL;
                h2 = (h2 ^ c) * 1469598103934665603UL;
            }
            return new Hash128(h1, h2);
        }

        public override string ToString() { return m_U64_0.ToString("x16") + m_U64_1.ToString("x16"); }

        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
        public bool Equals(Hash128 other) { return m_U64_0 == other.m_U64_0 && m_U64_1 == other.m_U64_1; }
        public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
        public override int GetHashCode() { return m_U64_0.GetHashCode() ^ m_U64_1.GetHashCode(); }
        public int CompareTo(Hash128 other)
        {
            int c = m_U64_0.CompareTo(other.m_U64_0);
            return c != 0 ? c : m_U64_1.CompareTo(other.m_U64_1);
        }
    }
}
