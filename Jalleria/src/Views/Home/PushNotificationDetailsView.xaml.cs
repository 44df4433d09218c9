using Jalleria.ViewModels.Home;
using Microsoft.Maui.Devices;
using System.Globalization; // Import za CultureInfo.InvariantCulture
using Microsoft.Maui.ApplicationModel;
using System.Web;

namespace Jalleria.Views.Home
{
    public partial class PushNotificationDetailsView : ContentPage
    {
        private readonly PushNotificationDetailsViewModel _viewModel;
        public PushNotificationDetailsView(PushNotificationDetailsViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            _viewModel = viewModel;

            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                HtmlWebView.Navigating += OnNavigating;
            }

            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                // iOS measures the content after each load instead of relying on a resize message
                // from the page.
                HtmlWebView.Navigated += HtmlWebView_Navigated;
            }
        }


        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // A notification that could not be found arrives as null and leaves the page empty.
            if (_viewModel.Notification == null) return;
            _viewModel.PrepareHtmlContent();
            // This runs on every appearance, so returning to the page records the view again.
            await _viewModel.UpdateFeedbackForNotification();
        }

        // Metoda za hvatanje šeme "app://resize" za Android
        private async void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Each navigation request on Android passes through here; Uri throws on a relative or
            // malformed URL, so this handler only tolerates absolute addresses.
            var url = new Uri(e.Url);

            // Provera da li je to naša specijalna poruka za promenu visine
            if (url.Scheme == "app" && url.Host == "resize")
            {
                e.Cancel = true; // Poništi navigaciju da se ne bi stvarno učitala nova stranica

                // A missing or non-numeric height leaves the current HeightRequest unchanged.
                var heightString = HttpUtility.ParseQueryString(url.Query)["height"];
                if (int.TryParse(heightString, out int newHeight))
                {
                    // Postavi novu visinu na WebView
                    HtmlWebView.HeightRequest = newHeight + 50;
                }
            }
            else
                if (url.Scheme.Equals("http", StringComparison.OrdinalIgnoreCase) ||
                    url.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
            {
                // Web links open in the external browser instead of replacing the notification
                // body inside the web view.
                e.Cancel = true; // poništi interni prikaz
                await Launcher.OpenAsync(url); // otvori u default web browseru
            }
            else
            {
                // Other schemes, including the initial load of the bound HTML, must proceed or the
                // content never appears.
                e.Cancel = false; // pusti ostale linkove ili resurse normalno
            }
        }
        private async void HtmlWebView_Navigated(object sender, WebNavigatedEventArgs args)
        {
            try
            {
                // Izvrši JavaScript za dobijanje visine sadržaja
                var heightString = await HtmlWebView.EvaluateJavaScriptAsync("Math.max(document.body.scrollHeight, document.documentElement.scrollHeight).toString();");

                // Invariant culture keeps parsing of the JavaScript number independent of the
                // device's decimal separator.
                if (double.TryParse(heightString, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out var height))
                {
                    // Postavljanje visine WebView-a
                    HtmlWebView.HeightRequest = height + 50; // Uvećavamo da bude bezbedno
                }
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert("", Jalleria.Resources.AppResources.nastana_greska, "Ok");

            }
        }
    }
}
