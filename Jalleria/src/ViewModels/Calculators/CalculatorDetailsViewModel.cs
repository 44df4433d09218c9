/*
 * Bindable state for a calculator details page: the Calculator arrives as a Shell query parameter,
 * alongside an HTML node, a URL and a visibility flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models;
using HtmlAgilityPack;

namespace Jalleria.ViewModels.Calculators;

[QueryProperty(nameof(Calculator), nameof(Calculator))]
public partial class CalculatorDetailsViewModel : ObservableObject
{
    [ObservableProperty]
    private Calculator _calculator;

    [ObservableProperty]
    private HtmlNode _content;

    [ObservableProperty]
    private bool _isCalculatorVisible;

    [ObservableProperty]
    private string _url;
}
