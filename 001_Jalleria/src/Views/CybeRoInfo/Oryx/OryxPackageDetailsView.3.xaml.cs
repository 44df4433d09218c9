using Microsoft.Maui.Controls;
using Jalleria.ContentViews;

namespace Jalleria.Views.CybeRoInfo.Oryx
{
	public partial class OryxPackageDetailsView : ContentPage
	{
		private sealed class CreditCardItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var creditCard = new CreditCard();
				// Path "." binds the card's context to the whole list item, not one of its
				// properties.
				creditCard.SetBinding(BindableObject.BindingContextProperty, new Binding("."));

				var layout = new StackLayout();
				layout.Children.Add(creditCard);
				return layout;
			}
		}
	}
}
