/*
 * Page whose XAML bindings read from the view model passed to its constructor.
 */
using Jalleria.ViewModels.Home;
using Microsoft.Maui.Controls;

namespace Jalleria.Views.Home;

public partial class ChangePersonalDataPicker : ContentPage
{
	public ChangePersonalDataPicker(ChangePersonalDataPickerViewModel changePersonalDataPickerViewModel)
	{
        // Assigned before InitializeComponent, so bindings find it as elements are built.
        BindingContext = changePersonalDataPickerViewModel;
		InitializeComponent();
	}
}
