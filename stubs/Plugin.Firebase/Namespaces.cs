// Stand-in for the Android start-up namespace of Plugin.Firebase (not served here); its call runs
// only on Android, so there is nothing in it here.
namespace Plugin.Firebase.Core.Platforms.Android;

internal static class NamespacePlaceholder
{
}
