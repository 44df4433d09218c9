using Jalleria.Config;
using Jalleria.Teldatec.Views;
using Jalleria.Resources.Languages;

namespace Jalleria.Views.Home;

public partial class TransactionsView : ContentPage
{
	public TransactionsView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The factory runs once per row, so each row builds its own band and icon instead of sharing
	/// views.
	/// </summary>
	private static DataTemplate CreateEditActionTemplate()
	{
		return new DataTemplate(() =>
		{
			var icon = new Image
			{
				BackgroundColor = Colors.Transparent,
				HeightRequest = 25,
				WidthRequest = 25,
				Source = ImageSource.FromFile("pencil.png")
			};

			var iconHolder = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			iconHolder.Children.Add(icon);

			// The 50-high band sits vertically centred in whatever height the root receives.
			var band = new Grid
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Background = new SolidColorBrush(Color.FromArgb("#EDB732")),
				HeightRequest = 50
			};
			band.Children.Add(iconHolder);

			var root = new Grid();
			root.Children.Add(band);
			return root;
		});
	}
}
