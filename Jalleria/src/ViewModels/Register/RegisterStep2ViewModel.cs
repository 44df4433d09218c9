/*
 * Checks that a code was typed, then sends it with the PersonID from step 1's answer. On success
 * it passes both step 1 objects on to the e-mail confirmation step. SignUpRequest and
 * SignUpResponse arrive from step 1 as query properties and are only carried along.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// Registration, step 2: the code sent by SMS in step 1, checked by the server.
/// </summary>
[QueryProperty(nameof(SignUpRequest), nameof(SignUpRequest))]
[QueryProperty(nameof(SignUpResponse), nameof(SignUpResponse))]
public partial class RegisterStep2ViewModel : RegisterStepViewModel
{
	private readonly HttpClient _httpClient;

	[ObservableProperty]
	private SignUpRequestDto _signUpRequest;
	[ObservableProperty]
	private SignUpResponseDto _signUpResponse;
	[ObservableProperty]
	private string _otp;
	[ObservableProperty]
	private bool _hasOtpError;
	[ObservableProperty]
	private string _otpError;

	public RegisterStep2ViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory)
		: base(navigationService)
	{
		_httpClient = httpClientFactory.CreateClient("MobileApi");
	}

	[RelayCommand]
	private async Task VerifyOtp()
	{
		// Empty or whitespace input is rejected here without calling the server.
		if (string.IsNullOrWhiteSpace(Otp))
		{
			OtpError = AppResources.error_nevaliden_kod;
			HasOtpError = true;
			return;
		}

		try
		{
			// SignUpResponse must have been set by navigation, because its PersonID identifies
			// whose code is checked.
			await new swaggerClient("https://api.cardservices.example/", _httpClient).VerifyAsync(new VerifyRequestDto { PersonId = SignUpResponse.PersonID, Otp = Otp });
			HasOtpError = false;
			await _navigationService.NavigateToAsync("RegisterStepEmailConfirmationView", new Dictionary<string, object> { { "SignUpRequest", SignUpRequest }, { "SignUpResponse", SignUpResponse } });
		}
		catch (ApiException<BadResponseDto>)
		{
			// A BadResponseDto answer is treated as a wrong code and shown under the field. Other
			// failures only show a toast and leave HasOtpError unchanged.
			OtpError = AppResources.pogresen_otp;
			HasOtpError = true;
		}
		catch (Exception)
		{
			await Toast.Make(AppResources.nastana_greska, textSize: 14).Show();
		}
	}
}
