using Jalleria.Service.GoogleServices;
using Plugin.Firebase.Analytics;

namespace Jalleria.Service.Impl
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public void Log(string eventName, string paramName, string paramValue)
        {
            // Logs one event carrying a single parameter, whose value is sent as text.
            CrossFirebaseAnalytics.Current.LogEvent(eventName, new Dictionary<string, object> { { paramName, paramValue } });
        }
    }
}
