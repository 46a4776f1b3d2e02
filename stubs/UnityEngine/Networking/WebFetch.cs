// Stand-in engine internals (no Unity counterpart): the fetch behind WWW and UnityWebRequest. file:// URLs and
// plain paths are read from disk; http(s) only reaches this machine (localhost); anything else fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebFetch
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task m_Task;
        public byte[] Bytes = new byte[0];
        public string Error;
        public long ResponseCode;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public WebFetch(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            if (string.IsNullOrEmpty(url))
            {
                Error = "Cannot connect to destination host: empty URL";
                return;
            }
            Uri uri;
            bool isUri = Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme.Length > 1;
            if (!isUri || uri.IsFile)
            {
                string path = isUri ? uri.LocalPath : url;
                try
                {
                    Bytes = File.ReadAllBytes(path);
                    ResponseCode = 200;
                }
                catch (Exception e)
                {
                    Error = (e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot find file: " : "Cannot read file: ") + path;
                    ResponseCode = 404;
                }
                return;
            }
            if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                m_Task = Send(uri, method, body, headers);
                return;
            }
            Error = "Cannot resolve destination host: " + uri.Host;
        }

        public bool IsDone { get { return m_Task == null || m_Task.IsCompleted; } }

        public void Wait()
        {
            if (m_Task != null) m_Task.Wait();
        }

        private async Task Send(Uri uri, string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                if (body != null) req.Content = new ByteArrayContent(body);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                {
                    ResponseCode = (long)resp.StatusCode;
                    Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in resp.Headers) Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!resp.IsSuccessStatusCode) Error = ResponseCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                Error = "Cannot connect to destination host: " + e.Message;
            }
        }
    }
}
