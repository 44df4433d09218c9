/*
 * Binds its XAML page to the airport details view model passed to the constructor.
 */
using Jalleria.ViewModels.Airports;

namespace Jalleria.Views.CybeRoInfo.Airports;

public partial class AirportDetailsView : ContentPage
{
    public AirportDetailsView(AirportDetailsViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
