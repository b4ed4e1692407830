// Stand-in for Unity Analytics (UnityEngine.Analytics): a plain stand-in, not rebuilt. Custom
// events are printed instead of being sent.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("[Analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
