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
	private readonly INavigationService _navigationService;
	private readonly string _personId;
	private readonly string _pan;

	public ConfirmModalPage(string displayLabel, INavigationService navigationService, string personId, string pan)
	{
		_navigationService = navigationService;
		_personId = personId;
		_pan = pan;

		var yesButton = new Button { Text = AppResources.da };
		yesButton.Clicked += OnActivateClicked;

		var noButton = new Button { Text = AppResources.ne };
		noButton.Clicked += OnNotNowClicked;

		Content = new VerticalStackLayout
		{
			Padding = new Thickness(20),
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center,
			Children = { new Label { Text = displayLabel, HorizontalTextAlignment = TextAlignment.Center }, yesButton, noButton }
		};
	}

	private async void OnActivateClicked(object sender, EventArgs e)
	{
		await Navigation.PopModalAsync();
		await _navigationService.NavigateToAsync("CardActivationView", new Dictionary<string, object>
		{
			{ "PersonId", _personId },
			{ "Last4", _pan }
		});
	}

	private async void OnNotNowClicked(object sender, EventArgs e) => await Navigation.PopModalAsync();
}
