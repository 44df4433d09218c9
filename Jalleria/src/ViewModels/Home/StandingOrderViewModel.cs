/*
 * Collects a standing-order request for one of the user's cards, checks it, and sends it as an
 * HTML email through the generated API client. The constructor reads the saved login from secure
 * storage, puts its JWT on the named HttpClient as a bearer header, and takes the person's name
 * from it. SendEmail sets every error flag first and stops if any is raised. Otherwise it sends
 * the mail and goes back. A 401 sends the user to login, other API errors show a resource message,
 * and any other exception shows a toast.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Linq;

namespace Jalleria.ViewModels.Home
{
    [QueryProperty(nameof(Cards), nameof(Cards))]
    public partial class StandingOrderViewModel : ObservableObject
    {
        [ObservableProperty]
        bool shouldDisplayCarouselView = true;

        [ObservableProperty]
        bool shouldDisplayOnlyOneCardIos;

        [ObservableProperty]
        ObservableCollection<PersonCard> _cards;

        [ObservableProperty]
        PersonCard _personCard;
        private readonly IAlertService _alertSerice;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Holds the bearer header added in the constructor, so every call made through
        /// swaggerClient in SendEmail carries it.
        /// </summary>
        private HttpClient _httpClient;
        private readonly IAlertService _alertService;
        private readonly INavigationService navigationService;

        /// <summary>
        /// Fixed list of two services with Ids 0 and 1. Only the chosen item's Name reaches the
        /// email body.
        /// </summary>
        public ObservableCollection<StandingOrderServiceDropDownItem> DropDownList { get; set; } = new ObservableCollection<StandingOrderServiceDropDownItem>(new List<StandingOrderServiceDropDownItem>
        {
             new StandingOrderServiceDropDownItem
            {
                Id=0,
                Name=AppResources.evn
            },
              new StandingOrderServiceDropDownItem
            {
                Id=1,
                Name=AppResources.tmobile_fiskna_mobilna
            } });
        /// <summary>
        /// Each message has a matching flag. SendEmail writes the text only when the flag becomes
        /// true, so clearing a flag leaves the old text in place.
        /// </summary>
        [ObservableProperty]
        private string _numberError;

        [ObservableProperty]
        private bool _hasNumberError;

        [ObservableProperty]
        private string _serviceError;

        [ObservableProperty]
        private bool _hasServiceError;

        [ObservableProperty]
        private string _nameError;

        [ObservableProperty]
        private bool _hasNameError;

        /// <summary>
        /// Set from the stored login, not from user input. It names the requester in the email.
        /// </summary>
        [ObservableProperty]
        private string _fullName;

        [ObservableProperty]
        private StandingOrderServiceDropDownItem _selectedItem;

        [ObservableProperty]
        string _userNumber;

        [ObservableProperty]
        bool _isSwipeEnabled = true;

        [ObservableProperty]
        string _name;

        [ObservableProperty]
        string _subscriberFullName;

        public StandingOrderViewModel(IAlertService alertSerice, IHttpClientFactory httpClientFactory, IAlertService alertService, INavigationService navigationService)
        {
            _alertService = alertService;
            _alertSerice = alertSerice;
            _httpClientFactory = httpClientFactory;
            _httpClient = httpClientFactory.CreateClient("MobileApi");
            // Blocks on the secure-storage read, then deserializes the stored JSON. Its Jwt goes
            // into the header and its PersonName into FullName.
            var infoFromLocal = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
            _httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {infoFromLocal.Jwt}");
            FullName = infoFromLocal.PersonName;
            this.navigationService = navigationService;
        }

        [RelayCommand]
        private async Task SendEmail()
        {
            // The three checks run one after another with no early exit, so one tap updates all
            // three error flags together.
            if (string.IsNullOrEmpty(UserNumber))
            {
                NumberError = AppResources.vnesete_broj;
                HasNumberError = true;
            }
            else
            {
                HasNumberError = false;
            }
            if (string.IsNullOrEmpty(SubscriberFullName))
            {
                NameError = AppResources.vnesete_ime;
                HasNameError = true;
            }
            else
            {
                HasNameError = false;
            }
            if (SelectedItem == null)
            {
                ServiceError = AppResources.odberete_usluga;
                HasServiceError = true;
            }
            else
            {
                HasServiceError = false;
            }
            if (HasNameError || HasNumberError || HasServiceError)
            {
                return;
            }
            var model = new StandingOrderMailDto();
            // The <br/> tags make this an HTML body. It combines the requester, the selected
            // card's AccountID, the service name, the number and the subscriber name.
            string body = $"Барање за траен налог од: {FullName}<br/>" +
                $"Партија: {PersonCard.AccountID}<br/>" +
                $"За услуга {SelectedItem.Name}<br/>" +
                $"Број: {UserNumber}<br/>" +
                $"Претплатник: {SubscriberFullName}";
            try
            {
                var client = new swaggerClient("https://api.service.example/", _httpClient);

                SendEmailRequestDto sendEmailRequestDto = new SendEmailRequestDto
                {
                    Email = "requests@mail.example",
                    Subject = "Барање за траен налог",
                    Body = body,
                };

                // The success alert and navigating back run only after the send returns without
                // throwing.
                await client.SendAsync(sendEmailRequestDto);

                await _alertService.ShowAlertAsync("", AppResources.baranjeto_e_primeno, "OK");

                await navigationService.GoBackAsync();
            }
            catch (ApiException<BadResponseDto> ex)
            {
                // On 401 the stored token is removed, so the next start requires a fresh login.
                if (ex.Result.Status == 401)
                {
                    SecureStorage.Remove("AccessToken");
                    await navigationService.NavigateToAsync("LoginView");
                    return;
                }
                // Builds a resource key from the first value of the first error entry. For
                // example, a value of "5" gives "error_108_5". If no resource has that key, the
                // key itself is shown.
                var firstErrorId = "error_108_" + ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();

                string errorMessage = AppResources.ResourceManager.GetString(firstErrorId) ?? firstErrorId;

                await _alertService.ShowAlertAsync("", errorMessage, "Ok");
            }
            catch (Exception ex)
            {
                // This token source is never cancelled, so the toast runs for its full short
                // duration.
                var cancellationTokenSource = new CancellationTokenSource();

                await Toast.Make(ex.Message, CommunityToolkit.Maui.Core.ToastDuration.Short, 14).Show(cancellationTokenSource.Token);
            }
        }
    }
}
