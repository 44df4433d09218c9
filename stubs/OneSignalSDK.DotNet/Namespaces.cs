// Stand-in for the OneSignalSDK.DotNet.Core namespace, which the app imports without using
// anything from it directly.
namespace OneSignalSDK.DotNet.Core;

internal static class NamespacePlaceholder
{
}
