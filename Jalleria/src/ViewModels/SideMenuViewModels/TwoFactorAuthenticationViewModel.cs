using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace Jalleria.ViewModels.SideMenuViewModels;

/// <summary>
/// The second sign-in factor: a PIN (set through PinView and Pin2View) or the fingerprint, one at
/// a time. With neither chosen, both are removed.
/// </summary>
public partial class TwoFactorAuthenticationViewModel : ObservableObject
{
	[ObservableProperty]
	private bool _isBiometric;
	[ObservableProperty]
	private bool _isPin;
	private readonly INavigationService _navigationService;
	private readonly IAlertService _alertService;

	public TwoFactorAuthenticationViewModel(INavigationService navigationService, IAlertService alertService)
	{
		_navigationService = navigationService;
		_alertService = alertService;
	}

	// Only one factor is kept, so choosing one clears the other switch.
	partial void OnIsBiometricChanged(bool value)
	{
		if (value)
		{
			IsPin = false;
		}
	}

	partial void OnIsPinChanged(bool value)
	{
		if (value)
		{
			IsBiometric = false;
		}
	}

	[RelayCommand]
	private async Task Next()
	{
		if (IsPin)
		{
			// Pin2ViewModel stores the PIN once it is entered twice alike.
			await _navigationService.NavigateToAsync("PinView");
		}
		else if (IsBiometric)
		{
			await SetBiometric();
		}
		else
		{
			SecureStorage.Remove("Pin");
			SecureStorage.Remove("Biometric");
			await _alertService.ShowAlertAsync("", AppResources.alert_votriot_faktor_e_otstranet, "OK");
			await _navigationService.NavigateToAsync("//home");
		}
	}

	/// <summary>
	/// Stores "Biometric" once the sensor is there and the finger matches; it replaces any PIN.
	/// </summary>
	private async Task SetBiometric()
	{
		if (await CrossFingerprint.Current.GetAvailabilityAsync(false) == FingerprintAvailability.Available)
		{
			var request = new AuthenticationRequestConfiguration(AppResources.biometric_title, AppResources.biometric_desription);
			var result = await CrossFingerprint.Current.AuthenticateAsync(request);
			if (result.Authenticated)
			{
				await SecureStorage.SetAsync("Biometric", "true");
				SecureStorage.Remove("Pin");
				await _alertService.ShowAlertAsync("", AppResources.alert_postavena_biometrija, "OK");
				await _navigationService.NavigateToAsync("//home");
				return;
			}
		}
		await _alertService.ShowAlertAsync("", AppResources.error_problem_pri_postavuvanje_na_biometrija, "OK");
	}
}
