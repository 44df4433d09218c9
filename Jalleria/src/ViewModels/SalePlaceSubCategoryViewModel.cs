/*
 * Receives a subcategory list and a category as Shell navigation query parameters. When a list
 * item is tapped, it navigates to the sale places view and passes the tapped subcategory's Id
 * under "SubcategoryId".
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models;
using Jalleria.Models.SalePlaces;
using Jalleria.Service;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;

namespace Jalleria.ViewModels;

[QueryProperty(nameof(Subcategories), "Subcategories")]
[QueryProperty(nameof(Category), "Category")]
public partial class SalePlaceSubCategoryViewModel : ObservableObject
{
    /// <summary>
    /// Set through the generated Subcategories property when the "Subcategories" query parameter
    /// arrives, so bound views are notified.
    /// </summary>
    [ObservableProperty]
    private List<SubCategory> _subcategories;
    [ObservableProperty]
    private Jalleria.Models.SalePlaces.Category _category;
    public Command<object> TappedCommand { get; set; }
    private readonly INavigationService _navigationService;
    public SalePlaceSubCategoryViewModel(INavigationService navigationService)
    {
         TappedCommand = new Command<object>(TappedCommandMethod);
        _navigationService = navigationService;
    }

    private async void TappedCommandMethod(object obj)
    {
        // The command parameter is expected to be the list view's ItemTappedEventArgs, with the
        // tapped SubCategory as DataItem.
        var subcategory = (obj as ItemTappedEventArgs).DataItem as SubCategory;
        await _navigationService.NavigateToAsync("SalePlacesView",
            new Dictionary<string, object>
            {
                 {"SubcategoryId", subcategory.Id},
            });
    }
}
