// Stand-in for the OneSignal push service's SDK (OneSignalSDK.DotNet, not served here). It keeps
// what the app tells it: the app id, the signed-in person and the permission asked for.
using OneSignalSDK.DotNet.Core.Debug;
using OneSignalSDK.DotNet.Core.Notifications;

namespace OneSignalSDK.DotNet;

public static class OneSignal
{
    public static DebugManager Debug { get; } = new();

    public static NotificationsManager Notifications { get; } = new();

    /// <summary>
    /// The app id given to <see cref="Initialize"/>.
    /// </summary>
    public static string AppId { get; private set; }

    /// <summary>
    /// The person id this device was last linked to by <see cref="Login"/>.
    /// </summary>
    public static string ExternalId { get; private set; }

    public static void Initialize(string appId) => AppId = appId;

    public static void Login(string externalId) => ExternalId = externalId;
}
