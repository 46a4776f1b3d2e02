// Stand-in for BestHTTP's HTTPManager and HTTPProxy: only the global proxy setting, which is kept and reported to
// the log (this program makes no BestHTTP requests).
using System;
using UnityEngine;

namespace BestHTTP
{
    public static partial class HTTPManager
    {
        private static HTTPProxy s_Proxy;

        /// <summary>The proxy every later request would go through (null: none).</summary>
        public static HTTPProxy Proxy
        {
            get { return s_Proxy; }
            set
            {
                s_Proxy = value;
                Debug.Log("[BestHTTP] proxy set to " + (value != null ? value.Address.ToString() : "none"));
            }
        }
    }

    public partial class HTTPProxy
    {
        public HTTPProxy(Uri address, object credentials, bool isTransparent)
        {
            Address = address;
            Credentials = credentials;
            IsTransparent = isTransparent;
        }

        public Uri Address { get; set; }

        public object Credentials { get; set; }

        public bool IsTransparent { get; set; }
    }
}
