using Jalleria.ViewModels;
using System;

namespace Jalleria.Views.CybeRoInfo.Actions
{
    public partial class ActionDetailsView : ContentPage
    {
        /// <summary>
        /// BindingContext is set before InitializeComponent so the Action.Html binding has its
        /// source when the XAML is first loaded.
        /// </summary>
        private readonly ActionDetailsViewModel _viewModel;
        public ActionDetailsView(ActionDetailsViewModel viewModel)
        {
            BindingContext = viewModel;
            this._viewModel = viewModel;
            InitializeComponent();
           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


        }
        private async void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // The page's own content loads in place; a link is kept out of the WebView.
            if (!e.Url.StartsWith("http"))
                return;
            e.Cancel = true;

            // Open the link in the default browser
            await Launcher.OpenAsync(e.Url);
        }
    }
}
