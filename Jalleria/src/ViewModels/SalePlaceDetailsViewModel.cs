/*
 * Shows one sale place and its related places ordered by distance. SalePlaceId arrives through the
 * query and must be set before fetchData. fetchData loads the place, switches its image URL to
 * https and fills RelatedPlaces. Tapping a related place sets SalePlaceId and reruns fetchData, so
 * the page shows the new place. Phone and Route act on the loaded SalePlace, so they need
 * fetchData to have finished first.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Models.SalePlaces;
using Jalleria.Service;
using Syncfusion.Maui;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Jalleria.ViewModels
{
	[QueryProperty(nameof(SalePlaceId), "SalePlaceId")]
	public partial class SalePlaceDetailsViewModel : ObservableObject
	{
		[ObservableProperty]
		private long _salePlaceId;

		public ObservableCollection<SalePlace> RelatedPlaces { get; set; } = new ObservableCollection<SalePlace>();

		[ObservableProperty]
		private string _image;

		[ObservableProperty]
		private SalePlace _salePlace;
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

		public const string DisplayAlertMessage = "DisplayAlert";

		private readonly IPublicApiService _publicApiService;

		public SalePlaceDetailsViewModel(IPublicApiService publicApiService)
		{
			_publicApiService = publicApiService;
			TappedCommand = new Command<object>(TappedCommandMethod);
		}

		public async Task fetchData()
		{
			SalePlace = await _publicApiService.GetSalePlaceById(SalePlaceId);
			Image = SalePlace.Image.Replace("http://", "https://");
			calculateDistances();
		}
		private async void TappedCommandMethod(object obj)
		{
			// The parameter is expected to be the Syncfusion list's tap event args, whose DataItem
			// is the tapped SalePlace.
			Syncfusion.Maui.ListView.ItemTappedEventArgs tappedEventArgs = obj as Syncfusion.Maui.ListView.ItemTappedEventArgs;
			var relatedPlace = tappedEventArgs.DataItem as SalePlace;
			// A tapped related place replaces SalePlace, with its image, on this same page.
			SalePlaceId = relatedPlace.Id;
			// SalePlaceId is already changed at this point, so if the load fails it points to the
			// tapped place while the page still shows the previous one.
			try
			{
				await fetchData();
			}
			catch (Exception)
			{
				await Toast.Make(Resources.AppResources.nema_podatoci, ToastDuration.Short, 14).Show(new CancellationTokenSource().Token);
			}
		}
		[RelayCommand]
		public void Phone()
		{
			try
			{
				PhoneDialer.Open(SalePlace.Phone);
			}
			catch (Exception ex)
			{
				// The alert is not awaited, so Phone returns before it is dismissed.
				Application.Current.MainPage.DisplayAlert("", Resources.AppResources.telefonski_broj_ne_postoi, "OK");
			}
		}
		[RelayCommand]
		private async Task Route()
		{
			// The alert appears when either coordinate is null.
			if(SalePlace.Latitude == null || SalePlace.Longitude == null)
			{
				await Application.Current.MainPage.DisplayAlert("", Resources.AppResources.lokacijata_ne_postoi, "OK");
				return;
			}
			try
			{
				// This check comes after the coordinate check, so a place with a web address still
				// needs both coordinates to get this far.
				if(SalePlace.IsWebAddress())
				{
					await Launcher.OpenAsync(SalePlace.WebUrl);
					return;
				}
				if (DeviceInfo.Platform == DevicePlatform.iOS)
				{
					await Launcher.OpenAsync("http://maps.google.com/?daddr=" + SalePlace.Latitude + "," + SalePlace.Longitude);
				}
				else if(DeviceInfo.Platform == DevicePlatform.Android)
				{
					await Launcher.OpenAsync("http://maps.google.com/?daddr=" + SalePlace.Latitude + "," + SalePlace.Longitude);
				}
			}
			catch (Exception ex)
			{
				await Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.lokacijata_ne_postoi, "OK");
			}
		}
		private void calculateDistances()
		{
			// Without related places, RelatedPlaces is left unchanged, including any entries from
			// an earlier place.
			if (SalePlace.RelatedSalePlaces == null)
			{
				return;
			}
			foreach (var place in SalePlace.RelatedSalePlaces.Item as List<SalePlace>)
			{
				// Missing coordinates count as "0.0", so a place without a location is measured
				// against 0,0. Parsing with the invariant culture reads "41.99" with a dot
				// whatever the device locale.
				var latCurrentPlace = SalePlace.Latitude == null ? "0.0" : SalePlace.Latitude;
				var longCurrentPlace = SalePlace.Longitude == null ? "0.0" : SalePlace.Longitude;
				var latPlace = place.Latitude == null ? "0.0" : place.Latitude;
				var longPlace = place.Longitude == null ? "0.0" : place.Longitude;

				var distance = (new Coordinates(double.Parse(latCurrentPlace, CultureInfo.InvariantCulture),
				double.Parse(longCurrentPlace, CultureInfo.InvariantCulture))).DistanceTo(new Coordinates(double.Parse(latPlace, CultureInfo.InvariantCulture), double.Parse(longPlace, CultureInfo.InvariantCulture)));

				place.Distance = distance;
			}
			SalePlace.RelatedSalePlaces.Item = SalePlace.RelatedSalePlaces.Item as List<SalePlace>;

			var sortedList = SalePlace.RelatedSalePlaces.Item as List<SalePlace>;
			// The list is sorted in place by ascending Distance, so distances 5, 1, 3 become 1, 3,
			// 5, and RelatedSalePlaces.Item ends up in that order too.
			sortedList?.Sort((salePlace1, salePlace2) => salePlace1.Distance.CompareTo(salePlace2.Distance));

			// Clearing first keeps the related places of a previous place from staying in the list
			// when fetchData runs again after a tap.
			RelatedPlaces.Clear();

			foreach (var salePlace in sortedList)
			{
				RelatedPlaces.Add(salePlace);
			}
		}
	}
}
