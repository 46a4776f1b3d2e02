using System.Collections.Generic;
using Fabric.Answers;
using Jalnodor.Libraries.DarkMatter;

namespace LanvaTia.App.Core.Analytic
{
    /// <summary>
    /// Hands the trackers' events to the game service's analytics, and custom events to Answers.
    /// </summary>
    public class AnalyticManager : AbstractGameSystem
    {
        public void SendAnalyticsEvent(string name, string st1 = "", string st2 = "", string st3 = "", string value = "", params string[] customParams)
        {
            DarkMatter.Instance.analytics.SendAnalyticsEvent(name, st1, st2, st3, value, customParams);
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> content)
        {
            Answers.LogCustom(eventName, content);
        }
    }
}
