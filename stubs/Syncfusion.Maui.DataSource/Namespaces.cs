// Stand-in for the Syncfusion.Maui.DataSource.Extensions namespace, which the app imports without
// using anything from it.
namespace Syncfusion.Maui.DataSource.Extensions;

internal static class NamespacePlaceholder
{
}
