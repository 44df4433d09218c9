// Stand-in for the analytics of Plugin.Firebase (not served here): it keeps the events logged.
namespace Plugin.Firebase.Analytics;

public static class CrossFirebaseAnalytics
{
    public static FirebaseAnalytics Current { get; } = new();
}

public class FirebaseAnalytics
{
    private readonly List<(string Name, IDictionary<string, object> Parameters)> events = new();

    /// <summary>
    /// The events logged so far, oldest first.
    /// </summary>
    public IReadOnlyList<(string Name, IDictionary<string, object> Parameters)> Events => events;

    public void LogEvent(string eventName, IDictionary<string, object> parameters) => events.Add((eventName, parameters));
}
