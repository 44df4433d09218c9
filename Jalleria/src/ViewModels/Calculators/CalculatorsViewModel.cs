/*
 * Fills a fixed list of three calculators and turns a tap on a list item into navigation to the
 * details page. The tapped Calculator is passed under the key that the details view model's query
 * property reads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models;
using Jalleria.Resources;
using Jalleria.Service;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels.Calculators;

public class CalculatorsViewModel : ObservableObject
{
    public ObservableCollection<Calculator> Calculators { get; set; } = new ObservableCollection<Calculator>();

    private readonly IPublicApiService _publicApiService;
    private readonly INavigationService _navigationService;

    private Command<object> tappedCommand;
    public Command<object> TappedCommand
    {
        get { return tappedCommand; }
        set { tappedCommand = value; }
    }

    public CalculatorsViewModel(IPublicApiService publicApiService, INavigationService navigationService)
    {
        _publicApiService = publicApiService;
        _navigationService = navigationService;

        TappedCommand = new Command<object>(TappedCommandMethod);
    }

    /// <summary>
    /// Clears the list before adding, so calling this again still leaves exactly three entries
    /// instead of duplicates. The bound list sees each Clear and Add through collection change
    /// notifications.
    /// </summary>
    public void initData()
    {
        this.Calculators.Clear();

        this.Calculators.Add(new Calculator()
        {
            Name = AppResources.calculator_prodazba_na_rati,
            Url = "https://cardissuer.example/kalkulator-za-kupuva-e-na-rati/"
        });

        this.Calculators.Add(new Calculator()
        {
            Name = AppResources.calculator_prodazba_na_rati_bez_kamata,
            Url = "https://cardissuer.example/kalkulator-za-kupuva-e-na-rati-bez-kamata/"
        });

        this.Calculators.Add(new Calculator()
        {
            Name = AppResources.calculator_podignuvanje_gotovina,
            Url = "https://cardissuer.example/kalkulator-za-podignuva-e-na-gotovina-na-rati/"
        });
    }


    private async void TappedCommandMethod(object obj)
    {
        // Expects Syncfusion ListView ItemTapped event arguments, whose DataItem is the Calculator
        // bound to the tapped row.
        Calculator tappedCalculator = (obj as Syncfusion.Maui.ListView.ItemTappedEventArgs).DataItem as Calculator;

        // The key "Calculator" matches the QueryProperty on CalculatorDetailsViewModel, which is
        // how that page receives the object.
        await _navigationService.NavigateToAsync("CalculatorDetailsView", new Dictionary<string, object> { { "Calculator", tappedCalculator } });
    }
}
