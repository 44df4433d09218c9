/*
 * Loads the Oryx package catalogue from the public API, marks the packages the signed-in person
 * already holds, and splits the catalogue into two bound lists by TypePackage. fetchData awaits
 * getBuyedPackages before its loop because the ✓ marks are read from BuyedPackages.
 * NavigateToOryxDetails hands the tapped package and that list to the details page.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models.Oryx;
using Jalleria.Service;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels
{
	public partial class OryxPackagesViewModel : ObservableObject
	{
		public ObservableCollection<OryxPackage> OryxHomePackages { get; set; } = new ObservableCollection<OryxPackage>();
		public ObservableCollection<OryxPackage> OryxRoadPackages { get; set; } = new ObservableCollection<OryxPackage>();
		public ObservableCollection<OryxMyPackage> BuyedPackages { get; set; } = new ObservableCollection<OryxMyPackage>();
		private readonly INavigationService _navigationService;
		private readonly IPublicApiService _publicApiService;
		public OryxPackagesViewModel(INavigationService navigationService, IPublicApiService publicApiService)
		{
			_navigationService = navigationService;
			_publicApiService = publicApiService;
		}

		public async Task fetchData()
		{
			var oryxPackages = await _publicApiService.GetOryxPackages();
			OryxHomePackages.Clear();
			OryxRoadPackages.Clear();

			await getBuyedPackages();

			foreach (var oryxPackage in oryxPackages)
			{
				// Matching is by TypePackage alone, so a held package of type 2 marks every
				// catalogue entry of type 2.
				if (BuyedPackages.Any(x => x.TypePackage == oryxPackage.TypePackage))
				{
					oryxPackage.Active = "✓";
				}
				// Type 3 goes to the road list and type 4 to the home list.
				if (oryxPackage.TypePackage <= 3) { OryxRoadPackages.Add(oryxPackage); }
				else { OryxHomePackages.Add(oryxPackage); }
			
			}
		}
		[RelayCommand]
		private async Task NavigateToOryxDetails(object oryxPackage)
		{
			await _navigationService.NavigateToAsync("OryxPackageDetailsView",
				new Dictionary<string, object>() { { "OryxPackage", oryxPackage }, { "BuyedPackages", BuyedPackages.ToList()} });
		}
		public async Task getBuyedPackages()
		{
			try
			{
				// The stored token is JSON holding PersonId as a string. A missing token, a failed
				// API call or a non-numeric id throws before the Clear below, so BuyedPackages
				// keeps its earlier contents.
				var accessToken = await SecureStorage.GetAsync("AccessToken");
				var payload = JsonConvert.DeserializeObject<global::MobileApi.LoginJwtResponseDto>(accessToken);

				var buyedPackages = await _publicApiService.GetOryxBuyedPackages(int.Parse(payload.PersonId));

				BuyedPackages.Clear();

				foreach (var buyedPackage in buyedPackages)
				{
					// Entries with Status "S" are left out, so they never earn a ✓ in fetchData.
					if (buyedPackage.Status != "S")
					{
						BuyedPackages.Add(buyedPackage);
					}
				}
			}
			catch (Exception ex)
			{
				var toast = Toast.Make(ex.Message, textSize: 14);
				var cancellationTokenSource = new CancellationTokenSource();

				await toast.Show(cancellationTokenSource.Token);
			}
		}
	}
}
