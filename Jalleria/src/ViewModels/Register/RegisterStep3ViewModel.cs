using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Dto.SendEmailOtp;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using System.Text.RegularExpressions;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// Registration, step 3: the password, typed twice. The server keeps it with the confirmed e-mail,
/// so the person signs in with them from then on.
/// </summary>
[QueryProperty(nameof(EmailOtp), nameof(EmailOtp))]
public partial class RegisterStep3ViewModel : RegisterStepViewModel
{
	private readonly HttpClient _httpClient;

	/// <summary>
	/// The confirmed e-mail with its code and the person it was sent for.
	/// </summary>
	[ObservableProperty]
	private SendEmailOtpResponseDto _emailOtp;
	[ObservableProperty]
	private string _password;
	[ObservableProperty]
	private string _passwordError;
	[ObservableProperty]
	private bool _hasPasswordError;
	[ObservableProperty]
	private string _confirmPassword;
	[ObservableProperty]
	private string _confirmPasswordError;
	[ObservableProperty]
	private bool _hasConfirmPasswordError;

	public RegisterStep3ViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory)
		: base(navigationService)
	{
		_httpClient = httpClientFactory.CreateClient("MobileApi");
	}

	[RelayCommand]
	private async Task Register()
	{
		// At least eight characters with an upper-case letter, a lower-case letter and a digit.
		PasswordError = string.IsNullOrEmpty(Password) ? AppResources.error_vnesete_lozinka : AppResources.error_password_format;
		HasPasswordError = !Regex.IsMatch(Password ?? "", @"^(?=.*\p{Lu})(?=.*\p{Ll})(?=.*\d).{8,}$");
		ConfirmPasswordError = AppResources.error_lozinkite_se_razlicni;
		HasConfirmPasswordError = ConfirmPassword != Password;
		if (HasPasswordError || HasConfirmPasswordError)
		{
			return;
		}

		try
		{
			var request = new SetPasswordRequestDto { PersonId = EmailOtp.PersonID, Email = EmailOtp.Email, Otp = EmailOtp.Otp, Password = Password };
			await new swaggerClient("https://api.cardservices.example/", _httpClient).SetPasswordAsync(request);
			await _navigationService.NavigateToAsync("//LoginView");
		}
		catch (Exception)
		{
			await Toast.Make(AppResources.nastana_greska, textSize: 14).Show();
		}
	}
}
