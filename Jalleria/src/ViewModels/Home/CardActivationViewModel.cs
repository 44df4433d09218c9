/*
 * Asks the server to send an activation code for the card named by PersonId and Last4, then
 * activates that card with the code the user types. The constructor reads the stored session once
 * and puts its token on the HTTP client, so both calls carry it. SendOtpCodeForCardActivation is
 * public and is started from outside, while ConfirmOtp is bound as a command. Both send their
 * failures to ShowError with their own resource prefix. Only a successful activation stores the
 * flag, shows the success alert and goes back.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;

namespace Jalleria.ViewModels.Home;

/// <summary>
/// Activates a card that has never been used: a code is sent by SMS and the card is activated
/// with it. The stored "CardActivated" flag makes home reload the cards.
/// </summary>
[QueryProperty(nameof(PersonId), nameof(PersonId))]
[QueryProperty(nameof(Last4), nameof(Last4))]
public partial class CardActivationViewModel : ObservableObject
{
    [ObservableProperty] string _personId;
    [ObservableProperty] string _last4;
    [ObservableProperty] string _otpCardActivation;

    private readonly INavigationService _navigationService;
    private readonly IAlertService _alertService;
    private HttpClient _httpClient;

    public CardActivationViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory, IAlertService alertService)
    {
        _navigationService = navigationService;
        _alertService = alertService;
        _httpClient = httpClientFactory.CreateClient("MobileApi");
        // "AccessToken" holds the login answer as JSON, so a session must be stored before this
        // view model is built; the read blocks the constructor until storage answers.
        LoginJwtResponseDto loginResponse = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
        // Set on the client's default headers, so every request made through _httpClient is sent
        // with this bearer token.
        _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + loginResponse.Jwt);
    }

    public async Task SendOtpCodeForCardActivation()
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);
            // PersonId and Last4 come from the navigation query, so they must be applied before
            // this runs.
            await myclient.GenerateActivationCodeAsync(new GenerateActivationCodeRequestDto { PersonId = PersonId, Last4Card = Last4 });
        }
        catch (Exception ex)
        {
            await ShowError("error_generate_aktivation_code_", ex);
        }
    }

    [RelayCommand]
    async Task ConfirmOtp()
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);
            // A code that was never typed is sent as an empty string.
            await myclient.ActivateCardAsync(new ActivateCardRequestDto { PersonId = PersonId, Otp = OtpCardActivation ?? string.Empty, Last4Card = Last4 });

            // This line runs only after ActivateCardAsync returns without throwing, so a refused
            // code never sets the flag.
            await SecureStorage.SetAsync("CardActivated", "true");
            await _alertService.ShowAlertAsync("", AppResources.activation_card_success, "OK");
            await _navigationService.GoBackAsync();
        }
        catch (Exception ex)
        {
            await ShowError("error_activate_card_", ex);
        }
    }

    /// <summary>
    /// A 400 answer's code is shown through the resource errorKeyPrefix + code; a 401 ends the
    /// session and goes to login; anything else shows the generic error.
    /// </summary>
    async Task ShowError(string errorKeyPrefix, Exception exception)
    {
        if (exception is ApiException<BadResponseDto> badResponse)
        {
            // Takes the first message of the first error entry. With errors {"Otp": ["05"]} and
            // the prefix "error_activate_card_", the key is "error_activate_card_05". With no
            // errors the key is just the prefix.
            string errorMessage = errorKeyPrefix + badResponse.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            // A code that has no resource of its own falls back to nastana_greska.
            errorMessage = AppResources.ResourceManager.GetString(errorMessage) ?? AppResources.nastana_greska;
            await _alertService.ShowAlertAsync("", errorMessage, "OK");
        }
        else if (exception is ApiException apiException && apiException.StatusCode == 401)
        {
            await Toast.Make(AppResources.expired_session, ToastDuration.Short, 14).Show();
            // The token is dropped before going to login, so the expired session is not read
            // again.
            SecureStorage.Remove("AccessToken");
            await _navigationService.NavigateToAsync("LoginView");
        }
        else
        {
            await Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14).Show();
        }
    }
}
