// Stand-in for the CommunityToolkit.Maui.Views namespace, which the app imports without using
// anything from it.
namespace CommunityToolkit.Maui.Views;

internal static class NamespacePlaceholder
{
}
