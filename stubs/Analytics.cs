// Stand-in for Unity Analytics (UnityEngine.Analytics): a plain stand-in, not rebuilt. Custom
// events are printed and their names kept in memory instead of being sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        static List<string> events;

        /// <summary>Names of the custom events sent since launch, in order (for tests).</summary>
        public static IReadOnlyList<string> SentEvents => events ??= new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                Debug.Log("[Analytics] event without a name -> InvalidData");
                return AnalyticsResult.InvalidData;
            }
            ((List<string>)SentEvents).Add(customEventName);
            string data = eventData == null || eventData.Count == 0 ? "" : " {" + string.Join(", ", eventData.Select(d => $"{d.Key}={d.Value}")) + "}";
            Debug.Log("[Analytics] " + customEventName + data);
            return AnalyticsResult.Ok;
        }
    }
}
