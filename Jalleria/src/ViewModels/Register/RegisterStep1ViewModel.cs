using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using System.Text.RegularExpressions;

namespace Jalleria.ViewModels.Register;

/// <summary>
/// Registration, step 1: the person's EMBG and the last four digits of one of their cards. The
/// server then sends a code by SMS, checked in step 2.
/// </summary>
public partial class RegisterStep1ViewModel : RegisterStepViewModel
{
	private readonly HttpClient _httpClient;

	[ObservableProperty]
	private string _embg;
	[ObservableProperty]
	private string _embgError;
	[ObservableProperty]
	private bool _hasEmbgError;
	[ObservableProperty]
	private string _cardNumber;
	[ObservableProperty]
	private string _cardNumberError;
	[ObservableProperty]
	private bool _hasCardNumberError;

	public RegisterStep1ViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory)
		: base(navigationService)
	{
		_httpClient = httpClientFactory.CreateClient("MobileApi");
	}

	[RelayCommand]
	private async Task SignUp()
	{
		EmbgError = AppResources.error_embg_13_cifri;
		HasEmbgError = !Regex.IsMatch(Embg ?? "", @"^\d{13}$");
		CardNumberError = AppResources.error_karticka_4_cifri;
		HasCardNumberError = !Regex.IsMatch(CardNumber ?? "", @"^\d{4}$");
		if (HasEmbgError || HasCardNumberError)
		{
			return;
		}

		var request = new SignUpRequestDto { Embg = Embg, CardNumber = CardNumber };
		try
		{
			var response = await new swaggerClient("https://api.cardservices.example/", _httpClient).SignUpAsync(request);
			await _navigationService.NavigateToAsync("RegisterStep2View", new Dictionary<string, object> { { "SignUpRequest", request }, { "SignUpResponse", response } });
		}
		catch (ApiException<BadResponseDto> exception)
		{
			// Code "01" (no such person or card) gives "error_101_01"; the raw key is shown when
			// no such resource exists.
			var message = "error_101_" + exception.Result.Errors?.Values.FirstOrDefault()?.FirstOrDefault();
			await Toast.Make(AppResources.ResourceManager.GetString(message) ?? message, textSize: 14).Show();
		}
		catch (Exception)
		{
			await Toast.Make(AppResources.nastana_greska, textSize: 14).Show();
		}
	}
}
