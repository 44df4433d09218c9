/*
 * Backs a push notification details page. The notification arrives as a Shell query parameter, and
 * its HTML body is wrapped into a full page for a web view. The first opening of an unseen
 * notification is reported back as click feedback. UpdateFeedbackForNotification and
 * PrepareHtmlContent both read Notification, so it must be set before either is called.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Dto.PushNotifications;
using Jalleria.Models.PushNotifications;
using Jalleria.Service;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Jalleria.ViewModels.Home;

[QueryProperty(nameof(Notification), nameof(Notification))]
public partial class PushNotificationDetailsViewModel : ObservableObject
{
    [ObservableProperty]
    private PushNotificationDetails _notification;

    [ObservableProperty]
    private string _htmlContent;

    private readonly IZallazoService _zallazoService;

    public PushNotificationDetailsViewModel(IZallazoService zallazoService)
    {
        _zallazoService = zallazoService;
    }

    public async Task UpdateFeedbackForNotification()
    {
        // Feedback is sent only for notifications not yet marked seen; this method does not set
        // IsSeen itself.
        if (!Notification.IsSeen)
        {
            var accessToken = SecureStorage.GetAsync("AccessToken").Result;

            var loginResponseDto = JsonConvert.DeserializeObject<global::MobileApi.LoginJwtResponseDto>(accessToken);

            // Platform code 1 is sent for every device except Android, which sends 2.
            var platform = 1;
            if(DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                platform = 2;
            }

            PushNotificationFeedbackRequest request = new PushNotificationFeedbackRequest()
            {
                CampaignId = Notification.CampaignId,
                PersonId = loginResponseDto.PersonId,
                Platform = platform
            };       

            await _zallazoService.SendPushNotificationClickFeedback(request);
        }
    }

    public void PrepareHtmlContent()
    {
        // Removing target="_blank" makes links open in the same view, so a tap navigates the web
        // view itself rather than requesting a new window.
        string newString = Notification.Content.Replace("target=\"_blank\"", "");

        HtmlContent = $@"
                <html>
                    <head>
                      <meta name='viewport' content='initial-scale=1.0, maximum-scale=1.0, user-scalable=no, width=device-width' />
                      <style>
                        html, body {{
                          height: 100%;
                 
                          background: linear-gradient(to bottom, #00796B 0%, #48A9A6 100%);
                          color: white;
                        }}
                      </style>
                    </head>
                    <body>
                      {newString}
                  <script>
                    window.onload = function() {{
                      // Grab the tallest of body or document
                      var h = Math.max(
                        document.body.scrollHeight,
                        document.documentElement.scrollHeight
                      );
                      // Navigate to our custom scheme with the height
                      window.location.href = 'app://resize?height=' + h;
                    }};
                  </script>
                    </body>
                </html>";

    }

}
