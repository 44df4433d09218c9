// The phone's side of the stand-in services: toasts it shows, push notifications the user clicks,
// the fingerprint sensor's answer.
using CommunityToolkit.Maui.Alerts;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core.Notifications;
using Plugin.Fingerprint;

namespace PhoneHost;

internal static class StandIns
{
    private static Action<Toast> _toast;

    /// <summary>Shows the app's toasts through <paramref name="show"/>.</summary>
    public static void Connect(Action<string> show)
    {
        Toast.Shown -= _toast;
        _toast = toast => show("toast: " + toast.Text);
        Toast.Shown += _toast;
    }

    /// <summary>
    /// Forgets what a closed app left subscribed in the stand-ins' static state, as a process that
    /// ends would.
    /// </summary>
    public static void Disconnect()
    {
        Toast.Shown -= _toast;
        typeof(NotificationsManager).GetField(nameof(NotificationsManager.Clicked), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(OneSignal.Notifications, null);
    }

    /// <summary>The user clicks a push notification carrying <paramref name="data"/>, in this order.</summary>
    public static void Push(IEnumerable<KeyValuePair<string, object>> data) => OneSignal.Notifications.Click("", data);

    /// <summary>The fingerprint sensor's open request ends: the finger matched or not.</summary>
    public static void Finger(bool matches) => CrossFingerprint.Current.Answer(matches);

    /// <summary>Draws the sensor's open request, a system dialog over the page; false when there is none.</summary>
    public static bool DrawFingerprint(Display screen)
    {
        if (CrossFingerprint.Current.Prompt is not { } prompt)
            return false;
        screen.Line($"   fingerprint: \"{prompt.Title}\" \"{prompt.Reason}\" (finger ok|fail)");
        return true;
    }
}
