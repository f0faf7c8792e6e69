// Stand-in for the analytics services (UnityEngine.Analytics and Firebase.Analytics): each event is
// kept in order and written to the log; nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, new Dictionary<string, object>());

        /// <summary>
        /// Always returns Ok here; Unity's Analytics.CustomEvent can also report results such as
        /// NotInitialized or AnalyticsDisabled.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value));
            events.Add(line);
            Debug.Log("[analytics] " + line);
            return AnalyticsResult.Ok;
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> events = new List<string>();

        public static void LogEvent(string name) => events.Add(name);

        public static void LogEvent(string name, string parameterName, string parameterValue) => events.Add(name + " " + parameterName + "=" + parameterValue);
    }
}
