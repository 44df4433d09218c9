/*
 * Drives a four-digit PIN unlock screen. Digit and delete commands edit the Pin string, and the
 * fourth digit triggers a check against a PIN stored as JSON in secure storage. A match replays
 * the stored username and password against the login API, saves the returned token and name, and
 * replaces the main page with the app shell. A mismatch clears the entry and shows a toast. The
 * fifth mismatch, or an API error during login, removes the stored PIN before moving to the shell.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Maui.Storage;
using System.Threading;
using Application = Microsoft.Maui.Controls.Application;
using Syncfusion.Maui.Picker;

namespace Jalleria.ViewModels
{
    public partial class LoginPinViewModel : ObservableObject, IWelcomeViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly HttpClient _httpClient;
        private readonly AppShellViewModel _appShellViewModel;

        /// <summary>
        /// Counts wrong PINs for the life of this view model; only the exact value 5 triggers the
        /// lockout branch.
        /// </summary>
        public int NumberOfTrials { get; set; } = 0;

        [ObservableProperty]
        private string _pin = "";
        [ObservableProperty] private string _fullName;
        [ObservableProperty] private ImageSource _capturedImage;
        [ObservableProperty] private bool _hasInitials;
        [ObservableProperty] private bool _hasPhoto;
        [ObservableProperty] private string _welcomeMessage;

        public LoginPinViewModel(INavigationService navigationService,IHttpClientFactory httpClientFactory, AppShellViewModel appShellViewModel)
        {
            _navigationService = navigationService;

            _httpClientFactory = httpClientFactory;
            // One named client is created here and reused for every login attempt.
            _httpClient = _httpClientFactory.CreateClient("MobileApi");
            _appShellViewModel = appShellViewModel;

        }
        [RelayCommand]
        private async Task NumberClicked(string number)
        {
            // Taps beyond four digits are ignored.
            if (Pin.Length < 4)
            {
                Pin += number;
            }
            // Checked after every tap, so the fourth digit ("123" plus "4") starts verification at
            // once.
            if (Pin.Length == 4)
            {

                await PINEntryCompleted();

            }
        }

        [RelayCommand]
        private void DeleteCharacter()
        {
            if (!string.IsNullOrEmpty(Pin))
            {
                // Drops only the last digit, so "123" becomes "12".
                Pin = Pin.Remove(Pin.Length - 1);
            }
        }
        public async Task PINEntryCompleted()
        {

            // Verification is an exact string comparison between the stored PIN's Pin value and
            // the entered digits.
            PinCredentials? pin = JsonConvert.DeserializeObject<PinCredentials>(await SecureStorage.GetAsync("Pin"));
            if (pin.Pin.Equals(Pin))
            {
                var username = await SecureStorage.GetAsync("Username");
                var password = await SecureStorage.GetAsync("Password");

                LoginRequestDto loginRequest = new LoginRequestDto();
                loginRequest.Email = username;
                loginRequest.Password = password;
                var apiclient = new swaggerClient("https://api.cardservices.example/", _httpClient);
                try
                {
                    LoginJwtResponseDto jwtToken = await apiclient.LoginAsync(loginRequest);
                    await SecureStorage.SetAsync("AccessToken", JsonConvert.SerializeObject(jwtToken));
                    await SecureStorage.SetAsync("UserFullName", jwtToken.PersonName);
                    Application.Current.MainPage = new AppShell(_appShellViewModel);

                }
                catch (ApiException)
                {
                    // A rejected login saves no token, but the stored PIN is removed before the
                    // shell is shown.
                    SecureStorage.Remove("Pin");

                    Application.Current.MainPage = new AppShell(_appShellViewModel);

                }
                catch (Exception ex)
                {

                    // Pin keeps its four digits here, so any further digit tap runs verification
                    // again.
                    var toast = Toast.Make(ex.Message, ToastDuration.Short, 14);
                    var cancellationTokenSource = new CancellationTokenSource();
                    await toast.Show(cancellationTokenSource.Token);
                }



            }
            else
            {

                var cancellationTokenSource = new CancellationTokenSource();
                var toast = Toast.Make(AppResources.error_pogresen_pin_kod, ToastDuration.Short, 14);
                // Cleared before the toast is awaited, so the entry resets immediately.
                Pin = "";
                await toast.Show(cancellationTokenSource.Token);
                NumberOfTrials++;
                // The fifth mismatch removes the stored PIN and leaves this screen for the shell.
                if (NumberOfTrials == 5)
                {
                    SecureStorage.Remove("Pin");
                    await Toast.Make(AppResources.error_5_pati_pogresen_pin, ToastDuration.Short, 14).Show(cancellationTokenSource.Token);

                    Application.Current.MainPage = new AppShell(_appShellViewModel);


                }
            }
        }
    }
}
