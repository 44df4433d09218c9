/*
 * Lists a card account's payments between two dates the user picks. The default range and picker
 * bounds are set when the instance is created. The constructor reads the stored login, adds its
 * JWT as a bearer header on the named HTTP client and keeps its person id. fetchData adjusts the
 * start date, sends the range with the PersonCard's account and the person id, and replaces
 * Payments with the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Extensions;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;

namespace Jalleria.ViewModels.Home;

[QueryProperty(nameof(PersonCard), nameof(PersonCard))]
public partial class PaymentsViewModel : ObservableObject {
    [ObservableProperty] private bool _isListVisible;

    [ObservableProperty] private PersonCard _personCard;
    private readonly IMiddlewareApiService _middlewareApiService;

    IHttpClientFactory _httpClientFactory;
    private HttpClient _httpClient;
    private readonly IAlertService _alertService;

    private string PersonId { get; set; }

    public ObservableCollection<TransactionPaymentElement> Payments { get; set; } =
        new ObservableCollection<TransactionPaymentElement>();

    /// <summary>
    /// Each default reads DateTime.Now once per instance: the range runs from one month ago to
    /// yesterday, and the text fields start with the same days in the common format.
    /// </summary>
    [ObservableProperty] private DateTime _dateFrom = DateTime.Now.AddMonths(-1);
    [ObservableProperty] private DateTime _dateTo = DateTime.Now.AddDays(-1);
    [ObservableProperty] private string _dateFromText = DateTime.Now.AddMonths(-1).ToCommonFormatString();
    [ObservableProperty] private string _dateToText = DateTime.Now.AddDays(-1).ToCommonFormatString();
    [ObservableProperty] private bool _isActive = true;
    /// <summary>
    /// Neither bound moves if the instance stays alive past midnight.
    /// </summary>
    [ObservableProperty] private DateTime _maxDate = DateTime.Now.AddDays(-1);
    [ObservableProperty] private DateTime _minDate = new DateTime(2021, 01, 01);
    private readonly INavigationService _navigationService;


    /// <summary>
    /// The stored entry is the serialized login response, read synchronously; its JWT goes into
    /// this client's default headers, so every later request carries it.
    /// </summary>
    public PaymentsViewModel(IHttpClientFactory httpClientFactory, IAlertService alertService, INavigationService navigationService) {
        _alertService = alertService;
      

        _httpClient = httpClientFactory.CreateClient("MobileApi");

        var loginResponseSerialized = SecureStorage.GetAsync("AccessToken").Result;
        var loginResponse=JsonConvert.DeserializeObject<LoginJwtResponseDto>(loginResponseSerialized);


        _httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {loginResponse.Jwt}");
        PersonId = loginResponse.PersonId;
        _navigationService = navigationService;

    }
    
  
    public async Task fetchData() {
        try {

            // Moves the start back only when DateFrom falls on yesterday's calendar day. Example:
            // picking yesterday as the start sends one month before now instead, with DateFromText
            // updated to match, while any earlier day is sent as picked.
            if (DateFrom.Year == DateTime.Now.AddDays(-1).Year) {

                if (DateFrom.DayOfYear == DateTime.Now.AddDays(-1).DayOfYear) {


                    if (DateFrom.Month == DateTime.Now.AddDays(-1).Month) {
                        DateFrom = DateTime.Now.AddMonths(-1);
                        DateFromText = DateTime.Now.AddMonths(-1).ToCommonFormatString();
                    }
                }
            }
            // PersonCard must be set by navigation before this runs; a null card raises an
            // exception that the general catch turns into a toast.
            var reqDto = new PaymentRequestDto() {
                DateFrom = DateFrom,
                DateTo = DateTo,
                AccountId = PersonCard.AccountID,
                PersonId = PersonId
            };

            var payments =
                await new swaggerClient("https://api.cardservice.example/", _httpClient).GetPaymentsAsync(reqDto);

           



            // Cleared only after the call returns, so a failure keeps the earlier list; on success
            // the collection is refilled one payment at a time, with one change notification each.
            Payments.Clear();
            foreach (var payment in payments.Payments) {

                Payments.Add(payment);

            }
        }
        catch (ApiException rx) {
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationTokenSource().Token);

            // A 401 means the session expired, so the stored login is removed before navigating,
            // and sign-in then starts without the old token. Any other status shows the generic
            // error.
            if (rx.StatusCode == 401) {
                var errorToast = Toast.Make(AppResources.expired_session, duration: CommunityToolkit.Maui.Core.ToastDuration.Short, textSize: 14.00);
                await errorToast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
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
