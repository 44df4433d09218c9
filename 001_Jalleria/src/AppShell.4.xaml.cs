using Jalleria.Resources;

namespace Jalleria;

public partial class AppShell : Shell
{
	public AppShell()
	{
		try
		{
			InitializeComponent();
		}
		catch (Exception ex)
		{
			Console.WriteLine("[AppShell] Uncaught exception in InitializeComponent");
		}

		// A separate try block lets model setup run even when InitializeComponent throws.
		try
		{
			populateModel();
			setTempValues();
		}
		catch (Exception e)
		{
			Console.WriteLine("**D**" + e.StackTrace);
		}
	}

	/// <summary>
	/// Each read builds a new DataTemplate, and its factory creates a fresh layout and label every
	/// time the template is instantiated.
	/// </summary>
	internal static DataTemplate ProfilePictureSuccessTemplate => new DataTemplate(() =>
	{
		var layout = new StackLayout
		{
			Padding = new Thickness(20, 5, 20, 30),
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.CenterAndExpand
		};

		layout.Children.Add(new Label
		{
			VerticalOptions = LayoutOptions.CenterAndExpand,
			VerticalTextAlignment = TextAlignment.Center,
			FontSize = 15,
			FontAttributes = FontAttributes.Bold,
			Text = AppResources.success_profile_picture,
			Margin = new Thickness(0, 0, 0, 10)
		});

		return layout;
	});

	private void populateModel()
	{
        
	}

	private void setTempValues()
	{
      
    }
}
