/*
 * Sets up the app at startup and opens the right page when a push notification is tapped. The
 * constructor removes any stored access token, starts OneSignal, applies the saved language,
 * builds the shell, and on first run wipes stored preferences and secure values. Tap handling
 * shares state with the rest of the app through secure storage keys. It reads "AccessToken" and
 * writes "Campaign", "Notification" and "SeenActions". With a campaign id, it opens campaign
 * details for the signed-in person. Without one, it opens the actions calendar or a news item.
 */
using Jalleria.Models;
using Jalleria.Models.PushNotifications;
using Jalleria.Service;
using Jalleria.ViewModels;
using MobileApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core;
using OneSignalSDK.DotNet.Core.Debug;
using OneSignalSDK.DotNet.Core.Notifications;

namespace Jalleria
{
    public partial class App : Application
    {
        /// <summary>
        /// Injected services, used only by the notification tap handler.
        /// </summary>
        private INavigationService _navigationService;
        private IPublicApiService _publicApiService;
        private IZallazoService _bluzoneService;
        /// <summary>
        /// Preferences flag whose presence means the one-time wipe has already run.
        /// </summary>
        private const string FirstRunKey = "HasClearedSecureStorage";

        /// <summary>
        /// Steps run in order: license, XAML components, token removal, push setup, first-launch
        /// cleanup, language, shell, then the one-time wipe.
        /// </summary>
        public App(INavigationService navigationService, IPublicApiService publicApiService, AppShellViewModel appShellViewModel, IZallazoService zallazoService, ILocalizationService localizationService)
        {
            _navigationService = navigationService;
            _bluzoneService = zallazoService;
            _publicApiService = publicApiService;
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            
            InitializeComponent();

            // Removes the token on every start, so a tap arriving before sign-in takes the
            // no-token branch of the handler.
            RemoveTokenOnAppClose();

            OneSignal.Debug.LogLevel = LogLevel.VERBOSE;
            OneSignal.Initialize("YOUR_ONESIGNAL_APP_ID");
            OneSignal.Notifications.RequestPermissionAsync(true);
            OneSignal.Notifications.Clicked += Notifications_Clicked;
            SecureStorage.SetAsync("applicationStarts", "true");
            // Only on the very first launch of this install are the seen and unseen action lists
            // dropped.
            if (VersionTracking.IsFirstLaunchEver)
            {
                SecureStorage.Remove("NotSeenActions");
                SecureStorage.Remove("SeenActions");
            }

            // The saved language is applied before the shell reads its texts.
            localizationService.InitializeLanguage();
            MainPage = new AppShell(appShellViewModel);
            ClearSecureStorageIfNeeded();
        }
        
        /// <summary>
        /// Runs its body only while FirstRunKey is absent, so the wipe happens once and later
        /// starts skip it.
        /// </summary>
        private void ClearSecureStorageIfNeeded()
        {
            if (!Microsoft.Maui.Storage.Preferences.ContainsKey(FirstRunKey))
            {
                var keys = new[]
                {
                    "CardActivated",
                    "FromCashback",
                    "BlockCard",
                    "UnblockCard",
                    "AccountId",
                    "Pan",
                    "PersonId",
                    "AccessToken",
                    "Username",
                    "Password",
                    "Pin",
                    "Biometric"
                };

                // The preferences are cleared before the flag is set; the other order would erase
                // the flag and repeat the wipe on every start.
                Microsoft.Maui.Storage.Preferences.Clear();
                foreach (var key in keys)
                {
                    SecureStorage.Remove(key);
                }
                Microsoft.Maui.Storage.Preferences.Set(FirstRunKey, true);
            }
        }

        /// <summary>
        /// Runs as an async void event handler, so exceptions from the awaited calls are not
        /// returned to OneSignal.
        /// </summary>
        private async void Notifications_Clicked(object sender, NotificationClickedEventArgs e)
        {
            var messageBody = e.Notification.Body;
            // A notification that carries no data opens nothing.
            if (e.Notification.AdditionalData == null)
                return;
            if (e.Notification.AdditionalData.ContainsKey("campaignId"))
            {
                var token = await SecureStorage.GetAsync("AccessToken");

                if (token != null)
                {
                    // The stored token is JSON for a LoginJwtResponseDto, and its PersonId selects
                    // whose campaign push is fetched.
                    var jwtToken = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
                    var pushDetails = await _bluzoneService.GetPushNotificationsForCampaignAsync(jwtToken.PersonId, e.Notification.AdditionalData["campaignId"].ToString());

                    // The gateway answers no details for a campaign it does not know.
                    if (pushDetails != null)
                        await _navigationService.NavigateToAsync("PushNotificationDetailsView", new Dictionary<string, object>
                        {
                            {"Notification", pushDetails }
                        });
                }
                else
                {
                    // With no signed-in user, the campaign id is saved under "Campaign" instead of
                    // navigating.
                    await SecureStorage.SetAsync("Campaign", e.Notification.AdditionalData["campaignId"].ToString());
                }
            }
            else
            {
                // With no campaignId, the payload is read by position: the second entry is the
                // notification type and the first is the item id, so the sender must keep that key
                // order. Without both entries there is nothing to open.
                if (e.Notification.AdditionalData.Count < 2)
                    return;
                string notificationType = e.Notification.AdditionalData.ToList()[1].Value.ToString(); 
                string id = e.Notification.AdditionalData.ToList()[0].Value.ToString();
              
                // The flag is written before either branch, so it is set even when no news item
                // matches.
                await SecureStorage.SetAsync("Notification", "true");

                // Only type "1" opens the actions calendar; every other value is looked up as a
                // news id.
                if (notificationType == "1")
                {
                    // Fetches the current actions and stores them as JSON under "SeenActions",
                    // replacing any earlier list.
                    var serializedSeenActions = JsonConvert.SerializeObject(await _publicApiService.GetActions());
                    await SecureStorage.SetAsync("SeenActions", serializedSeenActions);

                    await Shell.Current.GoToAsync("/ActionsCalendarView");
                }
                else
                {
                    var newsList = await _publicApiService.GetNews();

                    // If no news item matches the id, nothing is opened.
                    News news = newsList.Find(x =>
                    {
                        // Ids are compared as text, so a news Id of 42 matches the payload value
                        // "42".
                        return x.Id.ToString() == id;
                    });

                    if (news != null)
                        await _navigationService.NavigateToAsync("NewsDetailsView", new Dictionary<string, object>
                        {
                            {"News", news }
                        });
                }
            }

        }

        /// <summary>
        /// Despite the name, this is called from the constructor, so it runs at startup.
        /// </summary>
        private void RemoveTokenOnAppClose()
        {
            SecureStorage.Remove("AccessToken");
        }
    }
}
