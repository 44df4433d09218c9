// Stand-in for the CommunityToolkit.Maui.Views and .Extensions namespaces, which the app imports
// without using anything from them.
namespace CommunityToolkit.Maui.Views
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace CommunityToolkit.Maui.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}
