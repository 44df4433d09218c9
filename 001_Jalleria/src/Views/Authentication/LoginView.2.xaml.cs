using Jalleria.ViewModels.Authentication;
using Syncfusion.Maui.ListView;

namespace Jalleria.Views.Authentication;

public partial class LoginView : ContentPage
{
	public LoginView(LoginViewModel bindingContext)
	{
		InitializeComponent();

		BindingContext = bindingContext;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		Shell.SetNavBarIsVisible(this, false);
	}

    
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the hardware back button never leaves
        // this screen.
        return true;
    }

	private DataTemplate CreateLanguagesTemplate()
	{
		return new DataTemplate(() =>
		{
			var languagesList = new SfListView
			{
				AutoFitMode = AutoFitMode.Height,
				ItemTemplate = CreateLanguageItemTemplate()
			};
			// These paths resolve against whatever binding context the created view inherits.
			languagesList.SetBinding(SfListView.ItemsSourceProperty, "Languages");
			languagesList.SetBinding(SfListView.TapCommandProperty, "TappedCommand");

			var languagesStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(5),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			languagesStack.Children.Add(languagesList);

			// The page's own "Frame1" style wins; otherwise the application's is used, whose
			// indexer throws if the key is missing there too.
			var languagesFrame = new Frame
			{
				Style = Resources.TryGetValue("Frame1", out var frameStyle)
					? (Style)frameStyle
					: (Style)Application.Current.Resources["Frame1"],
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Content = languagesStack
			};

			var container = new StackLayout
			{
				Padding = new Thickness(5),
				Orientation = StackOrientation.Vertical
			};
			container.Children.Add(languagesFrame);

			return container;
		});
	}
}
