/*
 * Loads the user's personal data from the mobile API for editing, checks the edited email and
 * phone, and hands the record on to a one-time-code confirmation screen. init must run first: it
 * fills PersonalDataUpdate (an empty record when the API returns null), sets which document tabs
 * show, and turns the PEP statement into the Pep toggle. UpdateUserData validates, writes the
 * toggle back as a letter, stores the record as JSON in secure storage, then navigates to the OTP
 * view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models;
using Jalleria.Resources;
using Jalleria.Service;
using Jalleria.MobileApi;
using MobileApi;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Jalleria.ViewModels.Home
{
    public partial class ChangePersonalDataViewModel : ObservableObject
    {
        private readonly IMobileApiService _mobileApiService;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;
        [ObservableProperty]
        PersonalDataUpdate personalDataUpdate;
        [ObservableProperty]
        bool hasEmailError;
        [ObservableProperty]
        string emailError;
        [ObservableProperty]
        bool hasPersonalNumberError;
        [ObservableProperty]
        string personalNumberError;
        [ObservableProperty]
        bool isPassportTabVisible = false;
        [ObservableProperty]
        bool isIdCardTabVisible = false;

        [ObservableProperty]
        public bool _pep;

        [ObservableProperty]
        public string _pepDescription;

        private readonly AppShellViewModel _appShellViewModel;
        public ChangePersonalDataViewModel(IMobileApiService mobileApiService, IAlertService alertService, AppShellViewModel appShellViewModel, INavigationService navigationService)
        {
            _mobileApiService = mobileApiService;
            _alertService = alertService;
            _appShellViewModel = appShellViewModel;
            _navigationService = navigationService;
        }

        public async Task init()
        {
            // Reads the stored AccessToken value and parses it as a login response.
            string JsonUser = await SecureStorage.GetAsync("AccessToken");
            var user = JsonConvert.DeserializeObject<LoginJwtResponseDto>(JsonUser);
            PersonalDataUpdate = await _mobileApiService.GetPersonalData();

            // The null-conditional checks keep both tabs hidden when the API returns null, and
            // each tab shows only for a non-empty document value.
            if (!string.IsNullOrEmpty(PersonalDataUpdate?.Passport))
            {
                IsPassportTabVisible = true;

            }
            if (!string.IsNullOrEmpty(PersonalDataUpdate?.IDcard))
            {
                IsIdCardTabVisible = true;

            }
            // A null result is replaced so the bound form and UpdateUserData have an object to
            // use; Pep and PepDescription then keep their earlier values.
            if (PersonalDataUpdate == null)
            {
                PersonalDataUpdate = new PersonalDataUpdate();
                return;
            }
            // Only "D" sets the toggle; "N", null or any other value counts as not PEP.
            if (PersonalDataUpdate.StatetementPEP != null && PersonalDataUpdate.StatetementPEP == "D")
            {
                Pep = true;
                PepDescription = AppResources.da;
            }
            else
            {
                Pep = false;
                PepDescription = AppResources.ne;
            }
        }


        [RelayCommand]
        async Task OpenChangeUserData()
        {
            await Launcher.OpenAsync("https://apply.example/update-user-info");
        }

        [RelayCommand]
        async Task UpdateUserData()
        {
            try
            {
                // The MailAddress constructor throws on a malformed address, and the bare catch
                // treats any such exception as an invalid email, stopping before the phone check.
                var email = new MailAddress(PersonalDataUpdate.Email);
                HasEmailError = false;

            }
            catch
            {
                EmailError = AppResources.error_vnesete_validna_e_posta;
                HasEmailError = true;
                return;
            }
            // The number must begin with 3897, so "38970123456" passes while "070123456" fails on
            // its first character; the length check stops shorter strings before indexing.
            if (PersonalDataUpdate.CellPhoneNumber.Length < 4 ||
                PersonalDataUpdate.CellPhoneNumber[0] != '3' || PersonalDataUpdate.CellPhoneNumber[1] != '8' ||
                PersonalDataUpdate.CellPhoneNumber[2] != '9' || PersonalDataUpdate.CellPhoneNumber[3] != '7')
            {
                HasPersonalNumberError = true;
                PersonalNumberError = AppResources.telefonski_broj_format;
                return;
            }
            else
            {
                HasPersonalNumberError = false;

            }


            // Writes the toggle back as the same letters init reads, "D" or "N".
            if (Pep)
            {
                PersonalDataUpdate.StatetementPEP = "D";

            }
            else
            {
                PersonalDataUpdate.StatetementPEP = "N";

            }
            // Saved under "ChangePersonalData" before navigating, to be read by the next step.
            await SecureStorage.SetAsync("ChangePersonalData", JsonConvert.SerializeObject(PersonalDataUpdate));
            await _navigationService.NavigateToAsync("ChangePersonalDataOtpView", new Dictionary<string, object> { { "NewEmail", PersonalDataUpdate.Email } });

        }




    }
}
