using Jalleria.Resources;
using Syncfusion.Maui.Popup;
using Jalleria.ViewsModels.Home;
namespace Jalleria.Views.Home;

public partial class ChangePersonalDataView : ContentPage
{
	/// <summary>
	/// No BindingContext is set here, so every XAML binding stays empty until one is assigned.
	/// </summary>
	public ChangePersonalDataView()
	{
		InitializeComponent();
    }
}
