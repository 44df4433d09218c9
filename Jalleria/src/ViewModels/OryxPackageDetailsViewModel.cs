/*
 * Shows one package's details and lets the signed-in user buy it with one of their visible cards.
 * Navigation supplies the package and the user's already bought packages as query properties, and
 * the JSON access token kept in secure storage supplies the bearer header, person id, name and
 * cards. checkBuyedPackage hides the buy section and builds the validity text when this package
 * type is already owned, while setPersonCards fills Cards from the token. BuyPackage asks
 * CheckIfTheUserHadThisPackageInThePastButHadCanceled for the request status, posts the purchase
 * and then navigates to the packages route. Failures are reported as short toasts.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models.Oryx;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Net.Http;

namespace Jalleria.ViewModels
{
    
    [QueryProperty(nameof(OryxPackage), nameof(OryxPackage))]
    [QueryProperty(nameof(BuyedPackages), nameof(BuyedPackages))]
    public partial class OryxPackageDetailsViewModel : ObservableObject
    {

        [ObservableProperty]
        bool shouldDisplayCarouselView = true;
        [ObservableProperty]
        bool shouldDisplayOnlyOneCardIos;
        [ObservableProperty]
        OryxPackage _oryxPackage;
        /// <summary>
        /// BuyPackage reads AccountID from this card, so a card must be set before the command
        /// runs.
        /// </summary>
        [ObservableProperty]
        PersonCard _personCard;
        IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Created once per view model and given the Authorization header in the constructor, then
        /// shared by every client that BuyPackage creates.
        /// </summary>
        HttpClient _httpClient;
        [ObservableProperty]
        bool _isVisible = true;
        [ObservableProperty]
        bool _isVisibleRenew;
        [ObservableProperty]
        string _infoRenew = "";
        [ObservableProperty]
        long _priceWithDiscount;
        [ObservableProperty]
        long _priceWithDiscountMonth;
        [ObservableProperty]
        long _priceYearMonth;
        [ObservableProperty]
        bool _showDiscount;
        [ObservableProperty]
        string _oryxPriceText = "";
        [ObservableProperty]
        string _oryxPriceDiscountText = "";
        /// <summary>
        /// Filled from the navigation query and walked by checkBuyedPackage, which needs it and
        /// OryxPackage set before it is called.
        /// </summary>
        [ObservableProperty]
        List<OryxMyPackage> _buyedPackages;
        [ObservableProperty]
        bool _isSwipeEnabled = true;
        public ObservableCollection<PersonCard> Cards { get; set; } = new ObservableCollection<PersonCard>();
        private bool _isEnabled;
        /// <summary>
        /// Has a hand-written setter so that each real change also refreshes the buy command's
        /// can-execute state.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                    BuyPackageCommand.NotifyCanExecuteChanged(); // Obavesti komandu o promeni stanja.

                }
            }
        }

        private readonly IAlertService alertService;
        private readonly INavigationService _navigationService;
        private readonly IPublicApiService _publicApiService;


        /// <summary>
        /// The token is read synchronously, and a missing or unparsable token throws inside the
        /// try. That shows a toast and leaves the client without an Authorization header.
        /// alertService is assigned after the try, so it is set in either case.
        /// </summary>
        public OryxPackageDetailsViewModel(IHttpClientFactory httpClientFactory, IAlertService alertService, INavigationService navigationService, IPublicApiService publicApiService)
        {
            _httpClientFactory = httpClientFactory;
            _navigationService = navigationService;
            _publicApiService = publicApiService;
            _httpClient = httpClientFactory.CreateClient("MobileApi");
            try
            {
                LoginJwtResponseDto loginJwtResponseDto = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
                _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + loginJwtResponseDto.Jwt);
            }
            catch (Exception ex)
            {
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                var toast = Toast.Make(ex.Message, ToastDuration.Short, 14);
                toast.Show(cancellationTokenSource.Token);
            }

            this.alertService = alertService;
        }

        private bool CanBuyPackage()
        {
            return _isEnabled; // Komanda je dostupna samo ako je `_isEnabled` true.
        }

        /// <summary>
        /// Runs only while IsEnabled is true, which CanBuyPackage reports. It builds a one-year
        /// request stamped with the current local time, wraps it with the card account, person and
        /// product ids, and posts it. On success it alerts the user, hides the buy section and
        /// navigates away.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanBuyPackage))]
        async Task BuyPackage()
        {
            try
            {
                swaggerClient _client = new swaggerClient("https://api.cardservice.example/", _httpClient);

                //Preuzimanje i deserializacija JWT tokena
                string storedToken = SecureStorage.GetAsync("AccessToken").Result;
                LoginJwtResponseDto loginJwtResponseDto = JsonConvert.DeserializeObject<LoginJwtResponseDto>(storedToken);

                // Priprema podataka za zahtev
                Request request = new Request();
                request.TypePackage = OryxPackage.TypePackage;
                // Status "O" is sent when an earlier package of the same type has status "S",
                // otherwise "N". If the check fails it returns false, so the request falls back to
                // "N".
                bool hadBefore = await CheckIfTheUserHadThisPackageInThePastButHadCanceled();
                if (hadBefore)
                {
                    request.Status = "O";
                }
                else
                {
                    request.Status = "N";
                }
                request.Name = loginJwtResponseDto.PersonName;
                // Both timestamps are local time with no offset, and the end is exactly one
                // calendar year after the start.
                request.AssistanceStart = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss");
                request.AssistanceEnd = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd'T'HH:mm:ss");
                // A new GUID is made on each call, so every purchase attempt carries its own
                // identifier.
                request.Identifier = Guid.NewGuid().ToString();

                OryxRequestDto sebestan = new OryxRequestDto
                {
                    AccountId = PersonCard.AccountID,
                    PersonId = loginJwtResponseDto.PersonId,
                    ProductType = OryxPackage.TypePackage.ToString(),
                    ProductId = OryxPackage.Id.ToString(),
                    ProductData = request
                };

                // Slanje zahteva
                await _client.BuyAsync(sebestan);

                // Prikaz uspešne poruke
                await alertService.ShowAlertAsync("", AppResources.paket_aktiviran, "OK");
                // Hides the buy section before navigating, so it is not offered again while this
                // view is still shown.
                IsVisible = false;
                await _navigationService.NavigateToAsync("OryxPackagesView");

            }
            catch (ApiException<BadResponseDto> ex)
            {
                // Prikaz greške, ako je došlo do problema sa serverom
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                if (ex.Result.Errors != null)
                {
                    // Only the first error entry's first message is used. With no entries the code
                    // is null and the key is the bare prefix. For a code "7" the resource key is
                    // "error_203_17", and the key itself is shown when no resource matches.
                    string errCode = ex.Result.Errors.FirstOrDefault().Value?.FirstOrDefault();
                    string err = "error_203_1" + errCode;
                    err = AppResources.ResourceManager.GetString(err) ?? err;
                    var toast = CommunityToolkit.Maui.Alerts.Toast.Make(err, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                    await toast.Show(cancellationTokenSource.Token);
                }
                else
                {
                    // With no error collection, the server's title is shown instead.
                    var toast = CommunityToolkit.Maui.Alerts.Toast.Make(ex.Result.Title, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                    await toast.Show(cancellationTokenSource.Token);
                }
            }
            catch (Exception ex)
            {
                // Prikaz opšte greške
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                var toast = CommunityToolkit.Maui.Alerts.Toast.Make(ex.Message, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                await toast.Show(cancellationTokenSource.Token);
            }


        }



        [RelayCommand]
        void Click()
        {
            // Opens the package's terms URL with the platform launcher. The returned task is not
            // awaited.
            Launcher.OpenAsync(new Uri(OryxPackage.TermsUrl));
        }
        /// <summary>
        /// Returns true when any of the user's bought packages has the same package type and status
        /// "S". Any failure, including a person id that int.Parse cannot read, shows a generic
        /// toast and returns false.
        /// </summary>
        public async Task<bool> CheckIfTheUserHadThisPackageInThePastButHadCanceled()
        {
            try
            {
                LoginJwtResponseDto loginJwtResponseDto = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
                List<OryxMyPackage> myPackages = await _publicApiService.GetOryxBuyedPackages(int.Parse(loginJwtResponseDto.PersonId));
                return myPackages.Where(x => x.TypePackage == OryxPackage.TypePackage && x.Status == "S").Any();

            }
            catch (Exception ex)
            {

                var toast = CommunityToolkit.Maui.Alerts.Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                await toast.Show(cancellationTokenSource.Token);

            }
            return false;
        }
        /// <summary>
        /// Rebuilds Cards from the cards stored in the token. The upper-cased person name is
        /// written onto every card, but only cards with IsVisible are added. If an exception stops
        /// the loop, Cards keeps whatever was added before it.
        /// </summary>
        public async Task setPersonCards()
        {
            try
            {

                LoginJwtResponseDto loginJwtResponseDto = JsonConvert.DeserializeObject<LoginJwtResponseDto>(await SecureStorage.GetAsync("AccessToken"));
                

                Cards.Clear();

                
                foreach (PersonCard personCard in loginJwtResponseDto.PersonCards)
                {
                    personCard.CardHolderName = loginJwtResponseDto.PersonName.ToUpper();
                    if (personCard.IsVisible)
                    {
                        Cards.Add(personCard);
                    }
                }



                return;
            }
            catch (Exception ex)
            {
                // Prikaz opšte greške
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                var toast = CommunityToolkit.Maui.Alerts.Toast.Make(ex.Message, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                await toast.Show(cancellationTokenSource.Token);
            }
        }
        /// <summary>
        /// Each bought package of the same type hides the buy section and overwrites InfoRenew, so
        /// the last match in the list decides the text. IsVisibleRenew is only ever set to true
        /// here and never reset.
        /// </summary>
        public void checkBuyedPackage()
        {
            foreach (OryxMyPackage buyedPackge in BuyedPackages)
            {
                if (buyedPackge.TypePackage == OryxPackage.TypePackage)
                {
                    IsVisible = false;
                    Request objectData = JsonConvert.DeserializeObject<Request>(buyedPackge.ObjectData);
                    DateTime toDay = DateTime.Now;
                    DateTime end = DateTime.Parse(objectData.AssistanceEnd);
                    DateTime start = DateTime.Parse(objectData.AssistanceStart);
                    // Counts calendar months between today and the end date and ignores the days.
                    // An end one month after the current month gives 1, the same month gives 0 and
                    // the previous month gives -1. All three enable renewal, so the window runs
                    // from the month before the end month to the month after it.
                    int totalMonths = (end.Year - toDay.Year) * 12 + end.Month - toDay.Month;
                    // Joins the localized prefix, the start date, the localized separator word and
                    // the end date into one line.
                    InfoRenew = AppResources.paketot_vazi_od + " " + start.ToString("dd/MM/yyyy") + " " + AppResources.doString + " " + end.ToString("dd/MM/yyy");
                    if (Math.Abs(totalMonths) <= 1)
                    {
                        IsVisibleRenew = true;
                    }
                }
            }
        }
        /// <summary>
        /// Opens a store page chosen by platform: one link for Android and another for every other
        /// platform. Exceptions thrown while building the Uri or starting the launch are written to
        /// the console, and the launch task itself is not awaited.
        /// </summary>
        [RelayCommand]
        void DriveAngel()
        {
            try
            {
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.driveangel.oryx.global"));
                }
                else 
                {
                    Launcher.OpenAsync(new Uri("https://apps.apple.com/hr/app/oryx-driveangel/id1442487131?l=hr"));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error opening Drive Angel URL: " + ex.Message);
            }
        }
    }
}
