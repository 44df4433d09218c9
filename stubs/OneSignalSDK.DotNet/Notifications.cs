// Stand-in for the notifications of the OneSignal SDK (not served here): the phone hands a tapped
// push notification to the app through NotificationsManager.Click.
namespace OneSignalSDK.DotNet.Core.Notifications;

public class NotificationsManager
{
    /// <summary>
    /// Whether the app has asked for, and been given, permission to show notifications.
    /// </summary>
    public bool Permission { get; private set; }

    public event EventHandler<NotificationClickedEventArgs> Clicked;

    /// <summary>
    /// The phone grants the permission.
    /// </summary>
    public Task<bool> RequestPermissionAsync(bool fallbackToSettings)
    {
        Permission = true;
        return Task.FromResult(Permission);
    }

    /// <summary>
    /// The user tapped a notification with this body and data; the data keeps the order given.
    /// </summary>
    public void Click(string body, IEnumerable<KeyValuePair<string, object>> additionalData)
    {
        var notification = new Notification(body, new OrderedDictionary<string, object>(additionalData));
        Clicked?.Invoke(this, new NotificationClickedEventArgs(notification));
    }
}

public class NotificationClickedEventArgs : EventArgs
{
    internal NotificationClickedEventArgs(Notification notification)
    {
        Notification = notification;
    }

    public Notification Notification { get; }
}

public class Notification
{
    internal Notification(string body, IDictionary<string, object> additionalData)
    {
        Body = body;
        AdditionalData = additionalData;
    }

    public string Body { get; }

    public IDictionary<string, object> AdditionalData { get; }
}
