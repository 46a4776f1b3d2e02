// Stand-in for UnityEngine.WWW: fetches file:// URLs and plain paths from disk and http(s) on this
// machine only; other hosts fail with an error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebFetch m_Fetch;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Fetch = new WebFetch(url, postData != null ? "POST" : "GET", postData, headers);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Fetch.IsDone; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error
        {
            get { return isDone ? m_Fetch.Error : null; }
        }

        public byte[] bytes
        {
            // Blocks until the fetch ends, whereas Unity does not wait and reports the download as
            // not ready yet.
            get { m_Fetch.Wait(); return m_Fetch.Error == null ? m_Fetch.Bytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                return b.Length == 0 ? string.Empty : Encoding.UTF8.GetString(b);
            }
        }

        public void Dispose() { }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        // Form-style escaping: spaces become '+', everything but letters, digits and "-_.*" becomes %XX.
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }

        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            // The encoding argument is ignored here and UTF-8 is used, unlike Unity, which decodes
            // the escaped bytes with the given encoding.
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
