using Microsoft.Maui.Controls;

namespace Jalleria.ContentViews;

/// <summary>
/// A payment card as the card lists show it: the product, the masked number and the holder of the
/// MobileApi.PersonCard it is bound to.
/// </summary>
public class CreditCard : ContentView
{
	public CreditCard()
	{
		var productName = new Label { FontAttributes = FontAttributes.Bold };
		productName.SetBinding(Label.TextProperty, "ProductName");

		// Pan holds the card number's last four digits.
		var pan = new Label();
		pan.SetBinding(Label.TextProperty, new Binding("Pan", stringFormat: "**** **** **** {0}"));

		var cardHolderName = new Label();
		cardHolderName.SetBinding(Label.TextProperty, "CardHolderName");

		Content = new Border
		{
			Padding = new Thickness(16),
			Content = new VerticalStackLayout { Spacing = 8, Children = { productName, pan, cardHolderName } }
		};
	}
}
