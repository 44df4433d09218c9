using Jalleria.ViewModels.Home;
using Microsoft.Maui.Controls;
namespace Jalleria.Views.Home;

public partial class HomeView : ContentPage
{
	public HomeView(HomeViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		// Runs on every appearance, so data reloads each time the page is shown.
		Appearing += async (s, e) => await viewModel.OnAppearing();
    }
}
