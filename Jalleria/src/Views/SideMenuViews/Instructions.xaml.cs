/*
 * Code-behind for a page that binds to an injected view model and closes itself from the Shell
 * navigation stack when its close control is clicked.
 */
using System.Collections.ObjectModel;
using Jalleria.Models;
using Jalleria.ViewModels.SideMenuViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace Jalleria.Views.SideMenuViews;

public partial class Instructions
{
    public ObservableCollection<Item> Items = new ObservableCollection<Item>();
    public Instructions(InstructionsViewModel viewModel)
    {
        // Set before InitializeComponent so bindings in the XAML resolve against the view model as
        // soon as they are created.
        BindingContext = viewModel;
        InitializeComponent();
    }

    private void Close_OnClicked(object sender, EventArgs e)
    {
        Shell.Current.Navigation.PopAsync();
    }
}
