/*
 * Uses the injected view model as the page's binding context. On each appearance it listens for
 * Shell navigation, awaits the view model's data fetch, then sets two flags on it. While
 * listening, navigation landing on this page hides, shows and refreshes the categories list.
 * Leaving the page stops the listening.
 */
using Jalleria.ViewModels;
using Newtonsoft.Json;
namespace Jalleria.Views.CybeRoInfo

{
    public partial class SalePlaceCategoriesView : ContentPage
    {
        private readonly SalePlaceCategoriesViewModel viewModel;
        public SalePlaceCategoriesView(SalePlaceCategoriesViewModel viewModel)
	{
            BindingContext = this.viewModel = viewModel;
      
            InitializeComponent();
            
          
        }
        private void OnShellNavigated(object sender, ShellNavigatedEventArgs e)
        {
            // Navigation to other pages also raises this event, so only arrivals at this page
            // refresh the list.
            if (Shell.Current.CurrentPage == this)
            {
                CategoriesList.IsVisible = false;
                CategoriesList.IsVisible = true;
                CategoriesList.RefreshView();
            }
        }
       
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            Shell.Current.Navigated -= OnShellNavigated;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed on each appearance, since OnDisappearing unsubscribes before the return
            // that the handler is for.
            Shell.Current.Navigated += OnShellNavigated;
         
             await viewModel.fetchData();
           // These flags change only after fetchData completes; if it throws, they keep their
           // previous values.
           viewModel.IsActive = false;
            viewModel.IsActiveStackLayout = true;

        }
    }
}
