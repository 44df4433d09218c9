// Stand-in for the Syncfusion.Maui namespace, which the app imports without using anything from
// it.
namespace Syncfusion.Maui;

internal static class NamespacePlaceholder
{
}
