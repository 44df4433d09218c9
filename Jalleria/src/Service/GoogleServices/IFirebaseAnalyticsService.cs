namespace Jalleria.Service.GoogleServices
{
    public interface IFirebaseAnalyticsService
    {
        /// <summary>
        /// Logs an event with one parameter, e.g. Log("login", "screen_view", "screen_name").
        /// </summary>
        void Log(string eventName, string paramName, string paramValue);
    }
}
