// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers: the same fetch as WWW (files, and http(s)
// on this machine only).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private WebFetch m_Fetch;

        public UnityWebRequest() { method = kHttpVerbGET; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get { return m_Fetch != null && m_Fetch.IsDone; } }
        /// <summary>
        /// Jumps from 0 straight to 1 when the fetch ends, while Unity reports partial progress as
        /// the body arrives.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Fetch.Error : null; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call starts a new fetch in this stub, whereas Unity throws an
            // InvalidOperationException for a request that was already sent.
            m_Fetch = new WebFetch(url, method, uploadHandler != null ? uploadHandler.data : null, m_Headers);
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            if (m_Fetch.IsDone) Complete(op);
            else PlayerLoop.FrameUpdate += WaitForIt(op);
            return op;
        }

        private Action WaitForIt(UnityWebRequestAsyncOperation op)
        {
            Action check = null;
            check = () =>
            {
                if (!m_Fetch.IsDone) return;
                PlayerLoop.FrameUpdate -= check;
                Complete(op);
            };
            return check;
        }

        private void Complete(UnityWebRequestAsyncOperation op)
        {
            if (downloadHandler != null && m_Fetch.Error == null) downloadHandler.ReceiveData(m_Fetch.Bytes);
            op.Finish();
        }

        /// <summary>
        /// Empty in this stub, whereas Unity's Dispose frees the request and, by default, its
        /// handlers.
        /// </summary>
        public void Dispose() { }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
        internal void Finish() { SetDone(); }
    }

    public abstract partial class DownloadHandler : IDisposable
    {
        private byte[] m_Data = new byte[0];

        public bool isDone { get; private set; }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }

        protected virtual byte[] GetData() { return m_Data; }
        protected virtual string GetText() { return Encoding.UTF8.GetString(m_Data); }

        internal virtual void ReceiveData(byte[] bytes)
        {
            m_Data = bytes ?? new byte[0];
            isDone = true;
        }

        public virtual void Dispose() { }
    }

    public sealed partial class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public abstract partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public virtual void Dispose() { }
    }
}
