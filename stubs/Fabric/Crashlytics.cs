// Stand-in for Fabric's Crashlytics (Fabric.Crashlytics.Crashlytics): every log line, key and user id it receives,
// and a requested crash, is written to the log instead of being reported.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static partial class Crashlytics
    {
        public static void Log(string message)
        {
            Debug.Log("[Crashlytics] log: " + message);
        }

        public static void SetKeyValue(string key, string value)
        {
            Debug.Log("[Crashlytics] key " + key + " = " + value);
        }

        public static void SetUserIdentifier(string identifier)
        {
            Debug.Log("[Crashlytics] user id = " + identifier);
        }

        /// <summary>Reports the request; the program goes on running.</summary>
        public static void Crash()
        {
            Debug.Log("[Crashlytics] crash requested (the stand-in does not crash)");
        }
    }
}
