/*
 * First step of PIN setup: it collects four digits and, on the fourth, passes them to Pin2View as
 * "FirstPin", where Pin2ViewModel compares them with a second entry. Nothing is stored here.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Common;
using Jalleria.Models.Cards;
using Jalleria.Service;
using Newtonsoft.Json;
using MobileApi;
using Syncfusion.Maui;
using Syncfusion.Maui.Popup;

namespace Jalleria.ViewModels;

public partial class PinViewModel : ObservableObject
{
	[ObservableProperty]
	private string _pin = "";
	private readonly INavigationService _navigationService;

	public PinViewModel( INavigationService navigationService)
	{
		_navigationService = navigationService;
	}
	[RelayCommand]
	public async Task UserEndTheCode()
	{
		await _navigationService.NavigateToAsync("Pin2View", new Dictionary<string, object>() { { "FirstPin", Pin } });
	}
	[RelayCommand]
	private async Task NumberClicked(string number)
	{
		if (Pin.Length < 4)
		{
			Pin += number;
		}
		if (Pin.Length == 4)
		{
			await UserEndTheCode();
		}
	}
	[RelayCommand]
	private void DeleteCharacter()
	{
		if (!string.IsNullOrEmpty(Pin))
		{
			// Drops the last digit, so "123" becomes "12". The empty check keeps the index from
			// being -1.
			Pin = Pin.Remove(Pin.Length - 1);
		}
	}
}
