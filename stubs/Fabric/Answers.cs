// Stand-in for Fabric's Answers analytics (Fabric.Answers.Answers): each event it receives is written to the log.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Fabric.Answers
{
    public static partial class Answers
    {
        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null,
            string itemName = null, string itemType = null, string itemId = null,
            Dictionary<string, object> customAttributes = null)
        {
            StringBuilder line = new StringBuilder("[Answers] purchase:");
            line.Append(" price=").Append(price.HasValue ? price.Value.ToString(CultureInfo.InvariantCulture) : "-");
            line.Append(" currency=").Append(currency ?? "-");
            line.Append(" success=").Append(success.HasValue ? (success.Value ? "true" : "false") : "-");
            line.Append(" itemName=").Append(itemName ?? "-");
            line.Append(" itemType=").Append(itemType ?? "-");
            line.Append(" itemId=").Append(itemId ?? "-");
            if (customAttributes != null)
            {
                foreach (KeyValuePair<string, object> kv in customAttributes) line.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            }
            Debug.Log(line.ToString());
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            StringBuilder line = new StringBuilder("[Answers] custom: ").Append(eventName);
            if (customAttributes != null)
            {
                foreach (KeyValuePair<string, object> kv in customAttributes) line.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            }
            Debug.Log(line.ToString());
        }
    }
}
