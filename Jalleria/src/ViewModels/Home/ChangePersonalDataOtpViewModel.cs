using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Dto.SignUp;
using Jalleria.MobileApi;
using Jalleria.Models;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using Microsoft.Maui.Storage;

namespace Jalleria.ViewModels.Home
{
    /// <summary>
    /// Confirms the personal data change kept under "ChangePersonalData" with a one-time code sent
    /// to the new e-mail address; the server checks the code when the change is sent.
    /// </summary>
    [QueryProperty(nameof(NewEmail), nameof(NewEmail))]
    public partial class ChangePersonalDataOtpViewModel : ObservableObject
    {
        private readonly IMobileApiService _mobileApiService;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;
        [ObservableProperty]
        string newEmail;
        [ObservableProperty]
        string otp;
        [ObservableProperty]
        bool hasOtpError;
        [ObservableProperty]
        string otpError;
        [ObservableProperty]
        bool isPhoneNumberButtonEnabled;

        public ChangePersonalDataOtpViewModel(IMobileApiService mobileApiService, IAlertService alertService, INavigationService navigationService)
        {
            _mobileApiService = mobileApiService;
            _alertService = alertService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Sends a new code; the code field and the verify button are enabled once it is sent.
        /// </summary>
        public async Task SendOtpCode()
        {
            var user = JsonConvert.DeserializeObject<LoginJwtResponseDto>(await SecureStorage.GetAsync("AccessToken"));
            var response = await _mobileApiService.GetOtp(new SendEmailOtpFromPersonIdRequest { PersonId = user.PersonId, Email = NewEmail });
            IsPhoneNumberButtonEnabled = response != null;
            OtpError = AppResources.nastana_greska;
            HasOtpError = response == null;
        }

        [RelayCommand]
        async Task VerifyOtp()
        {
            var personalDataUpdate = JsonConvert.DeserializeObject<PersonalDataUpdate>(await SecureStorage.GetAsync("ChangePersonalData"));
            personalDataUpdate.OtpCode = Otp;
            // A refused code (or any failed update) answers null.
            if (await _mobileApiService.UpdatePersonalData(personalDataUpdate) == null)
            {
                OtpError = AppResources.pogresen_otp;
                HasOtpError = true;
                return;
            }
            HasOtpError = false;
            SecureStorage.Remove("ChangePersonalData");
            await _alertService.ShowAlertAsync("", AppResources.uspesna_promena_podatoci, "OK");
            await _navigationService.GoBackAsync();
        }

        [RelayCommand]
        async Task NavigateToLogin()
        {
            await _navigationService.NavigateToAsync("LoginView");
        }
    }
}
