using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Common;
using Jalleria.Models;
using Jalleria.Service;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Jalleria.ViewModels
{
	/// <summary>
	/// ATMs and branches, nearest to the phone first; a tap opens the entry on the map with the
	/// ones around it.
	/// </summary>
	public partial class AtmBranchesViewModel : ObservableObject
	{
		public ObservableCollection<AtmBranch> AtmBranches { get; set; } = new ObservableCollection<AtmBranch>();
		public Command<object> TappedCommand { get; set; }

		[ObservableProperty]
		private bool _isActive = true;

		private readonly IPublicApiService _publicApiService;
		private readonly INavigationService _navigationService;

		public AtmBranchesViewModel(IPublicApiService publicApiService, INavigationService navigationService)
		{
			_publicApiService = publicApiService;
			_navigationService = navigationService;
			TappedCommand = new Command<object>(TappedCommandMethod);
		}

		/// <summary>
		/// Without a known position every entry keeps the server's order and shows no distance. A
		/// failure keeps the old list and shows a generic toast.
		/// </summary>
		public async Task fetchData()
		{
			try
			{
				var atmBranches = await _publicApiService.GetAtmBranches();
				var location = await GetLocationAsync();
				if (location != null)
				{
					var phone = new Coordinates(location.Latitude, location.Longitude);
					foreach (var atmBranch in atmBranches)
					{
						SetDistance(atmBranch, phone);
					}
					atmBranches = atmBranches.OrderBy(x => x.Distance).ToList();
				}
				AtmBranches.Clear();
				foreach (var atmBranch in atmBranches)
				{
					AtmBranches.Add(atmBranch);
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
		/// Sets the entry's distance from the given point. An entry without a location goes to the
		/// end and shows no distance.
		/// </summary>
		internal static void SetDistance(AtmBranch atmBranch, Coordinates from)
		{
			var coordinates = CoordinatesOf(atmBranch);
			atmBranch.Distance = coordinates == null ? double.MaxValue : from.DistanceTo(coordinates);
			atmBranch.DistanceDescription = coordinates == null ? "" : Coordinates.DistanceDescription(atmBranch.Distance);
		}

		/// <summary>
		/// Null when the entry has no location: blank, "0" or unreadable coordinates. They are
		/// read with a dot as the decimal separator, as in "41.99".
		/// </summary>
		internal static Coordinates CoordinatesOf(AtmBranch atmBranch)
		{
			if (atmBranch.Latitude == "0" || atmBranch.Longitude == "0" ||
				!double.TryParse(atmBranch.Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude) ||
				!double.TryParse(atmBranch.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
			{
				return null;
			}
			return new Coordinates(latitude, longitude);
		}

		private static async Task<Location> GetLocationAsync()
		{
			try
			{
				return await Geolocation.Default.GetLastKnownLocationAsync()
					?? await Geolocation.Default.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
			}
			catch (Exception ex)
			{
				// Permission denied or no position: the list shows without distances.
				Console.WriteLine($"Geolocation failed: {ex.Message}");
				return null;
			}
		}

		private async void TappedCommandMethod(object obj)
		{
			var atmBranch = (obj as ItemTappedEventArgs).DataItem as AtmBranch;
			await _navigationService.NavigateToAsync("AtmBranchDetailView", new Dictionary<string, object>
			{
				{ "AtmBranch", atmBranch },
				{ "AtmBranches", AtmBranches.ToList() }
			});
		}
	}
}
