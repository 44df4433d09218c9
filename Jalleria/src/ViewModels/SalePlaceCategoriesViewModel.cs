/*
 * Loads the sale place categories into a bound list and opens the subcategory page when one is
 * tapped. fetchData replaces Categories with the API result. If the call fails, it shows a toast,
 * and because the Clear is only reached after a successful call, the earlier categories stay.
 * TappedCommand is created in the constructor and routes taps to TappedCommandMethod, which passes
 * the category and its SalePlaceSubCategories to SalePlaceSubCategoryView.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models.Cards;
using Jalleria.Models.SalePlaces;
using Jalleria.Service;
using Syncfusion.Maui;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels
{
	public partial class SalePlaceCategoriesViewModel : ObservableObject
	{
		public ObservableCollection<Category> Categories { get; set; } = new ObservableCollection<Category>();
		private Command<object> tappedCommand;
		public Command<object> TappedCommand
		{
			get
			{
				return tappedCommand;
			}
			set
			{
				tappedCommand = value;
			}
		}

		private readonly IPublicApiService _publicApiService;
		private readonly INavigationService _navigationService;
		private readonly IAlertService _alertService;
		public SalePlaceCategoriesViewModel(IPublicApiService publicApiService, INavigationService navigationService, IAlertService alertService)
		{
			_publicApiService = publicApiService;
			// The MAUI Command takes a synchronous delegate, so the handler is async void and
			// handles its own errors.
			TappedCommand = new Command<object>(TappedCommandMethod);
			_navigationService = navigationService;
			_alertService = alertService;
		}

        [ObservableProperty]
		private bool _isActive = true;

        public async Task fetchData()
		{
			try
			{
				var salePlaceCategories = await _publicApiService.GetSalePlaceCategories();
				// Clearing first means that calling fetchData again replaces the list instead of
				// adding to it.
				Categories.Clear();
				foreach (var category in salePlaceCategories)
				{
					Categories.Add(category);
				}
			}
			catch (Exception)
			{
				var toast = Toast.Make(Resources.AppResources.nastana_greska, textSize: 14);
				var cancellationTokenSource = new CancellationTokenSource();

				await toast.Show(cancellationTokenSource.Token);
			}
		}
		[ObservableProperty]
		private bool _isActiveStackLayout;

		private async void TappedCommandMethod(object obj)
		{
			// Any parameter that is not a Category, including null, is ignored.
			var category = obj as Category;
			if (category == null)
				return;

			try
			{
				await _navigationService.NavigateToAsync("SalePlaceSubCategoryView",
			new Dictionary<string, object>() { { "Subcategories", category.SalePlaceSubCategories },{ "Category", category} });
			}
			catch
			{
				// A navigation failure becomes an alert instead of leaving the async void handler.
				await _alertService.ShowAlertAsync("", Resources.AppResources.nema_prodazni_mesta, "OK");
			}

		}
	}
}
