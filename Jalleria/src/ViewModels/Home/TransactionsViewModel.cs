/*
 * Loads a card's transactions for a date range from the card API, lets the user change one
 * transaction's number of installments through a popup, and opens a transaction's details page.
 * The constructor reads the stored login, sets a bearer header on one shared HttpClient and fills
 * in the default date range; fetchData and ConfirmInstallmentAsync both build an API client on
 * that HttpClient. PersonCard arrives as a navigation query property and must be set before either
 * call, because both read its AccountID. A confirmed installment change calls fetchData again to
 * reload the list, and a 401 from either call clears the stored token and goes to login.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Extensions;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using Syncfusion.Maui.ListView;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http.Headers;
using System.Web;

namespace Jalleria.ViewModels.Home;

[QueryProperty(nameof(PersonCard), "PersonCard")]
public partial class TransactionsViewModel : ObservableObject
{
    [ObservableProperty]
    LinearGradientBrush _groupsGradient;

    /// <summary>
    /// Created once in the constructor and only cleared and refilled after that, so views bound to
    /// this instance keep seeing its changes.
    /// </summary>
    public ObservableCollection<TransactionElement> Transactions { get; set; }

    [ObservableProperty]
    private bool _isActive;

    [ObservableProperty]
    private bool _isListVisible;

    [ObservableProperty]
    private PersonCard _personCard;
    private readonly INavigationService navigationService;

    #region Filters

    // Filter
    [ObservableProperty]
    DateTime _dateFrom;

    [ObservableProperty]
    DateTime _dateTo;


    // Filter bar

    [ObservableProperty]
    string _dateFromText;

    [ObservableProperty]
    string _dateToText;

    #endregion

    private readonly IHttpClientFactory _httpClientFactory;

    /// <summary>
    /// Created once with the bearer header of the login found at construction; every request in
    /// this view model goes through it.
    /// </summary>
    private HttpClient _httpClient;
    public async Task fetchData()
    {
        try
        {
            // Sets the installment picker back to its first option, "1" installments, on each
            // load.
            SelectedInstallment = InstallmentOptions.First();
            // Compares only year, month and day with yesterday, ignoring the time. For example, if
            // today is the 10th and DateFrom holds the 9th, DateFrom and its text both move back
            // to one month before now.
            if (DateFrom.Year == DateTime.Now.AddDays(-1).Year &&
                DateFrom.DayOfYear == DateTime.Now.AddDays(-1).DayOfYear &&
                DateFrom.Month == DateTime.Now.AddDays(-1).Month)
            {
                DateFrom = DateTime.Now.AddMonths(-1);
                DateFromText = DateTime.Now.AddMonths(-1).ToCommonFormatString();
            }
            var transactionRequest = new TransactionRequestDto
            {
                DateFrom = DateFrom,
                DateTo = DateTo,
                PersonId = PersonId,
                AccountId = PersonCard.AccountID
            };
            swaggerClient swaggerClient = new swaggerClient("https://api.cardservice.example/", _httpClient);
            var response = await swaggerClient.GetTransactionsAsync(transactionRequest);
            // Clears only after the response has arrived, so a failed call leaves the earlier list
            // in place.
            Transactions.Clear();

            // Adds items in the reverse of the order the API returned them.
            foreach (var transaction in response.Transactions.Reverse())
            {
                if (transaction.MerchantName != null)
                {
                    // Turns HTML entities in merchant names back into plain characters; null names
                    // are left as they are.
                    transaction.MerchantName = WebUtility.HtmlDecode(transaction.MerchantName);
                }

                Transactions.Add(transaction);
            }
        }
        catch (ApiException apiException)
        {
            var cancellationTokenSource = new CancellationTokenSource();

            // A 401 removes the stored token and sends the user to login; other API status codes
            // show the generic error.
            if (apiException.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, textSize: 14);
                await toast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await navigationService.NavigateToAsync("LoginView");
            }
            else
            {
                var toast = Toast.Make(AppResources.nastana_greska, textSize: 14);
                await toast.Show(cancellationTokenSource.Token);
            }
        }
        catch (Exception ex)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            var toast = Toast.Make(ex.Message, textSize: 14);
            await toast.Show(cancellationTokenSource.Token);
        }
    }

    /// <summary>
    /// Taken from the stored login in the constructor; it stays null when no token was stored.
    /// </summary>
    private string PersonId
    {
        get; set;
    }

    private readonly IAlertService _alertService;
    #region Installment PopUp Logic
    [ObservableProperty]
    private DateTime _maxDate;
    [ObservableProperty]
    private DateTime _minDate;

    [ObservableProperty]
    private TransactionElement _selectedTransaction;
    [ObservableProperty]
    private string _selectedInstallment;
    [ObservableProperty]
    private bool _isInstallmentPopupOpen;
    /// <summary>
    /// Holds 35 entries, from "1 Рати" to "35 Рати"; ConfirmInstallmentAsync reads the number
    /// before the first space.
    /// </summary>
    public ObservableCollection<string> InstallmentOptions { get; } = new(Enumerable.Range(1, 35).Select(i => $"{i} Рати"));


    [RelayCommand]
    public void OpenInstallmentPopup(TransactionElement transaction)
    {
        SelectedTransaction = transaction;
        SelectedInstallment = InstallmentOptions.First(); // Default
        IsInstallmentPopupOpen = true;
    }

    [RelayCommand]
    public async Task ConfirmInstallmentAsync()
    {
        if (SelectedTransaction == null) return;

        // For example, "12 Рати" splits into "12", which parses to 12; text that doesn't parse
        // ends the command with no request and no message.
        var count = SelectedInstallment.Split(' ', StringSplitOptions.None)[0];
        if (!int.TryParse(count, out var installments)) return;
        try
        {
            swaggerClient swaggerClient = new swaggerClient("https://api.cardservice.example/", _httpClient);
            var changeInstallmentReq = new ChangeTransactionInstallmentsRequestDto()
            {
                AccountId = PersonCard.AccountID,
                TransactionId = SelectedTransaction.Eventno,
                Installments = installments,
            };
            // Sends the transaction's Eventno as its TransactionId, together with the card's
            // account.
            var response = await swaggerClient.ChangeTransactionInstallmentsAsync(changeInstallmentReq);

            // Shows the server's own return text as the result.
            await _alertService.ShowAlertAsync("", response.ReturnTextMessage, "OK");

            // The popup closes only after a successful change; in every catch below it stays open
            // so the user can try again.
            IsInstallmentPopupOpen = false;

            // Refresh the transactions list
            await fetchData();
        }
        catch (ApiException<BadResponseDto> ex)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            // Takes the first value of the first error entry and maps it to a localized message
            // key; an unknown key, or no error entry, falls back to the generic error text.
            var errorKey = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            // For example, an error key "X" looks up the resource
            // "error_cahnge_transaction_installments_X".
            string message = "error_cahnge_transaction_installments_" + errorKey;
            message = AppResources.ResourceManager.GetString(message) ?? AppResources.nastana_greska;
            await _alertService.ShowAlertAsync("", message, "OK");

        }
        catch (ApiException apiException)
        {
            var cancellationTokenSource = new CancellationTokenSource();

            // Handles a 401 the same way as fetchData: remove the token and go to LoginView.
            if (apiException.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, textSize: 14);
                await toast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await navigationService.NavigateToAsync("LoginView");
            }
            else
            {
                var cancellationTokenSource2 = new CancellationTokenSource();
                var toast = Toast.Make(AppResources.nastana_greska, textSize: 14);
                await toast.Show();
            }
        }
        catch (Exception ex)
        {
            // Unlike fetchData, which shows the exception's own message, this shows only the
            // generic error text.
            var cancellationTokenSource2 = new CancellationTokenSource();
            var toast = Toast.Make(AppResources.nastana_greska, textSize: 14);
            await toast.Show();

        }
    }

    [RelayCommand]
    public void CancelInstallment()
    {
        // Only hides the popup; SelectedTransaction and SelectedInstallment keep their values
        // until the next open.
        IsInstallmentPopupOpen = false;
    }
    #endregion Installment PopUp Logic
    /// <summary>
    /// The navigation, HTTP and alert services are injected; everything else, including the auth
    /// header, is set up here before the view can call anything.
    /// </summary>
    public TransactionsViewModel(INavigationService navigationService
        , IHttpClientFactory httpClientFactory
        , IAlertService alertService
    )
    {
        this.navigationService = navigationService;
        _alertService = alertService;
        _httpClientFactory = httpClientFactory;
        // Uses the named client registered as Constants.ApiClientName.
        _httpClient = _httpClientFactory.CreateClient(Constants.ApiClientName);
        // Blocks on reading the token because constructors cannot await; the bearer header is set
        // once, so a token saved later is not picked up by this client. The stored token is the
        // JSON login response: its Jwt is the bearer value and its PersonId goes with each request.
        string token = SecureStorage.GetAsync("AccessToken").GetAwaiter().GetResult();
        var userDetails = string.IsNullOrEmpty(token) ? null : JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
        if (userDetails != null)
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", userDetails.Jwt);
        // The default range runs from one month ago to now, and each text field is built from the
        // same moment with ToCommonFormatString.
        DateFrom = DateTime.Now.AddMonths(-1);
        DateTo = DateTime.Now;
        DateFromText = DateTime.Now.AddMonths(-1).ToCommonFormatString();
        DateToText = DateTime.Now.ToCommonFormatString();
        // MaxDate is fixed when the view model is created, so it does not move forward while the
        // instance stays alive.
        MaxDate = DateTime.Now;
        MinDate = new DateTime(2021, 01, 01);
        Transactions = new();
        PersonId = userDetails?.PersonId;
        IsListVisible = true;


    }

    [RelayCommand]
    public async Task NavigateToTransactionDetails(object obj)
    {
        // The tapped row's DataItem is used only if it is a TransactionElement; any other item
        // returns without navigating.
        TransactionElement transactionElement = (obj as ItemTappedEventArgs).DataItem as TransactionElement;
        if (transactionElement is null)
        {
            return;
        }

        // Passes only the Eventno under the key "Eventno", so the details page receives the
        // identifier rather than the element itself.
        await navigationService.NavigateToAsync(nameof(Views.Home.TransactionDetailsView), new Dictionary<string, object>
        {
            { "Eventno", transactionElement.Eventno }
        });
    }
}
