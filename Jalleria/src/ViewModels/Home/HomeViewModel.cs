/*
 * Drives the home screen: it holds the signed-in person's visible cards, the selected card, unseen
 * push notifications, a spend-gap chart model and the flags that gate card actions, and exposes
 * them to bindings as observable properties and relay commands. The constructor creates one
 * HttpClient with a bearer token read from SecureStorage, and every swaggerClient call in the
 * class reuses that client. PersonId, taken from the same token, is sent with each card and
 * notification request. Cards come from the token payload, or from a fresh client-data call when a
 * stored FromCashback flag is found or the caller asks for one; ChangeOnlineInstallments sets that
 * flag before it rebuilds the shell. Blocking and unblocking write the card identifiers to
 * SecureStorage, remove the access token and replace the main page, while BlockCardCallToApi and
 * UnblockCardCallToApi send the actual request for a given account and PAN.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Dto.PushNotifications;
using Jalleria.Models;
using Jalleria.Models.Cards;
using Jalleria.Models.PushNotifications;
using Jalleria.Resources;
using Jalleria.Service;
using Jalleria.Views.Home;
using MobileApi;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Net.Http;
using AutoMapper;

namespace Jalleria.ViewModels.Home;

public partial class HomeViewModel : ObservableObject
{
    /// <summary>
    /// Set from the stored login token in the constructor and again in setJwt. Every card, chart,
    /// limit, installment and notification request is scoped by this value.
    /// </summary>
    private string PersonId { get; set; }

	private readonly INavigationService _navigationService;
	private readonly IHttpClientFactory _httpClientFactory;
	/// <summary>
	/// Created once from the "MobileApi" named client and shared by every swaggerClient built in
	/// this class, so the Authorization header added here applies to all of their calls.
	/// </summary>
	private HttpClient _httpClient;
	private readonly IAlertService _alertService;
    private readonly IZallazoService _zallazoService;
    private readonly IPublicApiService _publicApiService;
    private readonly IMapper  _mapper;


    /// <summary>
    /// Two fixed solid-colour brushes built in the constructor and exposed to the view as a list.
    /// </summary>
    public List<Microsoft.Maui.Controls.Brush> CustomBrushes { get; set; }



    /// <summary>
    /// Chooses between the "TextDisabled" and "Text1" application styles based on the selected
    /// card's IsBlocked flag. The getter reads PersonCard, so a card must be selected before the
    /// view evaluates this property.
    /// </summary>
    public Style BalanceStyle
    {
        get
        {
            if(PersonCard.IsBlocked == true)
                return Microsoft.Maui.Controls.Application.Current.Resources["TextDisabled"] as Style;
            else
                return Microsoft.Maui.Controls.Application.Current.Resources["Text1"] as Style;
        }
    }


    /// <summary>
    /// For each [ObservableProperty] field the toolkit generates a public property with change
    /// notification, for example ShouldDisplayCarouselView and SchimmerActive. The initial values
    /// set here, true for the carousel, swipe and shimmer flags, are what the view shows first.
    /// </summary>
    [ObservableProperty] bool shouldDisplayCarouselView = true;
    [ObservableProperty] bool shouldDisplayOnlyOneCardIos = false;
    [ObservableProperty] bool _isSwipeEnabled = true;
    [ObservableProperty] long _usedLimit;
    [ObservableProperty] long _availableBalance;
    [ObservableProperty] long _limit;
    [ObservableProperty] string _requestLimit;
    [ObservableProperty] List<LimitChartElement> _chartElements;
    [ObservableProperty] PersonCard _personCard;
    /// <summary>
    /// Bindings and the code below use the generated UnseenPushNotificatons property.
    /// GetPushNotifications resets it to zero and then counts the notifications it adds.
    /// </summary>
    [ObservableProperty] public int _unseenPushNotificatons;
    [ObservableProperty] string _availableBalanceText;
    [ObservableProperty] bool _canBlockCard;
    [ObservableProperty] bool _canUnblockCard;
    [ObservableProperty] bool _isCardActionsPopupOpen;
    [ObservableProperty] bool _schimmerActive = true;
    [ObservableProperty] bool _pieChartSpendGapNotLoadingError;

    /// <summary>
    /// The visible cards in server order. Both branches of setPersonCards clear and refill this
    /// list, and NavigateToStandingOrder passes this same collection instance to the next page.
    /// </summary>
    public ObservableCollection<PersonCard> Cards { get; set; } = new ObservableCollection<PersonCard>();
    public ObservableCollection<PushNotificationDetails> PushNotifications { get; set; } = new ObservableCollection<PushNotificationDetails>();

    readonly AppShellViewModel _appShellViewModel;

    [ObservableProperty] int _spendGapModelProgress;
    /// <summary>
    /// Filled by mapping the API response in GetPieChartSpendGap. It is left unchanged when the
    /// response shows zero revenue and ceiling, or when the call fails.
    /// </summary>
    [ObservableProperty] PiechartSpendGapModel _piechartSpendGapModel;

    /// <summary>
    /// Besides the token handling described below, the constructor only stores its dependencies.
    /// The referral, localization and web-app services are used only by PreloadReferalText.
    /// </summary>
    public HomeViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory, IAlertService alertService,
        IZallazoService zallazoService, IPublicApiService publicApiService,IMapper mapper, AppShellViewModel appShellViewModel, IReferralCacheService referralCacheService, ILocalizationService localizationService, IMyJalleriaWebAppService myJalleriaWebAppService)
	{
		_alertService = alertService;
		_navigationService = navigationService;
		_httpClientFactory = httpClientFactory;
		_httpClient = httpClientFactory.CreateClient("MobileApi");
		// This blocks on SecureStorage with .Result inside the constructor. It throws if no
		// "AccessToken" is stored, because loginResponse is then null. The header is added once per created
		// client, and setJwt only adds it when none exists, so a later token is not applied to
		// this client.
		LoginJwtResponseDto loginResponse = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
		_httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + loginResponse.Jwt);
		PersonId = loginResponse.PersonId;

        CustomBrushes = new List<Microsoft.Maui.Controls.Brush>
        {
         new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromRgb(0xe5, 0x67, 0x17)),
         new Microsoft.Maui.Controls.SolidColorBrush(Microsoft.Maui.Graphics.Color.FromRgb(0xf1, 0xa4, 0x6d)),
        };

        _zallazoService = zallazoService;
        _publicApiService = publicApiService;
        _appShellViewModel = appShellViewModel;
        _mapper = mapper;
        _referralCacheService = referralCacheService;
        _localizationService = localizationService;
        _myJalleriaWebAppService = myJalleriaWebAppService;

    }

	/// <summary>
	/// Reads the stored token again and refreshes PersonId on every call. The Authorization header
	/// is added only when the shared client has none, so an existing header is never replaced.
	/// </summary>
	public async Task setJwt()
	{
        string jwt = await SecureStorage.GetAsync("AccessToken");
        LoginJwtResponseDto loginResponse = JsonConvert.DeserializeObject<LoginJwtResponseDto>(jwt);
        if (!_httpClient.DefaultRequestHeaders.TryGetValues("Authorization", out _))
        {
            _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + loginResponse.Jwt);
        }
        PersonId = loginResponse.PersonId;
    }

    readonly IReferralCacheService _referralCacheService;
    readonly ILocalizationService _localizationService;
    readonly IMyJalleriaWebAppService _myJalleriaWebAppService;

    /// <summary>
    /// Loads the invite-friend text into the shared referral cache once. The call returns early
    /// when the cache already reports IsLoaded, and it skips the request when no language or
    /// LocalizationLabel is available. Every exception is swallowed, so a failed load leaves the
    /// cache unchanged and a later call can try again.
    /// </summary>
    public async Task PreloadReferalText()
    {
        try
        {
            if (_referralCacheService.IsLoaded)
                return;

            var language = _localizationService.GetLanguage();
            if (language != null && !string.IsNullOrEmpty(language.LocalizationLabel))
            {
                _referralCacheService.CachedReferalText = await _myJalleriaWebAppService.GetInviteFriendText(language.LocalizationLabel);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Rebuilds Cards from one of two sources. When a FromCashback flag is stored or
    /// shouldCallClientData is true, it fetches fresh client data, fills Cards, selects the first
    /// card and sets the block and unblock flags. If that fetch returns null or has no cards, it
    /// falls back to the card list inside the stored login token, which refills Cards but leaves
    /// PersonCard and the action flags unchanged.
    /// </summary>
    public async Task setPersonCards(bool shouldCallClientData = false)
    {
        string jwt = await SecureStorage.GetAsync("AccessToken");

        var fromCashback = await SecureStorage.GetAsync("FromCashback");

        if (fromCashback != null || shouldCallClientData)
        {
            // The flag is removed before the fetch, so it triggers only one reload even when the
            // fetch then fails and the method falls back to the token data.
            SecureStorage.Remove("FromCashback");
            ClientDataResponseDto dto = await GetClientDataAsync();
            if (dto != null && dto.PersonCards != null)
            {
                try
                {
                    Cards.Clear();
                }
                catch(Exception e)
                {
                    while (Cards.Any())
                        Cards.RemoveAt(0);
                }

                // Every card is given the upper-cased person name as CardHolderName, but only
                // cards with IsVisible set are added. For example, three cards of which one is
                // hidden leave two entries in Cards.
                foreach (PersonCard item in dto.PersonCards)
                {
                    item.CardHolderName = dto.PersonName.ToUpper();
                    if (item.IsVisible)
                    {
                        Cards.Add(item);
                    }
                }
                // Without a visible card there is nothing to select.
                PersonCard = Cards.FirstOrDefault();
                if (PersonCard == null)
                    return;
                // The flags follow the "y"/"n" strings of the selected card. ActivationRequired
                // "y" with Deblokade "n" allows blocking. ActivationRequired "n" with Deblokade
                // "y" allows unblocking. FirstActivation "y" with both others "n" allows neither.
                // Any other combination keeps the flags from the previous call.
                if(PersonCard.ActivationRequired == "y" && PersonCard.Deblokade == "n")
                {
                    CanBlockCard = true;
                    CanUnblockCard = false;
                }
                else if(PersonCard.ActivationRequired == "n" && PersonCard.Deblokade == "y")
                {
                    CanUnblockCard = true;
                    CanBlockCard = false;
                }
                else if(PersonCard.FirstActivation == "y" &&  PersonCard.ActivationRequired == "n" && PersonCard.Deblokade == "n")
                {
                    CanUnblockCard = false;
                    CanBlockCard = false;
                }

                // Returning here keeps the token-based refill below from overwriting the fresh
                // server list.
                return;
            }
        }


        // Fallback path: the card list embedded in the login token, which can be older than the
        // server's data.
        LoginJwtResponseDto loginResponse = JsonConvert.DeserializeObject<LoginJwtResponseDto>(jwt);

       
        // If Clear throws, a new collection is assigned instead. The earlier branch handles the
        // same failure by removing items one at a time, which keeps the existing collection
        // instance.
        try
        {
            Cards.Clear();
        }
        catch (Exception e)
        {
            Cards = new ObservableCollection<PersonCard>();
        }

        foreach (PersonCard item in loginResponse.PersonCards)
        {
            item.CardHolderName = loginResponse.PersonName.ToUpper();
            if (item.IsVisible)
            {
                Cards.Add(item);
            }
        }
    }

    /// <summary>
    /// Requests the spend-gap figures for PersonId and sets PieChartSpendGapNotLoadingError to true
    /// only after a non-zero response has been mapped. A zero response or any exception sets the
    /// flag to false, and a null response leaves everything unchanged.
    /// </summary>
    public async Task GetPieChartSpendGap()
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);

            PiechartSpendGapRequestDto request = new PiechartSpendGapRequestDto
            {
                PersonId = PersonId
            };

            PiechartSpendGapResponseDto pieChartModel = await myclient.GetPiechartSpendGapAsync(request);

            if (pieChartModel != null)
            {
                if (pieChartModel.Revenue == 0 && pieChartModel.UperSealing == 0)
                    PieChartSpendGapNotLoadingError = false;
                else
                {
                    // Progress is revenue as a percentage of UperSealing, truncated by the int
                    // cast. For example, Revenue 120 with UperSealing 120 gives 100, and Revenue
                    // 240 with the same ceiling gives 200, since nothing caps the result.
                    SpendGapModelProgress = (int)((pieChartModel.Revenue / pieChartModel.UperSealing) * 100);

                    PiechartSpendGapModel = _mapper.Map<PiechartSpendGapModel>(pieChartModel);

                    PieChartSpendGapNotLoadingError = true;
                }
            }

        }
        catch (Exception ex)
        {
            PieChartSpendGapNotLoadingError = false;
        }
    }

    /// <summary>
    /// Replaces PushNotifications with the unseen items whose DateSent is already in the past,
    /// measured in local time. A null response or null list keeps the previous items and count.
    /// </summary>
    public async Task GetPushNotifications()
    {
        PushNotificationsPersonResponse response = await _zallazoService.GetPushNotificationsAsync(PersonId);

        if (response != null && response.Notifications != null)
        {
            UnseenPushNotificatons = 0;
            PushNotifications.Clear();
            foreach (PushNotificationDetails item in response.Notifications)
            {
                // Items dated in the future are skipped, so a scheduled notification is neither
                // listed nor counted until its send time passes.
                if (item.IsSeen == false && item.DateSent < DateTime.Now)
                {
                    PushNotifications.Add(item);
                    UnseenPushNotificatons++;
                }
            }
        }

    }

    public async Task NavigateToLogin()
    {
		await _navigationService.NavigateToAsync("LoginView", null);
    }


    /// <summary>
    /// Each [RelayCommand] method gets a generated command named after it with a Command suffix,
    /// for example NavigateToBillsCommand. The bill, transaction, next-bill and payment pages
    /// receive the selected card under the "PersonCard" key.
    /// </summary>
    [RelayCommand]
	async Task NavigateToBills()
	{
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonCard", PersonCard }
        };
        await _navigationService.NavigateToAsync("BillView", whereMap);
    }

    [RelayCommand]
    async Task NavigateToTransactions()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonCard", PersonCard }
        };
        await _navigationService.NavigateToAsync("TransactionsView", whereMap);
    }

    [RelayCommand]
    async Task NavigateToNextBill()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonCard", PersonCard }
        };
        await _navigationService.NavigateToAsync("NextBillView", whereMap);
    }

    [RelayCommand]
    async Task NavigateToPayments()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonCard", PersonCard }
        };
        await _navigationService.NavigateToAsync("PaymentsView", whereMap);
    }

    /// <summary>
    /// Unlike the other pages, standing orders receive the whole Cards collection, so the target
    /// page can work with any visible card.
    /// </summary>
    [RelayCommand]
    async Task NavigateToStandingOrder()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "Cards", Cards }
        };
        await _navigationService.NavigateToAsync("StandingOrderView", whereMap);
    }

    /// <summary>
    /// Passes the selected card's account ID and cashback balance together with PersonId. A card
    /// must be selected, because PersonCard is dereferenced while the dictionary is built.
    /// </summary>
    [RelayCommand]
    async Task NavigateToCashback()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "AccountId", PersonCard.AccountID },
            { "PersonId", PersonId },
            {"AvailableCashBackBalance",PersonCard.AvailableCashBackBalance }
        };
        await _navigationService.NavigateToAsync("CashbackView", whereMap);
    }


    [RelayCommand]
    async Task NavigateToNotifications()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonId", PersonId }
        };
        await _navigationService.NavigateToAsync("PushNotificationsView", whereMap);
    }

    [RelayCommand]
    void ChangeCard(PersonCard card)
    {
        PersonCard = card;
    }

    [RelayCommand]
    async Task NavigateToNews()
    {
        await _navigationService.NavigateToAsync("NewsView");
    }

    [RelayCommand]
    async Task NavigateToCalculators()
    {
        await _navigationService.NavigateToAsync("CalculatorsView");
    }

    [RelayCommand]
    async Task NavigateToChatbot()
    {
        await _navigationService.NavigateToAsync("Chatbot");
    }

    [RelayCommand]
    async Task NavigateToCardLimits()
    {
        // The PAN of the selected card is passed under the "Last4" key, the same key the
        // activation page receives.
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "AccountId", PersonCard.AccountID },
            { "PersonId", PersonId },
            { "Last4", PersonCard.Pan }
        };
        await _navigationService.NavigateToAsync("CardLimitView", whereMap);
    }

    [RelayCommand]
    async Task NavigateToCardActivation()
    {
        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "PersonId", PersonId },
            { "Last4", PersonCard.Pan }
        };
        await _navigationService.NavigateToAsync("CardActivationView", whereMap);
    }


    /// <summary>
    /// Looks up the notification whose CampaignId, as a string, equals campaignId, and takes the
    /// first match. When nothing matches, the details page still opens with a null notification.
    /// </summary>
    public async Task NavigateToPushNotificationDetails(string campaignId)
    {
        PushNotificationDetails notification = null;
        foreach (var item in PushNotifications)
        {

            if (item.CampaignId.ToString() == campaignId)
            {
                notification = item;
                break;
            }
        }
        // Removes target="_blank" from the HTML content of the item held in PushNotifications
        // itself. The replacement finds nothing on later opens, so repeated taps give the same
        // content.
        if(notification != null)
            notification.Content = notification.Content.Replace("target=\"_blank\"", "");

        Dictionary<string, object> whereMap = new Dictionary<string, object>
        {
            { "Notification", notification }
        };
        await _navigationService.NavigateToAsync("PushNotificationDetailsView", whereMap);
    }

    /// <summary>
    /// Fetches fresh client data, including the card list, for PersonId. Any exception becomes a
    /// null result, which setPersonCards treats as a reason to use the token data instead.
    /// </summary>
    private async Task<ClientDataResponseDto> GetClientDataAsync()
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);

            ClientDataRequestDto dto = new ClientDataRequestDto()
            {
                PersonId = PersonId
            };

            return await myclient.GetDataAsync(dto);

        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Sends RequestLimit as the new limit for the selected card's account. Server validation
    /// errors are mapped to localized messages, and any other failure is shown as a toast.
    /// </summary>
    [RelayCommand]
    async Task SendLimitRequest()
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);

            LimitRequestDto request = new LimitRequestDto
            {
                LimitAmount = Int64.Parse(RequestLimit),
                AccountId = PersonCard.AccountID,
                PersonId = PersonId
            };

            await myclient.SendLimitRequestAsync(request);

            await _alertService.ShowAlertAsync("", AppResources.baranjeto_e_uspesno_isprateno, "OK");
        }
        catch (ApiException<BadResponseDto> ex)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // The first message of the first error entry is used as a code. For example, code "X"
            // looks up the resource "error_103_X", and if no such resource exists the key string
            // itself is shown.
            string code = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            string errorMessage = "error_103_" + code;

            errorMessage = AppResources.ResourceManager.GetString(errorMessage) ?? errorMessage;

            await _alertService.ShowAlertAsync("", errorMessage, "Ok");

        }
        catch (Exception ex)
        {
            if (string.IsNullOrEmpty(RequestLimit))
            {
                var toast = Toast.Make(AppResources.vnesete_limit, ToastDuration.Short);
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                await toast.Show(cancellationTokenSource.Token);
            }
            else
            {
                var toast = Toast.Make(ex.Message, ToastDuration.Short);
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                await toast.Show(cancellationTokenSource.Token);
            }
            
        }
    }

    /// <summary>
    /// After confirmation, stores the BlockCard flag, the selected account, PAN and PersonId under
    /// fixed SecureStorage keys. It then removes the access token and replaces the main page with a
    /// new AppShell.
    /// </summary>
    [RelayCommand]
    public async Task BlockCard()
    {
        bool confirm = await _alertService.ShowConfirmationAsync(string.Empty, AppResources.block_confirm_message,AppResources.da,AppResources.ne);

        if (!confirm)
            return;

        // The popup closes only after the user confirms. UnblockCard closes it before asking.
        IsCardActionsPopupOpen = false;

        await SecureStorage.SetAsync("BlockCard", "true");
        await SecureStorage.SetAsync("AccountId", PersonCard.AccountID);
        await SecureStorage.SetAsync("Pan", PersonCard.Pan);
        await SecureStorage.SetAsync("PersonId", PersonId);

        // The token is removed before the shell is rebuilt, so the new shell starts with no stored
        // access token.
        SecureStorage.Remove("AccessToken");

        Application.Current.MainPage = new AppShell(_appShellViewModel);
    }

    /// <summary>
    /// Toggles online installments for the selected card after a confirmation whose text depends on
    /// the current state. On success it stores FromCashback and rebuilds the shell, so the next
    /// setPersonCards call fetches the updated card data.
    /// </summary>
    [RelayCommand]
    public async Task ChangeOnlineInstallments()
    {
        bool changed = false;
        // The value 1 means installments are on, so the request turns them off. Any other value
        // turns them on.
        if (PersonCard.OnlineInstallments == 1)
        {
            bool confirm = await _alertService.ShowConfirmationAsync(string.Empty, AppResources.has_online_installments_description, AppResources.da, AppResources.ne);

            if (!confirm)
                return;
            changed = await ChangeOnlineInstallmentsApiCall(false);
        }
        else
        {
            bool confirm = await _alertService.ShowConfirmationAsync(string.Empty, AppResources.has_not_online_installments_description, AppResources.da, AppResources.ne);

            if (!confirm)
                return;
            changed = await ChangeOnlineInstallmentsApiCall(true);
        }
        IsCardActionsPopupOpen = false;

        if (changed)
        {
            await SecureStorage.SetAsync("FromCashback", "true");
            Application.Current.MainPage = new AppShell(_appShellViewModel);
        }
    }

    /// <summary>
    /// Returns true only when the update call succeeds and the success alert has been shown. Every
    /// error path shows a message and returns false. On a 401 it also removes the access token and
    /// navigates to LoginView.
    /// </summary>
    async Task<bool> ChangeOnlineInstallmentsApiCall(bool installments)
    {
        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);
            OnlineInstallmentsRequestDto onlineInstallmentsRequestDto = new OnlineInstallmentsRequestDto
            {
                PersonId = PersonId,
                AccountId = PersonCard.AccountID,
                Last4Card = PersonCard.Pan,
                Installments = installments
            };

            await myclient.UpdateOnlineInstallmentsAsync(onlineInstallmentsRequestDto);

            await _alertService.ShowAlertAsync("", AppResources.update_online_installment_success, "OK");

            return true;

        }
        catch (ApiException<BadResponseDto> ex)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            string code = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            string errorMessage = "error_online_installments_" + code;

            // Unlike SendLimitRequest, an unknown code falls back to the generic nastana_greska
            // message instead of the raw key.
            errorMessage = AppResources.ResourceManager.GetString(errorMessage) ?? AppResources.nastana_greska;

            await _alertService.ShowAlertAsync("", errorMessage, "Ok");

        }
        catch (ApiException ex)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            if (ex.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short);
                await toast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
                return false;
            }

            cancellationTokenSource = new CancellationTokenSource();
            var errorToast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await errorToast.Show();
        }
        catch (Exception ex)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await toast.Show();
        }

        return false;
    }

    /// <summary>
    /// Mirrors BlockCard but stores the UnblockCard flag instead.
    /// </summary>
    [RelayCommand]
    public async Task UnblockCard()
    {
        // The popup closes before confirmation, so cancelling still leaves it closed.
        IsCardActionsPopupOpen = false;

        bool confirm = await _alertService.ShowConfirmationAsync(string.Empty, AppResources.unblock_confirm_message, AppResources.da, AppResources.ne);

        if (!confirm)
            return;

        await SecureStorage.SetAsync("UnblockCard", "true");
        await SecureStorage.SetAsync("AccountId", PersonCard.AccountID);
        await SecureStorage.SetAsync("Pan", PersonCard.Pan);
        await SecureStorage.SetAsync("PersonId", PersonId);

        SecureStorage.Remove("AccessToken");

        Application.Current.MainPage = new AppShell(_appShellViewModel);
    }

    /// <summary>
    /// Sends a block request with Blockade set to true for the given account and PAN, scoped by the
    /// current PersonId. Failures are reported to the user and never rethrown. Server error codes
    /// resolve to "blockage_error_" resources, a 401 clears the token and opens LoginView, and
    /// anything else shows the generic toast.
    /// </summary>
    public async Task BlockCardCallToApi(string accountId, string pan)
    {
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);

            BlockadeCardRequestDto request = new BlockadeCardRequestDto()
            {
                Blockade = true,
                PersonId = PersonId,
                AccountId = accountId,
                Last4Card = pan
            };
            await myclient.BlockCardAsync(request);
        }
        catch (ApiException<BadResponseDto> ex)
        {
           

            string code = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            string errorMessage = "blockage_error_" + code;

            errorMessage = AppResources.ResourceManager.GetString(errorMessage) ?? AppResources.nastana_greska;

            await _alertService.ShowAlertAsync("", errorMessage, "Ok");
        }
        catch (ApiException ex)
        {
            cancellationTokenSource = new CancellationTokenSource();

            if (ex.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short);
                await toast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
                return;
            }

            cancellationTokenSource = new CancellationTokenSource();
            var errorToast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await errorToast.Show();
        }
        catch (Exception ex)
        {
            cancellationTokenSource = new CancellationTokenSource();
            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await toast.Show();
        }
    }

    /// <summary>
    /// Same request as BlockCardCallToApi with Blockade false. Server error codes are looked up
    /// under the "delockage_error_" prefix.
    /// </summary>
    public async Task UnblockCardCallToApi(string accountId, string pan)
    {
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        try
        {
            swaggerClient myclient = new swaggerClient("https://api.cardportal.example/", _httpClient);

            BlockadeCardRequestDto request = new BlockadeCardRequestDto()
            {
                Blockade = false,
                PersonId = PersonId,
                AccountId = accountId,
                Last4Card = pan
            };
            await myclient.BlockCardAsync(request);
        }
        catch (ApiException<BadResponseDto> ex)
        {


            string code = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
            string errorMessage = "delockage_error_" + code;

            errorMessage = AppResources.ResourceManager.GetString(errorMessage) ?? AppResources.nastana_greska;

            await _alertService.ShowAlertAsync("", errorMessage, "Ok");
        }
        catch (ApiException ex)
        {
            cancellationTokenSource = new CancellationTokenSource();

            if (ex.StatusCode == 401)
            {
                var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short);
                await toast.Show(cancellationTokenSource.Token);
                SecureStorage.Remove("AccessToken");
                await _navigationService.NavigateToAsync("LoginView");
                return;
            }

            cancellationTokenSource = new CancellationTokenSource();
            var errorToast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await errorToast.Show();
        }
        catch (Exception ex)
        {
            cancellationTokenSource = new CancellationTokenSource();
            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await toast.Show();
        }

    }

    /// <summary>
    /// Opens the Play Store listing by default and switches to the App Store listing only on iOS,
    /// so platforms other than iOS get the Play Store URL. A launch failure shows the generic error
    /// toast.
    /// </summary>
    [RelayCommand]
    public async Task OpenStoreLatestAppVersion()
    {
        try
        {
            Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.example.cardapp&hl=en_US");
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                uri = new Uri("https://apps.apple.com/us/app/card-app/id0000000000#?platform=iphone");

            await Launcher.OpenAsync(uri);
        }
        catch (Exception ex)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short);
            await toast.Show();
        }
    }

    /// <summary>
    /// Returns true only when the latest version reported for this platform is newer than the
    /// installed one. Platforms other than iOS and Android, a null answer, and any exception all
    /// give false.
    /// </summary>
    public async Task<bool> CheckIfNeedToInstallLatestVersion()
    {
        try
        {
            // Get current version info
            var currentVersion = VersionTracking.CurrentVersion;
            string latestVersion = "";

            // Get the latest version based on the platform
            AppVersion appVersion = null;
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                appVersion = await _publicApiService.GetLatestVersioniOS();
            }
            else if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                appVersion = await _publicApiService.GetLatestVersionAndroid();
            }

            if (appVersion == null)
            {
                return false;
            }

            latestVersion = appVersion.Version;

            // Check if an update is needed
            if (IsNewerVersion(currentVersion, latestVersion))
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Either empty string gives false. When both strings parse as System.Version, that comparison
    /// decides. Otherwise the component-wise fallback below is used.
    /// </summary>
    private bool IsNewerVersion(string currentVersionString, string latestVersionString)
    {
        try
        {
            if (string.IsNullOrEmpty(currentVersionString) || string.IsNullOrEmpty(latestVersionString))
            {
                return false;
            }

            // Try to parse as System.Version objects
            if (Version.TryParse(currentVersionString, out var currentVer) &&
                Version.TryParse(latestVersionString, out var latestVer))
            {
                // System.Version ranks a missing component below zero, so latest "2.0.0" counts as
                // newer than current "2.0".
                return latestVer > currentVer;
            }

            // If parsing as Version fails, try manual comparison
            return CompareVersionsManually(currentVersionString, latestVersionString);
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Used when Version.TryParse rejects a string, for example a single component such as "5" or a
    /// non-numeric part. Each non-numeric part counts as 0.
    /// </summary>
    private bool CompareVersionsManually(string currentVersionString, string latestVersionString)
    {
        try
        {
            // Split versions into components
            var currentComponents = currentVersionString.Split('.')
                .Select(part => int.TryParse(part, out int num) ? num : 0)
                .ToList();

            var latestComponents = latestVersionString.Split('.')
                .Select(part => int.TryParse(part, out int num) ? num : 0)
                .ToList();

            // Ensure equal length by padding with zeros
            var maxLength = Math.Max(currentComponents.Count, latestComponents.Count);

            // Padding makes "5" compare as [5,0] against "5.1" as [5,1], which gives true. "1.2"
            // against "1.2.0" compares as equal and gives false.
            while (currentComponents.Count < maxLength)
                currentComponents.Add(0);

            while (latestComponents.Count < maxLength)
                latestComponents.Add(0);

            // Compare components
            for (int i = 0; i < maxLength; i++)
            {
                // The first differing component decides the result, so 1.10 is newer than 1.9
                // because 10 is greater than 9 as an integer.
                if (latestComponents[i] > currentComponents[i])
                    return true;

                if (latestComponents[i] < currentComponents[i])
                    return false;
            }

            // If we get here, all components are equal
            return false;
        }
        catch
        {
            return false;
        }
    }
}
