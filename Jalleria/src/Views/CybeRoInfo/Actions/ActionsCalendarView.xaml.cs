using Jalleria.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalleria.Views.CybeRoInfo.Actions
{
    public partial class ActionsCalendarView : ContentPage
    {
        private readonly ActionsCalendarViewModel _viewModel;
        public ActionsCalendarView(ActionsCalendarViewModel viewModel)
        {
            BindingContext = viewModel;
            this._viewModel = viewModel;
            var html = @"
                    <!DOCTYPE html>
                    <html>
                    <head>
        <meta name=""viewport"" content=""width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no"">

                        
                       <script src=""https://static.elfsight.com/platform/platform.js"" async></script>
     <script>
                document.addEventListener('click', function(event) {
                    var target = event.target;
                    if (target.tagName === 'A' && target.target === '_blank') {
                        event.preventDefault();
                        window.location.href = 'maui-app://' + encodeURIComponent(target.href);
                    }
                });
            </script>
 
                    </head>
                    <body>
                      <div class=""elfsight-app-YOUR_ELFSIGHT_WIDGET_ID"" data-elfsight-app-lazy></div>
              
                    </body>
                    </html>";
            // The markup goes to the view model rather than straight to a control, and it is set
            // before InitializeComponent runs.
            _viewModel.Html = html;
            InitializeComponent();

        }
        private async void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Any navigation without this prefix, such as the page's own load, goes ahead in the
            // WebView.
            if (e.Url.StartsWith("maui-app://"))
            {
                e.Cancel = true; // Cancel navigation in the WebView
                // The prefix is removed and the rest is unescaped, so %3A becomes ":" and %2F
                // becomes "/" and the launcher gets the plain target address.
                await Launcher.OpenAsync(Uri.UnescapeDataString(e.Url.Replace("maui-app://", "")));
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing is async void, so MoveNotSeenToSeenAsync catches its own exceptions.
            await MoveNotSeenToSeenAsync();
        }

        private async Task MoveNotSeenToSeenAsync()
        {
            try
            {
                      // Retrieve NotSeenActions from secure storage
                string notSeenActionsString = await SecureStorage.GetAsync("NotSeenActions");
                // Retrieve SeenActions from secure storage
                string seenActionsString = await SecureStorage.GetAsync("SeenActions");

                // Deserialize the JSON strings into lists of Action objects
                var notSeenActions = string.IsNullOrEmpty(notSeenActionsString) ? new List<Models.Action>() : Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Action>>(notSeenActionsString);
                // A missing key or an empty string yields a new empty list, so the first run needs
                // no stored data.
                var seenActions = string.IsNullOrEmpty(seenActionsString) ? new List<Models.Action>() : Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Action>>(seenActionsString);

                // Move all Actions from NotSeenActions to SeenActions
                seenActions.AddRange(notSeenActions);
                notSeenActions.Clear(); // Clear NotSeenActions list

                // Serialize the updated lists back to JSON
                string updatedSeenActionsString = Newtonsoft.Json.JsonConvert.SerializeObject(seenActions);
                // SeenActions is written before NotSeenActions is emptied, and AddRange keeps
                // duplicates.
                await SecureStorage.SetAsync("SeenActions", updatedSeenActionsString);

                string updatedNotSeenActionsString = Newtonsoft.Json.JsonConvert.SerializeObject(notSeenActions);
                await SecureStorage.SetAsync("NotSeenActions", updatedNotSeenActionsString);
            }
            catch (Exception ex)
            {
                // Any failure, including malformed JSON, is only written to the console and is not
                // rethrown.
                Console.WriteLine("Error in MoveNotSeenToSeenAsync: " + ex.Message);
            }
        }
    }


}
