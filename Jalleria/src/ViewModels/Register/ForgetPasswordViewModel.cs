/*
 * Checks that the entered text parses as a mail address, then posts the reset request. On success
 * it confirms and goes back. Any failure shows the reset error alert and the user stays on the
 * page to try again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using System.Net.Mail;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// Asks the server to mail a password reset to the given e-mail. The button is disabled and the
/// progress ring shown while the request runs.
/// </summary>
public partial class ForgetPasswordViewModel : ObservableObject
{
	private readonly INavigationService _navigationService;
	private readonly IAlertService _alertService;
	private readonly HttpClient _httpClient;

	[ObservableProperty]
	private string _email;
	[ObservableProperty]
	private string _emailError;
	[ObservableProperty]
	private bool _hasEmailError;
	[ObservableProperty]
	private bool _isEnabled = true;
	[ObservableProperty]
	private double _opacity = 1;
	[ObservableProperty]
	private bool _isProgressVisible;

	public ForgetPasswordViewModel(INavigationService navigationService, IAlertService alertService, IHttpClientFactory httpClientFactory)
	{
		_navigationService = navigationService;
		_alertService = alertService;
		_httpClient = httpClientFactory.CreateClient("MobileApi");
	}

	[RelayCommand]
	private async Task ResetPassword()
	{
		// MailAddress.TryCreate returns false for null or empty text, so an empty field shows the
		// error instead of reaching the server.
		HasEmailError = !MailAddress.TryCreate(Email, out _);
		// The text is set every time but is shown only while HasEmailError is true.
		EmailError = AppResources.error_vnesete_validna_e_posta;
		if (HasEmailError)
		{
			return;
		}

		// The button is disabled during the request so a second tap cannot start another one.
		IsEnabled = false;
		Opacity = 0.5;
		IsProgressVisible = true;
		try
		{
			await new swaggerClient("https://api.cardservices.example/", _httpClient).ResetPasswordAsync(new ResetPasswordRequestDto { Email = Email });
			await _alertService.ShowAlertAsync("", AppResources.ispraten_reset_email, "OK");
			await _navigationService.GoBackAsync();
		}
		catch (Exception)
		{
			await _alertService.ShowAlertAsync("", AppResources.reset_password_error, "OK");
		}
		finally
		{
			// These run on every path, including after GoBackAsync, so the page is usable again.
			IsEnabled = true;
			Opacity = 1;
			IsProgressVisible = false;
		}
	}
}
