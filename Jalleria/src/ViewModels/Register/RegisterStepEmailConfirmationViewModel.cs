/*
 * Confirms an e-mail address in two stages on one page. SendCode checks the address and asks for a
 * code mailed to it, naming the person by step 1's EMBG and card number. VerifyCode compares the
 * typed code with the one the send call returned and, when they match, hands that whole answer to
 * step 3. VerifyCode depends on an earlier successful SendCode, because _sentCode is set only
 * there.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Dto.SendEmailOtp;
using Jalleria.MobileApi;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using System.Net.Mail;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// Registration, e-mail confirmation: the e-mail to sign in with (the one on record is offered) and
/// the code sent to it. The code goes on to step 3, where the server checks it again.
/// </summary>
[QueryProperty(nameof(SignUpRequest), nameof(SignUpRequest))]
[QueryProperty(nameof(SignUpResponse), nameof(SignUpResponse))]
public partial class RegisterStepEmailConfirmationViewModel : RegisterStepViewModel
{
	private readonly IMobileApiService _mobileApiService;
	/// <summary>
	/// The answer of the last successful send; each new send replaces it.
	/// </summary>
	private SendEmailOtpResponseDto _sentCode;

	[ObservableProperty]
	private SignUpRequestDto _signUpRequest;
	[ObservableProperty]
	private SignUpResponseDto _signUpResponse;
	[ObservableProperty]
	private string _email;
	[ObservableProperty]
	private string _emailError;
	[ObservableProperty]
	private bool _hasEmailError;
	[ObservableProperty]
	private bool _isCodeSent;
	[ObservableProperty]
	private string _code;
	[ObservableProperty]
	private string _codeError;
	[ObservableProperty]
	private bool _hasCodeError;

	public RegisterStepEmailConfirmationViewModel(INavigationService navigationService, IMobileApiService mobileApiService)
		: base(navigationService)
	{
		_mobileApiService = mobileApiService;
	}

	/// <summary>
	/// Runs when navigation sets SignUpResponse, filling the field with the e-mail on record; a
	/// null response clears it.
	/// </summary>
	partial void OnSignUpResponseChanged(SignUpResponseDto value)
	{
		Email = value?.Email;
	}

	[RelayCommand]
	private async Task SendCode()
	{
		HasEmailError = !MailAddress.TryCreate(Email, out _);
		EmailError = AppResources.error_vnesete_validna_e_posta;
		if (HasEmailError)
		{
			return;
		}

		var sentCode = await _mobileApiService.SendEmailOtp(new SendEmailOtpRequestDto { Embg = SignUpRequest.Embg, CardNumber = SignUpRequest.CardNumber, Email = Email });
		// A null answer means the send failed. _sentCode keeps any earlier code, and the code
		// field stays hidden if nothing was ever sent.
		if (sentCode == null)
		{
			await Toast.Make(AppResources.nastana_greska, textSize: 14).Show();
			return;
		}
		_sentCode = sentCode;
		IsCodeSent = true;
	}

	[RelayCommand]
	private async Task VerifyCode()
	{
		// The comparison is exact: "1234 " does not match "1234".
		HasCodeError = Code != _sentCode.Otp;
		CodeError = AppResources.pogresen_kod_email;
		if (HasCodeError)
		{
			return;
		}
		// The "EmailOtp" key matches RegisterStep3ViewModel's query property, which expects this
		// answer.
		await _navigationService.NavigateToAsync("RegisterStep3View", new Dictionary<string, object> { { "EmailOtp", _sentCode } });
	}
}
