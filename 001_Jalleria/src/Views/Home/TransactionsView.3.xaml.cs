using Jalleria.ViewModels.Home;
using Jalleria.Services;
using Jalleria.Models.Home;
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

#if ANDROID
using AndroidX.Core.Content;
using Android.Content.PM;
using Android;
#endif

namespace Jalleria.Views.Home;

public partial class TransactionsView : ContentPage
{
    #region Services & ViewModel

    private readonly NavigationService _navigationService;

    public TransactionsViewModel ViewModel { get; }

    #endregion

    #region Constructor & Life cycle

    public TransactionsView()
    {
        InitializeComponent();

        // Resolve dependencies from DI
        _navigationService = ResolveRequired<NavigationService>();
        ViewModel = ResolveRequired<TransactionsViewModel>();

        BindingContext = ViewModel;

        // Ensure the listview is reset/unselected even if items are reused or selection was left over.
        NavigationListView.SelectionChanged += (s, e) =>
        {
            NavigationListView.SelectedItem = null;
        };
    }

    private T ResolveRequired<T>() where T : notnull
    {
        var provider = Application.Current?.Handler?.MauiContext?.Services;
        if (provider == null)
            throw new InvalidOperationException("Dependency injection container is not available.");
        return provider.GetRequiredService<T>();
    }

    #endregion


    #region Event Handlers

    private async void OnItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        if (e.DataItem is not TransactionDetails item || e.ItemType != Syncfusion.Maui.ListView.ItemType.Record)
            return;

        var control = NavigationListView;
        if (control.SelectionMode != Syncfusion.Maui.ListView.SelectionMode.None
            && !control.SelectionController.IsSelectionChanged)
        {
            if (control.SelectionMode == Syncfusion.Maui.ListView.SelectionMode.Single)
                control.SelectedItem = null;

            if (!this.ViewModel.IsBusy)
            {
                this.ViewModel.IsBusy = true;

                await Navigation.PushAsync(new TransactionDetailsView(item.Id));

                this.ViewModel.IsBusy = false;
            }
        }
    }

    #endregion

    #region Templates

    private static DataTemplate CreateGroupHeaderTemplate()
    {
        return new DataTemplate(() =>
        {
            var label = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                TextColor = Colors.White,
                HeightRequest = 30,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            label.SetBinding(Label.TextProperty, "Key");

            var layout = new StackLayout
            {
                Background = new SolidColorBrush(Color.FromArgb("#017078"))
            };
            layout.Children.Add(label);

            return new ViewCell { View = layout };
        });
    }

    #endregion
}
