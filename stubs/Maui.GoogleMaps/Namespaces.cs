// Stand-in for the namespaces of MAUI's own maps package (not served here), which the app imports
// without using anything from them; its map is the one of Maui.GoogleMaps.
namespace Microsoft.Maui.Controls.Maps
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Microsoft.Maui.Maps
{
    internal static class NamespacePlaceholder
    {
    }
}
