/*
 * Page code-behind that binds its view model and runs the model's init each time the page appears.
 */
using Jalleria.Service;
using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class ChangePersonalDataView : ContentPage
{
	ChangePersonalDataViewModel _viewModel;
	private readonly IAlertService _alertService;

	public ChangePersonalDataView(ChangePersonalDataViewModel viewModel, IAlertService alertService)
	{
		BindingContext = viewModel;
		_viewModel = viewModel;

		InitializeComponent();

		_alertService = alertService;
	}

	/// <summary>
	/// Fires on every appearance, so init runs again whenever the user returns here.
	/// </summary>
	protected override async void OnAppearing()
	{
		await _viewModel.init();
	}
}
