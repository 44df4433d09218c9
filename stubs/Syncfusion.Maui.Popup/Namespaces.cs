// Stand-in for the Syncfusion.Maui.PopupLayout namespace, which the app imports without using
// anything from it.
namespace Syncfusion.Maui.PopupLayout;

internal static class NamespacePlaceholder
{
}
