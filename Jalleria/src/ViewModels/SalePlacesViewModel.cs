using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models.SalePlaces;
using Jalleria.Service;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels
{
	/// <summary>
	/// The sale places of one subcategory; a tap opens the place's details.
	/// </summary>
	[QueryProperty(nameof(SubcategoryId), "SubcategoryId")]
	public partial class SalePlacesViewModel : ObservableObject
	{
		[ObservableProperty]
		private int _subcategoryId;

		[ObservableProperty]
		private bool _isActive = true;

		public ObservableCollection<SalePlace> SalePlaces { get; set; } = new ObservableCollection<SalePlace>();
		public Command<object> TappedCommand { get; set; }

		private readonly IPublicApiService _publicApiService;
		private readonly INavigationService _navigationService;

		public SalePlacesViewModel(IPublicApiService publicApiService, INavigationService navigationService)
		{
			_publicApiService = publicApiService;
			_navigationService = navigationService;
			TappedCommand = new Command<object>(TappedCommandMethod);
		}

		/// <summary>
		/// A failure keeps the old list and shows a generic toast.
		/// </summary>
		public async Task fetchData()
		{
			try
			{
				var salePlaces = await _publicApiService.GetSalePlaces(SubcategoryId);
				SalePlaces.Clear();
				foreach (var salePlace in salePlaces)
				{
					SalePlaces.Add(salePlace);
				}
			}
			catch (Exception)
			{
				var toast = Toast.Make(Resources.AppResources.nastana_greska, textSize: 14);
				var cancellationTokenSource = new CancellationTokenSource();

				await toast.Show(cancellationTokenSource.Token);
			}
		}

		/// <summary>
		/// The "SalePlaceId" key matches the QueryProperty of SalePlaceDetailsViewModel.
		/// </summary>
		private async void TappedCommandMethod(object obj)
		{
			var salePlace = (obj as ItemTappedEventArgs).DataItem as SalePlace;
			await _navigationService.NavigateToAsync("SalePlaceDetailsView",
				new Dictionary<string, object> { { "SalePlaceId", salePlace.Id } });
		}
	}
}
