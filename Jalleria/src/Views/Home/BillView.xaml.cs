/*
 * Binds its XAML page to the bill view model passed to the constructor.
 */
using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class BillView : ContentPage
{
    public BillView(BillViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
