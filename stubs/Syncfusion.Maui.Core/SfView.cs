// Stands in for Syncfusion.Maui.Core.SfView, the base view of the Syncfusion controls.
namespace Syncfusion.Maui.Core;

/// <summary>
/// Base view of the controls. A control builds its content from MAUI's own views.
/// </summary>
public class SfView : ContentView
{
}
