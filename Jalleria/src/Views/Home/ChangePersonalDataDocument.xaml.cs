/*
 * Code-behind for a content page whose whole layout comes from its paired XAML.
 */
namespace Jalleria.Views.Home;

public partial class ChangePersonalDataDocument : ContentPage
{
	public ChangePersonalDataDocument()
	{
		// Builds the XAML-declared controls; without it the page shows nothing.
		InitializeComponent();
	}
}
