/*
 * Backs a .NET MAUI info screen by exposing observable properties for binding, commands that route
 * to other pages through the navigation service, and public async loaders for referral text, a
 * referral QR code, an actions badge and unseen push notifications. Several members read the
 * "AccessToken" entry from SecureStorage and deserialize it as LoginJwtResponseDto to get either
 * the referral code (RefLink) or the PersonId. Referral text is shared with IReferralCacheService:
 * the constructor and SetReferalText read it once the cache is loaded, and SetReferalText writes
 * it after a successful fetch.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Dto.PushNotifications;
using Jalleria.Models;
using Jalleria.Models.CybeRo;
using Jalleria.Models.PushNotifications;
using Jalleria.Resources;
using Jalleria.Service;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using MobileApi;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Jalleria.ViewModels
{
    public partial class CybeRoInfoViewModel : ObservableObject
    {
        private readonly INavigationService navigationService;
        private readonly IMyJalleriaWebAppService _myJalleriaWebAppService;
        private readonly ILocalizationService _localizationService;
        private readonly IPublicApiService _publicApiService;
        private readonly IZallazoService _zallazoService;
        private readonly IQRCodeService _qrCodeService;
        /// <summary>
        /// The toolkit generates a public CurrentPosition property from this field that raises
        /// change notifications; every [ObservableProperty] field below works the same way.
        /// </summary>
        [ObservableProperty]
        private int _currentPosition;
        [ObservableProperty]
        private string _referalText;
        [ObservableProperty]
        private bool _isSwipeEnabled;
        [ObservableProperty]
        private string _referralImageUrl;
        [ObservableProperty]
        private int _unseenPushNotificatons;

        /// <summary>
        /// Appending the current tick count as a query string makes each call return a different
        /// URL, so a request keyed on the full URL fetches the image again instead of reusing an
        /// earlier result.
        /// </summary>
        public string GetUniqueImageUrl()
        {
            return $"https://media.example/uploads/refferal/refferal_image.png?{DateTime.Now.Ticks}";
        }
        /// <summary>
        /// This initializer is replaced by a new collection in the constructor, so bindings only
        /// ever see the constructor's three items.
        /// </summary>
        public ObservableCollection<CarouselModel> ImageCollection { get; set; }
            = new ObservableCollection<CarouselModel>();
        bool _isRunning = true;
        [ObservableProperty]
        string _badgeText = "";
        public ObservableCollection<PushNotificationDetails> PushNotifications { get; set; }
            = new ObservableCollection<PushNotificationDetails>();
        /// <summary>
        /// This is evaluated once, when the instance is created; on iOS every space in the label
        /// becomes a line break, so a two-word title shows on two lines.
        /// </summary>
        [ObservableProperty]
        string _saleplaceTitle = DeviceInfo.Current.Platform == DevicePlatform.iOS ? AppResources.prodazni_mesta.Replace(" ", "\n") : AppResources.prodazni_mesta;
        [ObservableProperty]
        private ImageSource _qrCodeImage;
        private readonly IReferralCacheService _referralCacheService;

        public CybeRoInfoViewModel(INavigationService navigationService,
            IMyJalleriaWebAppService myJalleriaWebAppService, ILocalizationService localizationService, IPublicApiService publicApiService, IZallazoService zallazoService, IQRCodeService qrCodeService, IReferralCacheService referralCacheService)
        {
            this.navigationService = navigationService;
            _myJalleriaWebAppService = myJalleriaWebAppService;
            _localizationService = localizationService;
            _publicApiService = publicApiService;
            _zallazoService = zallazoService;
            _qrCodeService = qrCodeService;
            _referralCacheService = referralCacheService;
            // When the cache is already loaded, the view gets its text immediately; otherwise
            // ReferalText stays null until SetReferalText runs.
            if (_referralCacheService.IsLoaded)
            {
                ReferalText = _referralCacheService.CachedReferalText;
            }
            // Each slide URL carries the tick count as a query string, like GetUniqueImageUrl, so
            // images are requested again for each new view model.
            ImageCollection = new ObservableCollection<CarouselModel>();
            ImageCollection.Add(new CarouselModel($"https://media.example/uploads/refferal/slika1.png?{DateTime.Now.Ticks}"));
            ImageCollection.Add(new CarouselModel($"https://media.example/uploads/refferal/slika2.png?{DateTime.Now.Ticks}"));
            ImageCollection.Add(new CarouselModel($"https://media.example/uploads/refferal/slika3.png?{DateTime.Now.Ticks}"));

        }


        [RelayCommand]
        private async Task NavigateToAtmBranches()
        {
            await navigationService.NavigateToAsync("AtmBranchesView");
        }
        [RelayCommand]
        private async Task NavigateToSalePlaceCategories()
        {
            await navigationService.NavigateToAsync("SalePlaceCategoriesView");
        }
        [RelayCommand]
        private async Task NavigateToNews()
        {
            await navigationService.NavigateToAsync("NewsView");
        }
        [RelayCommand]
        private async Task NavigateToCards()
        {
            await navigationService.NavigateToAsync("CardsView");
        }
        [RelayCommand]
        private async Task NavigateToActions()
        {
            await navigationService.NavigateToAsync("ActionsCalendarView");
        }
        [RelayCommand]
        private async Task NavigateToCashback()
        {
            await navigationService.NavigateToAsync("CashbackMerchantsView");
        }
        [RelayCommand]
        private async Task NavigateToAirports()
        {
            // The flag travels as a navigation parameter, letting the target page see OpenDciPopup
            // set to true on arrival.
            await navigationService.NavigateToAsync("AirportsView", new Dictionary<string, object> { { "OpenDciPopup", true } });

        }
        [RelayCommand]
        private async Task NavigateToOryx()
        {
            await navigationService.NavigateToAsync("OryxPackagesView");
        }

        [RelayCommand]
        private async Task ShareUri()
        {
            // The stored token is JSON for LoginJwtResponseDto; its RefLink becomes the
            // referralCode query value of the shared link.
            var token = await SecureStorage.GetAsync("AccessToken");
            var model = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
            await Share.Default.RequestAsync(new ShareTextRequest
            {
                Text = AppResources.referreal_text_share + "\nhttps://apply.example/classic-card?referralCode=" + model.RefLink,
                Title = AppResources.spodeli_link
            });
        }
        [RelayCommand]
        private async Task NavigateToChatbot()
        {
            await navigationService.NavigateToAsync("Chatbot");
        }
        [RelayCommand]
        private async Task NavigateToAvis()
        {
            await navigationService.NavigateToAsync("AvisDetailsView");
        }
        [RelayCommand]
        private async Task NavigateToNotifications()
        {
            // Here the secure-storage read is awaited through Result rather than await, and only
            // PersonId is forwarded to the notifications page.
            string token = SecureStorage.GetAsync("AccessToken").Result;
            LoginJwtResponseDto model = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
            await navigationService.NavigateToAsync("PushNotificationsView", new Dictionary<string, object> { { "PersonId", model.PersonId } });
        }
        /// <summary>
        /// Cache hits return at once; otherwise the text is fetched for the current language, and
        /// only a successful fetch writes the cache.
        /// </summary>
        public async Task SetReferalText()
        {
            if (_referralCacheService.IsLoaded)
            {
                ReferalText = _referralCacheService.CachedReferalText;
                return;
            }
            try
            {
                // A missing language or a missing label both collapse to "", which skips the fetch
                // and clears the text.
                var language = _localizationService.GetLanguage()?.LocalizationLabel ?? "";

                if (language != "")
                { 
                    ReferalText = await _myJalleriaWebAppService.GetInviteFriendText(language);
                    _referralCacheService.CachedReferalText = ReferalText;
                }
                else
                {
                    ReferalText = "";
                }
            }  
            catch (Exception)
            {
                // Any failure of the fetch leaves an empty text, and the cache is not written.
                ReferalText = "";
            }
        }
        /// <summary>
        /// Builds the same referral URL as ShareUri and passes it with 10 to the QR service; any
        /// exception is written to the console and QrCodeImage keeps its previous value.
        /// </summary>
        public async Task GenerateReferralQRCode()
        {

            try
            {
                var token = await SecureStorage.GetAsync("AccessToken");
                var model = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
                string url = "https://apply.example/classic-card?referralCode=" + model.RefLink;
                QrCodeImage = _qrCodeService.GenerateQRCodeImageSource(url, 10);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }


        }
        /// <summary>
        /// Fetches the current actions and removes those whose Id is in the "SeenActions" JSON
        /// list. The rest is saved under "NotSeenActions", and BadgeText is set from what remains.
        /// </summary>
        public async Task SetNotSeenActions()
        {
            try
            {
                var currentActions = await _publicApiService.GetActions();
                var seenActionsJson = await SecureStorage.GetAsync("SeenActions");
                if (seenActionsJson != null)
                {
                    var seenActions = JsonConvert.DeserializeObject<List<Models.Action>>(seenActionsJson);
                    var seenActionsIds = seenActions.Select(x => x.Id).ToList();
                    // Matching is by Id only, so an action counts as seen even if its other fields
                    // have changed since it was stored.
                    currentActions = currentActions.Where(x => !seenActionsIds.Contains(x.Id)).ToList();
                    var notSeenActionsSerialized = JsonConvert.SerializeObject(currentActions);
                    await SecureStorage.SetAsync("NotSeenActions", notSeenActionsSerialized);
                }
                else
                {
                    // With no seen list stored yet, every current action is treated as not seen.
                    var notSeenActionsSerialized = JsonConvert.SerializeObject(currentActions);
                    await SecureStorage.SetAsync("NotSeenActions", notSeenActionsSerialized);
                }
                // The badge is a flag, not a count: three unseen actions give "1", and none gives
                // "".
                if (currentActions != null && currentActions.Count > 0)
                {
                    BadgeText = "1";
                }
                else
                {
                    BadgeText = "";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Rebuilds the unseen list only when both the response and its Notifications are non-null;
        /// otherwise the existing list and counter stay as they were.
        /// </summary>
        public async Task GetPushNotifications()
        {
            var token = SecureStorage.GetAsync("AccessToken").Result;
            LoginJwtResponseDto model = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
            PushNotificationsPersonResponse response = await _zallazoService.GetPushNotificationsAsync(model.PersonId);
            if (response != null && response.Notifications != null)
            {
                // The counter is reset together with the list, so afterwards it always equals
                // PushNotifications.Count.
                UnseenPushNotificatons = 0;
                this.PushNotifications.Clear();
                foreach (PushNotificationDetails item in response.Notifications)
                {
                    // Only unseen items already sent are kept. For example, 5 notifications of
                    // which 2 are seen and 1 is dated in the future leave 2 items and a counter of
                    // 2.
                    if (!item.IsSeen && item.DateSent< DateTime.Now)
                    {
                        this.PushNotifications.Add(item);
                        UnseenPushNotificatons++;
                    }
                }
            }
        }
        /// <summary>
        /// Sends a full GET with a new HttpClient, so the whole body is downloaded rather than just
        /// the headers; a 2xx status means present, and any other status or exception means absent.
        /// </summary>
        private async Task<bool> ImageExistsAsync(string url)
        {
            try
            {
                using var httpClient = new HttpClient();
                var response = await httpClient.GetAsync(url);
                return response.IsSuccessStatusCode; // Returns true if image exists
            }
            catch
            {
                return false; // If request fails, assume image doesn't exist
            }
        }
    }



}
