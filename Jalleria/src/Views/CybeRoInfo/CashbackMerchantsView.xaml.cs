/*
 * MAUI page code-behind whose constructor just builds the XAML-declared layout.
 */
using Microsoft.Maui.Controls;

namespace Jalleria.Views.CybeRoInfo;

public partial class CashbackMerchantsView : ContentPage
{
	public CashbackMerchantsView()
	{
		InitializeComponent();
	}
}
