/*
 * Loads a person's per-merchant cashback summaries from the mobile API, shows them newest first
 * with the available balance, and lets the user withdraw that balance. AccountId and
 * AvailableCashBackBalance arrive as Shell query parameters. The constructor fills PersonId and
 * the bearer header from the stored login data, so FetchData and PullCashback both reuse one
 * authenticated client. Both methods share one error scheme: a 401 removes the token and goes to
 * LoginView, and other failures show a generic toast.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria;
using Jalleria.Models.Models;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels.Home.CashBack;

[QueryProperty(nameof(AccountId), nameof(AccountId))]
[QueryProperty(nameof(PersonId), nameof(PersonId))]
[QueryProperty(nameof(AvailableCashBackBalance), nameof(AvailableCashBackBalance))]
public partial class CashBackViewModel : ObservableObject
{
    public ObservableCollection<MerchantSumCashbackModel> CashbackList { get; set; } = new ObservableCollection<MerchantSumCashbackModel>();

    [ObservableProperty]
    private string _accountId;

    [ObservableProperty]
    private string _personId;

    [ObservableProperty]
    private string _total;

    [ObservableProperty]
    private double _availableCashBackBalance;

    [ObservableProperty]
    private bool _canPullCashBack;

    [ObservableProperty]
    private bool _shouldShowZeroTransactionMessage;


    private readonly IAlertService _alertService;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly INavigationService _navigationService;
    private readonly AutoMapper.IMapper _mapper;

    private HttpClient _httpClient;

    private readonly AppShellViewModel _appShellViewModel;

    public CashBackViewModel(IHttpClientFactory httpClientFactory,
                                IAlertService alertService,
                                INavigationService navigationService,
                                AutoMapper.IMapper mapper,
                                AppShellViewModel appShellViewModel)
    {
        _alertService = alertService;
        _httpClient = httpClientFactory.CreateClient("MobileApi");

        // The stored value is the serialized login response JSON, not a bare token; its Jwt
        // becomes the bearer header and its PersonId the request identity.
        var accessToken = SecureStorage.GetAsync("AccessToken").Result;
        var loginResponseDto = JsonConvert.DeserializeObject<LoginJwtResponseDto>(accessToken);
        _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + loginResponseDto.Jwt);
        _navigationService = navigationService;
        PersonId = loginResponseDto.PersonId;
        _mapper = mapper;
        _appShellViewModel = appShellViewModel;
    }

    public async Task FetchData()
    {
        try
        {
            var request = new BaseRequestDTO()
            {
                AccountId = AccountId,
                PersonId = PersonId
            };

            var client = new swaggerClient("https://api.cardissuer.example/", _httpClient);

            var response = await client.GetMerchantSumCashbackAsync(request);
            // Cleared only after the call returns, so the old entries stay visible during the
            // request, and a failed call leaves them untouched.
            CashbackList.Clear();

            // Dates are parsed strictly as two-digit day, dot, two-digit month, dot, four-digit
            // year. A date that fails to parse maps to DateTime.MinValue and sinks to the end.
            // OrderByDescending is stable, so entries with equal dates keep the API's order.
            if (response != null && response.Merchants != null)
            {
                //SORT BY DATE DESC
                response.Merchants = response.Merchants.OrderByDescending(x => DateTime.TryParseExact(x.Date, "dd.MM.yyyy", null, System.Globalization.DateTimeStyles.None, out DateTime date) ? date : DateTime.MinValue).ToList();

                foreach (var cashbackTransaction in response.Merchants)
                {
                    // AutoMapper turns each API merchant item into the display model. The
                    // collection is refilled in place, so bindings to CashbackList stay attached.
                    var cashbackModel = _mapper.Map<MerchantSumCashbackModel>(cashbackTransaction);
                    CashbackList.Add(cashbackModel);
                }
            }

            // The message follows each fetch; CanPullCashBack is only ever set to true here.
            ShouldShowZeroTransactionMessage = CashbackList.Count == 0;
            // The test is strictly greater than 300: a balance of exactly 300 leaves the flag
            // unchanged, while 300.01 enables withdrawal.
            if (AvailableCashBackBalance > 300)
            {
                CanPullCashBack = true;
            }

            // N0 formats with group separators and no decimals in the current culture, so 1234.56
            // shows as 1,235 in an English culture.
            Total = AppResources.vkupno + " " + AppResources.balance + " " + string.Format("{0:N0}", AvailableCashBackBalance) + " " + AppResources.mkd;
        }
        catch (ApiException e)
        {
            var cts = new CancellationTokenSource();

            // A 401 is treated as an expired session: the user is told, the stored token is
            // removed, and the app navigates to LoginView.
            if (e.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short, 14);
                await toast.Show(cts.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
            }
            else
            {
                cts = new CancellationTokenSource();
                var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);

                await toast.Show();
            }
        }
        catch (Exception e)
        {
            // Any other failure, such as a network or mapping error, ends in the same generic
            // toast with no further state changes.
            var cts = new CancellationTokenSource();

            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);

            await toast.Show();
        }
    }

    /// <summary>
    /// RelayCommand generates a bindable PullCashbackCommand. The request uses the same AccountId
    /// and PersonId as FetchData.
    /// </summary>
    [RelayCommand]
    public async Task PullCashback()
    {
        try
        {
            var request = new BaseRequestDTO()
            {
                AccountId = AccountId,
                PersonId = PersonId
            };

            var client = new swaggerClient("https://api.cardissuer.example/", _httpClient);
            await client.PullCashbackAsync(request);
            await _alertService.ShowAlertAsync("", AppResources.cashback_success, "OK");
            // Sets the FromCashback flag in secure storage, then replaces the main page with a new
            // AppShell built on the shared shell view model, which discards the current navigation
            // stack.
            await SecureStorage.SetAsync("FromCashback", "true");
            Application.Current.MainPage = new AppShell(_appShellViewModel);

        }
        catch (ApiException<BadResponseDto> exception)
        {
            var cts = new CancellationTokenSource();

            // Takes the first value of the first entry in the error dictionary, so code 12 gives
            // the key error_pull_cashback_12. If the error data is absent, errorCode is null and
            // the key is only the prefix.
            var errorCode = exception.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault()?.ToString();
            var dynamicKey = "error_pull_cashback_" + errorCode;
            var resourceString = AppResources.ResourceManager.GetString(dynamicKey);
            // When no localized text exists for the key, the raw key itself is shown to the user.
            var localizedString = resourceString ?? dynamicKey;

            await _alertService.ShowAlertAsync("", localizedString, "OK");
        }
        catch (ApiException e)
        {
            // Typed bad-response errors are caught in the branch above, so this one handles the
            // remaining API errors the same way FetchData does.
            var cts = new CancellationTokenSource();

            if (e.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short, 14);
                await toast.Show(cts.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
            }
            else
            {
                cts = new CancellationTokenSource();
                var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);

                await toast.Show();
            }
        }
        catch (Exception e)
        {
            var cts = new CancellationTokenSource();

            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);

            await toast.Show();
        }
    }
}
