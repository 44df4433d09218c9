/*
 * Loads the upcoming bill's line items for one card account and keeps a displayed total in step
 * with them. The constructor reads the stored login, puts its JWT on the named HTTP client as a
 * bearer header and keeps its person id. fetchData pairs that id with the account of the
 * PersonCard passed in by navigation, calls the API, then sorts, decodes and sums the items into
 * Total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Extensions;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Collections.ObjectModel;
using OneSignalSDK.DotNet.Core;

namespace Jalleria.ViewModels.Home;

[QueryProperty(nameof(PersonCard), nameof(PersonCard))]
public partial class NextBillViewModel: ObservableObject {


    IHttpClientFactory _httpClientFactory;
    private HttpClient _httpClient;
    private readonly IAlertService _alertService;

    /// <summary>
    /// Filled from the navigation query parameter of the same name. fetchData reads its AccountID,
    /// so it must be set first; a null card ends in the general catch with the exception message
    /// shown.
    /// </summary>
    [ObservableProperty] private PersonCard _personCard;

    [ObservableProperty] private string _listHeader;
    private readonly INavigationService navigationService;
    private string _total;

    /// <summary>
    /// Raises PropertyChanged only when the text differs, so assigning an equal total does not
    /// refresh bindings.
    /// </summary>
    public string Total {
        get { return _total; }
        set {
            if (_total != value) {
                _total = value;
                OnPropertyChanged();
            }
        }
    }

    private string PersonId { get; set; }
    [ObservableProperty] private bool _isActive = true;

    public ObservableCollection<NextBillItem> NextBillItems { get; set; } =
        new ObservableCollection<NextBillItem>();

    public NextBillViewModel(IHttpClientFactory httpClientFactory, IAlertService alertService, INavigationService navigationService) {
        _alertService = alertService;

       


        _httpClient = httpClientFactory.CreateClient("MobileApi");

        // The stored entry is a serialized login response, not a bare token, and .Result makes the
        // constructor wait for secure storage.
        var loginResponseSerialized = SecureStorage.GetAsync("AccessToken").Result;
        var loginResponse=JsonConvert.DeserializeObject<LoginJwtResponseDto>(loginResponseSerialized);


        // Added to this client's defaults, so every later request from it carries the token read
        // here.
        _httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {loginResponse.Jwt}");

            this.navigationService = navigationService;
            PersonId = loginResponse.PersonId;


    }

    public async Task fetchData() {
        try {

            var reqDto = new NextBillCostsRequestDto() {
                AccountId = PersonCard.AccountID,
                PersonId = PersonId
            };

            var nextBillCosts =
                await new swaggerClient("https://api.cardservice.example/", _httpClient).GetNextBillCostsAsync(reqDto);



            // Runs only after the API call succeeds, so a failed call leaves the previous items
            // and Total in place.
            NextBillItems.Clear();
            double total = 0;
            string dateFormat = "dd.MM.yyyy";
            // Sort the NextBillItems by date in descending order
            nextBillCosts.NextBillItems = nextBillCosts.NextBillItems.OrderByDescending(t =>
            {
                // Text that does not match dd.MM.yyyy, such as "n/a", leaves parsedDate at
                // DateTime.MinValue, so those items sort after every valid date.
                DateTime.TryParseExact(t.NextBillItemDate, dateFormat, null, System.Globalization.DateTimeStyles.None, out DateTime parsedDate);
                return parsedDate;
            }).ToList();

            foreach (var item in nextBillCosts.NextBillItems) {
                if (item.NextBillItemDescription != null) {
                    // Descriptions arrive HTML-encoded. Decoding here means "&amp;" shows as "&".
                    // A null description is left as is.
                    item.NextBillItemDescription = WebUtility.HtmlDecode(item.NextBillItemDescription);
                }
                NextBillItems.Add(item);
                // The comparison is exact, so only "EUR" is multiplied by Constants.EURO;
                // lowercase, null or any other code is added unchanged. Example: 10 EUR plus 500
                // in another currency gives 10 × Constants.EURO + 500.
                if (item.NextBillItemCurrency == "EUR") {
                    total = total + (item.NextBillItemAmount * Constants.EURO);
                }
                else {
                    total = total + item.NextBillItemAmount;
                }
            }

            // N0 rounds to whole units with group separators in the current culture, so 12345.6
            // shows as 12,346 under en-US, between the vkupno and mkd resource strings.
            this.Total = AppResources.vkupno + " " + string.Format("{0:N0}", total) + @" " + AppResources.mkd;
        }
        catch (ApiException rx) {
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource().Token);

            // Only a 401 clears the stored token and returns to sign-in. Other API status codes
            // show the generic error.
            if (rx.StatusCode == 401) {
                var errorToast = Toast.Make(AppResources.expired_session, duration: CommunityToolkit.Maui.Core.ToastDuration.Short, textSize: 14.00);
                await errorToast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await navigationService.NavigateToAsync("LoginView");
            }
            else {
                var errorToast = Toast.Make(AppResources.nastana_greska, duration: CommunityToolkit.Maui.Core.ToastDuration.Short, textSize: 14.00);
                await errorToast.Show(cancellationTokenSource.Token);
            }
        }
        catch (Exception ax) {
            // Exceptions other than ApiException show their own message text rather than a
            // localized string.
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource().Token);
            var errorToast = Toast.Make(ax.Message, duration: CommunityToolkit.Maui.Core.ToastDuration.Short, textSize: 14.00);
            await errorToast.Show(cancellationTokenSource.Token);
        }

    }

}
