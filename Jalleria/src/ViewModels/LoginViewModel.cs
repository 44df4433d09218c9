/*
 * Drives the sign-in screen. Login checks the Email and Password fields, calls LoginAsync through
 * swaggerClient, saves the token, name and credentials in SecureStorage, and replaces MainPage
 * with a new AppShell; failures are shown as toasts. The public checkSecondFactor either retries
 * that login with the saved credentials after a biometric prompt, when a "Biometric" key exists,
 * or opens the PIN view. Language choices go to ILocalizationService and then the shell is
 * rebuilt.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using OneSignalSDK.DotNet;
using System.Collections.ObjectModel;
using System.Net.Mail;
using Jalleria.Common;
using Jalleria.Models;
using Jalleria.Resources;
using Jalleria.Service;
using Jalleria.Service.GoogleServices;
using MobileApi;
using Jalleria.Extensions;
#nullable disable

namespace Jalleria.ViewModels
{
    public partial class LoginViewModel : ObservableObject, IWelcomeViewModel
    {
        /// <summary>
        /// Created once in the constructor and shared by both the form login and the biometric
        /// login.
        /// </summary>
        private HttpClient _httpClient
        {
            get; set;
        }
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly INavigationService _navigationService;
        private readonly IFirebaseAnalyticsService _firebaseAnalyticsService;
        /// <summary>
        /// Each [ObservableProperty] field generates a public property with change notification
        /// (FullName, Email, HasEmailError and so on), and the methods below use those generated
        /// names.
        /// </summary>
        [ObservableProperty]
        string _fullName;
        [ObservableProperty]
        ImageSource _capturedImage;
        [ObservableProperty]
        bool _hasInitials;
        [ObservableProperty]
        bool _hasPhoto;
        [ObservableProperty]
        string _welcomeMessage;
        [ObservableProperty]
        string _image;
        [ObservableProperty]
        string _email;
        [ObservableProperty]
        string _password;
        /// <summary>
        /// Each message and flag pair is set together; Login reads only the Has* flags to decide
        /// whether to stop before calling the API.
        /// </summary>
        [ObservableProperty]
        string _emailError;
        [ObservableProperty]
        bool _hasEmailError;
        [ObservableProperty]
        string _passwordError;
        [ObservableProperty]
        bool _hasPasswordError;

        public LoginViewModel(IHttpClientFactory httpClientFactory,
                           INavigationService navigationService, ILocalizationService localizationService, IFirebaseAnalyticsService firebaseAnalyticsService, AppShellViewModel appShellViewModel)
        {
            _appShellViewModel = appShellViewModel;
            _httpClientFactory = httpClientFactory;
            _navigationService = navigationService;
            _httpClient = _httpClientFactory.CreateClient("MobileApi");
            _localizationService = localizationService;
            _firebaseAnalyticsService = firebaseAnalyticsService;
            TappedCommand = new Command<object>(TappedCommandMethod);
            this._localizationService = localizationService;
            // Languages must be filled before MarkLanguageAsSelected runs, because that method
            // only walks this collection; on an empty collection nothing is marked.
            foreach (var language in Constants.Languages.Values.ToList())
            {
                this.Languages.Add(language);
            }
            MarkLanguageAsSelected(_localizationService.GetLanguage());

        }

        readonly ILocalizationService _localizationService;
        public Command<object> TappedCommand { get; set; }
        public ObservableCollection<LanguageItem> Languages { get; set; } = new ObservableCollection<LanguageItem>();

        readonly AppShellViewModel _appShellViewModel;
        public string GetLanguage()
        {
            return _localizationService.GetLanguage().LocalizationLabel;
        }

        [RelayCommand]
        private async Task Login()
        {

            // This branch sets the flag but does not return. A null or empty Email also makes the
            // MailAddress constructor below throw, so the method returns in that catch and the
            // password is not checked in that case.
            if (string.IsNullOrWhiteSpace(Email) )
            {
                EmailError = AppResources.error_vnesete_validna_e_posta;
                HasEmailError = true;
            }
            else
            {
                HasEmailError = false;
            }

            try
            {
                // Used only as a format check. For example, "user@" throws and stops here, while
                // "a@b" parses and clears the error.
                MailAddress mailAddress = new MailAddress(Email);
                HasEmailError = false;
            }
            catch
            {
                EmailError = AppResources.error_vnesete_validna_e_posta;
                HasEmailError = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                PasswordError = AppResources.error_vnesete_lozinka;
                HasPasswordError = true;
            }
            else
            {
                HasPasswordError = false;
            }

            // Reached only with a parseable email, so this blocks the request when the password is
            // blank.
            if (HasPasswordError || HasEmailError) {
                return;
            }
            
            var mobileApiClient = new swaggerClient("https://api.cardservices.example/", _httpClient);

            var requestLoginDto = new LoginRequestDto { Email = Email, Password = Password };
            try
            {
                // Rejections that surface as ApiException<BadResponseDto> go to the first catch;
                // every other exception, including network failures, goes to the second.
                var jwtToken = await mobileApiClient.LoginAsync(requestLoginDto);
                // The whole token object is stored as JSON. Username and Password are saved so
                // that checkSecondFactor can repeat this login after a biometric prompt.
                await SecureStorage.SetAsync("AccessToken", JsonConvert.SerializeObject(jwtToken));
                await SecureStorage.SetAsync("Username", Email);
                await SecureStorage.SetAsync("Password", Password);
                await SecureStorage.SetAsync("UserFullName", jwtToken.PersonName);

                // Links the push-notification subscription to the signed-in PersonId.
                OneSignal.Login(jwtToken.PersonId);

                // Set before the shell is built so the new AppShell starts with the user's name.
                _appShellViewModel.FullName = jwtToken.PersonName;
                // Replacing MainPage discards the login page and its navigation stack.
                Microsoft.Maui.Controls.Application.Current.MainPage = new AppShell(_appShellViewModel);
            }
            catch (ApiException<BadResponseDto> exceptionResponse)
            {
                // The token source is never cancelled, so the toast shows for its full duration.
                var source = new CancellationTokenSource();
                string message = "";
                // The first message of the first error becomes a resource key. For example, code 5
                // gives "error_201_5". If no such resource exists, the raw key is shown.
                if(exceptionResponse.Result.Errors != null && exceptionResponse.Result.Errors.Count > 0)
                {
                    var error =exceptionResponse.Result.Errors.First().Value.First();
                    message = "error_201_" + error;
                    message = AppResources.ResourceManager.GetString(message) ?? message;
                }
                else
                {
                    // Used when the response carries no Errors entries at all.
                    message = AppResources.error_201_10;
                }
                var toast = Toast.Make(message, textSize: 14);
                await toast.Show(source.Token);
            }
            catch(Exception ex)
            {
                // Only connectivity is checked here. None or Unknown gives the offline message,
                // and any other state, such as Internet, gives the generic error toast.
                NetworkAccess accessType = Connectivity.Current.NetworkAccess;
                var source = new CancellationTokenSource();
                if (accessType == NetworkAccess.None || accessType == NetworkAccess.Unknown)
                {
                    var offlineToast = Toast.Make(AppResources.no_internet_connection, textSize: 14);
                    await offlineToast.Show(source.Token);
                    return;
                }
                var toast = Toast.Make(AppResources.nastana_greska, textSize: 14);
                await toast.Show(source.Token);
            }
        }

        [RelayCommand]
        private async Task NavigateToRegister()
        {
            await _navigationService.NavigateToAsync("RegisterStep1View");

        }

        [RelayCommand]
        private async Task NavigateToForgetPassword()
        {
            await _navigationService.NavigateToAsync("ForgetPasswordView");
        }

        [RelayCommand]
        private async Task Enroll()
        {
            // Opens the enrollment page outside the app through Launcher.
            await Launcher.OpenAsync("https://apply.cardservices.example/classic-card");
        }

        [RelayCommand]
        private async Task NavigateToLanguagePicker()
        {
            await _navigationService.NavigateToAsync("LanguagePicker");
        }
        /// <summary>
        /// Any stored value under this key triggers the redirect. The key is removed after
        /// navigation, so the redirect happens once per time the key is set.
        /// </summary>
        public async Task checkIsRegisterFromChangePersonalData()
        {
            var isRegisterFromChangePersonalData = await SecureStorage.GetAsync("ResisterStep1FromChangeData");
            if (isRegisterFromChangePersonalData != null)
            {
                await _navigationService.NavigateToAsync("RegisterStep1View");
                SecureStorage.Remove("ResisterStep1FromChangeData");
            }
        }
        public async Task checkSecondFactor()
        {
            // Logs a screen-view event on every call, before any branch is chosen.
            _firebaseAnalyticsService.Log("login", "screen_view", "screen_name");

            // When "Biometric" is present this branch always ends in a return, so the PIN check
            // below runs only when the key is absent.
            var biometric = await SecureStorage.GetAsync("Biometric");
            if (biometric != null)
            {
                var isFromLogout = await SecureStorage.GetAsync("isFromLogout");
                var notification = await SecureStorage.GetAsync("Notification");
                // proverka dali e od notifikacija, ako e notifikacija ne navigiraj
                if (notification != null)
                {
                    // The notification marker is consumed and no biometric prompt is shown on this
                    // call.
                    SecureStorage.Remove("Notification");
                    return;
                }else if(DeviceInfo.Current.Platform == DevicePlatform.iOS && isFromLogout != null)
                {
                    SecureStorage.Remove("isFromLogout");
                    await Task.Delay(3000);
                }
                
                try
                {
                    // Passing false means alternative authentication such as a device passcode is
                    // not counted. Any result other than Available returns quietly and leaves the
                    // user on the login form.
                    var availabilityResult = await CrossFingerprint.Current.GetAvailabilityAsync(false);

                    if (availabilityResult != FingerprintAvailability.Available)
                        return;

                    var request = new AuthenticationRequestConfiguration(AppResources.login_bio_1, AppResources.login_bio_2);

                    // If the user cancels or fails the prompt, Authenticated is false and the
                    // method falls through to the final return with no message.
                    var authResult = await CrossFingerprint.Current.AuthenticateAsync(request);

                    if (authResult.Authenticated)
                    {
                        // Reads the credentials that Login saved after the last successful form
                        // login.
                        var username = await SecureStorage.GetAsync("Username");
                        var password = await SecureStorage.GetAsync("Password");
                        var mobileApiClient = new swaggerClient("https://api.cardservices.example/", _httpClient);

                        var requestLoginDto = new LoginRequestDto { Email = username, Password = password };

                        try
                        {
                            var jwtToken = await mobileApiClient.LoginAsync(requestLoginDto);
                            // Unlike Login, this path refreshes only the token and full name; it
                            // does not call OneSignal.Login or set the shell's FullName.
                            await SecureStorage.SetAsync("AccessToken", JsonConvert.SerializeObject(jwtToken));
                            await SecureStorage.SetAsync("UserFullName", jwtToken.PersonName);;
                            Microsoft.Maui.Controls.Application.Current.MainPage = new AppShell(_appShellViewModel);
                        }
                        catch (Exception ex)
                        {
                            // A message containing "Bad Credentials" deletes the Biometric key, so
                            // later calls go straight to the PIN check, and navigates to the
                            // absolute //LoginView route. Any other error shows its raw message.
                            if(ex.Message.Contains("Bad Credentials"))
                            {
                                SecureStorage.Remove("Biometric");
                                await _navigationService.NavigateToAsync("//LoginView");
                                return;
                            }
                            var source = new CancellationTokenSource();
                            var toast = Toast.Make(ex.Message, textSize: 14);
                            await toast.Show(source.Token);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures from the fingerprint plugin itself, and from the toast in
                    // the inner catch, and shows a fixed message.
                    var source = new CancellationTokenSource();
                    var toast = Toast.Make("Проблем при најава со биометрика, најавете се со корисничко име и лозинка", textSize: 14);
                    await toast.Show(source.Token);
                }

                return;

                
            }
            // Both keys must exist. "applicationStarts" is removed before navigating, so the PIN
            // view opens once each time that key is set.
            var pin = await SecureStorage.GetAsync("Pin");
            var applicationStart = await SecureStorage.GetAsync("applicationStarts");
            if (pin != null && applicationStart != null)
            {
                SecureStorage.Remove("applicationStarts");
                await _navigationService.NavigateToAsync("LoginPinView");
            }
        }

        /// <summary>
        /// initialShellType is created through Activator.CreateInstance, so it needs a
        /// parameterless constructor. A type that is not a Shell gives null through the "as" cast.
        /// </summary>
        public void SetLanguage(LanguageItem language, Type initialShellType)
        {
            MarkLanguageAsSelected(language);
            _localizationService.SetLanguage(language);

            Microsoft.Maui.Controls.Application.Current.MainPage = Activator.CreateInstance(initialShellType) as Shell;
        }

        /// <summary>
        /// Matches by LocalizationLabel, so every item whose label equals the given language's
        /// label is marked and all others are cleared.
        /// </summary>
        void MarkLanguageAsSelected(LanguageItem language)
        {
            foreach (LanguageItem currentLanguage in Languages)
                currentLanguage.IsSelected = (currentLanguage.LocalizationLabel == language.LocalizationLabel);
        }

        /// <summary>
        /// Takes Syncfusion ItemTappedEventArgs from the language list or the LanguageItem of a
        /// tapped flag. IsSelected marks are not updated here; the rebuilt shell picks up the new
        /// language.
        /// </summary>
        private void TappedCommandMethod(object obj)
        {
            // Example code that shows how to access the tapped data item field.
            var selectedLanguage = (obj as Syncfusion.Maui.ListView.ItemTappedEventArgs)?.DataItem as LanguageItem ?? obj as LanguageItem;

            _localizationService.SetLanguage(selectedLanguage);

            // Rebuilds the shell with the shared AppShellViewModel, unlike SetLanguage, which
            // creates whatever shell type the caller passes.
            Microsoft.Maui.Controls.Application.Current.MainPage = new AppShell(_appShellViewModel);
        }
    }
}
