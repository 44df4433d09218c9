/*
 * Second step of PIN setup. It receives the first entry as FirstPin through the query, collects a
 * second four-digit entry and compares the two. On a match it stores the access token and PIN
 * together as JSON under "Pin", drops the "Biometric" entry and goes to the absolute route //home.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Models.Cards;
using Jalleria.Service;
using Newtonsoft.Json;
using MobileApi;
using Syncfusion.Maui;
using Syncfusion.Maui.Popup;

namespace Jalleria.ViewModels;

[QueryProperty(nameof(FirstPin), nameof(FirstPin))]
public partial class Pin2ViewModel : ObservableObject
{	
	[ObservableProperty]
	private string _firstPin = "";
	[ObservableProperty]
	private string _pin = "";
	private readonly INavigationService _navigationService;
	private readonly IAlertService _alertService;

	public Pin2ViewModel(INavigationService navigationService, IAlertService alertService)
	{
		_navigationService = navigationService;
		_alertService = alertService;
	}
	[RelayCommand]
	public async Task UserEndTheCode()
	{
		var accessToken = await SecureStorage.GetAsync("AccessToken");
		var pin = new PinCredentials()
		{
			Token = accessToken,
			Pin = Pin
		};
		if(FirstPin == Pin)
		{
			// The PIN is saved next to the token read just above, so a later check can get both
			// from one SecureStorage key.
			await SecureStorage.SetAsync("Pin", JsonConvert.SerializeObject(pin));
			SecureStorage.Remove("Biometric");
			await _alertService.ShowAlertAsync("", Resources.AppResources.alert_postaven_pin_kod, "OK");
			await Shell.Current.GoToAsync("//home");
		}
		else
		{
			await _alertService.ShowAlertAsync("", Resources.AppResources.pin_no_match, "OK");
			// On a mismatch nothing is saved and the flow goes back past PinView to "TwoFactorAuthentication".
			await _navigationService.NavigateToAsync("../..", null);
		}
	}	
	[RelayCommand]
	private async Task NumberClicked(string number)
	{
		// A tap while Pin already has four characters adds nothing but still reaches the check
		// below and runs UserEndTheCode again.
		if (Pin.Length < 4)
		{
			Pin += number;

		}
		if (Pin.Length == 4)
		{
			await UserEndTheCode();
		}
	}
	[RelayCommand]
	private void DeleteCharacter()
	{
		// The guard keeps Remove from getting index -1 on an empty PIN.
		if (!string.IsNullOrEmpty(Pin))
		{
			Pin = Pin.Remove(Pin.Length - 1);
		}
	}
}
