using Jalleria.Resources;
using Jalleria.Service;
using Microsoft.Maui.Controls;

namespace Jalleria.ContentViews;

/// <summary>
/// Asks, over the page that opened it, whether to activate the card now: yes goes to the card
/// activation page for that card, no only closes.
/// </summary>
public class ConfirmModalPage : ContentPage
{
	public ConfirmModalPage(string displayLabel, INavigationService navigationService, string personId, string pan)
	{
		var yesButton = new Button { Text = AppResources.da };
		yesButton.Clicked += async (sender, e) =>
		{
			await Navigation.PopModalAsync();
			await navigationService.NavigateToAsync("CardActivationView", new Dictionary<string, object>
			{
				{ "PersonId", personId },
				{ "Last4", pan }
			});
		};

		var noButton = new Button { Text = AppResources.ne };
		noButton.Clicked += async (sender, e) => await Navigation.PopModalAsync();

		Content = new VerticalStackLayout
		{
			Padding = new Thickness(20),
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
			Children = { new Label { Text = displayLabel, HorizontalTextAlignment = TextAlignment.Center }, yesButton, noButton }
		};
	}
}
