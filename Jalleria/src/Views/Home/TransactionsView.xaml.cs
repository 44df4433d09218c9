/*
 * Shows the transactions in a chosen date range as a list grouped by date, with a shimmer
 * placeholder while data loads and two dialog date pickers for the range. The constructor builds
 * the whole page in code through InitializeComponent, then listens for view-model changes, adds
 * grouping to the list's data source and seeds a default range. Picker selections write each date
 * and its text into the view model at once, while the OK buttons close the picker and run the same
 * fetch cycle as OnAppearing: hide the list, show the shimmer, await fetchData, then reverse both.
 * Each change to IsListVisible posts a list refresh to the main thread. Swiping an editable row to
 * its end opens an instalment pop-up, whose content and row views come from the two nested
 * template classes.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Jalleria.ViewModels.Home;
using MobileApi;
using Jalleria.Extensions;
using Jalleria.Resources;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Shimmer;
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Internals;

namespace Jalleria.Views.Home
{
    public partial class TransactionsView : ContentPage
    {
        /// <summary>
        /// The same instance is the page's BindingContext. Every binding below resolves against it,
        /// and the handlers write to it directly.
        /// </summary>
        private readonly TransactionsViewModel _viewModel;

        /// <summary>
        /// These fields are assigned only in InitializeComponent, so the constructor and all
        /// handlers rely on it having run first.
        /// </summary>
        private SfDatePicker datepickerFrom;
        private SfDatePicker datepickerTo;
        private SfShimmer Shimmer;
        private SfListView listView;
        private DataTemplate EndSwipeTemplate;
        /// <summary>
        /// Opened and closed through its two-way IsOpen binding to IsInstallmentPopupOpen; no code
        /// in this page sets IsOpen directly.
        /// </summary>
        private SfPopup InstallmentPopup;

        /// <summary>
        /// The order of steps matters: the binding context, then the UI, then the subscription,
        /// grouping and default dates.
        /// </summary>
        public TransactionsView(TransactionsViewModel viewModel)
        {
            // Set before InitializeComponent so the bindings created there resolve against the
            // view model as soon as they are made.
            BindingContext = viewModel;
            _viewModel = viewModel;
            // Must run before the following lines, which use listView and the DataSource that
            // InitializeComponent creates; moving it later would make listView null there.
            InitializeComponent();
            // From here on, every change to IsListVisible posts a visibility update and list
            // refresh. Each fetch cycle changes it twice.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Transactions are grouped by the string form of TransactionDate, so items whose dates
            // differ only in time of day fall into separate groups.
            this.listView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor() { PropertyName = "Name",KeySelector= item => { return (item as TransactionElement).TransactionDate.ToString(); } });

            // Default range runs from one month back to yesterday; today is left out of the
            // initial range.
            _viewModel.DateFrom = DateTime.Now.AddMonths(-1);
            // The buttons bind to the text properties, not the dates, so both must be set. For
            // example, if today is 15 March, the range is 15 February to 14 March. On 31 March,
            // AddMonths(-1) clamps to the last day of February.
            _viewModel.DateFromText = DateTime.Now.AddMonths(-1).ToCommonFormatString();
            _viewModel.DateTo = DateTime.Now.AddDays(-1);
            _viewModel.DateToText = DateTime.Now.AddDays(-1).ToCommonFormatString();
        }

        /// <summary>
        /// async void: the base call and the flags run before the first await, and the flags are
        /// restored only after fetchData completes.
        /// </summary>
        protected override async void OnAppearing()
        {
            // OnAppearing runs every time the page is shown again, so returning to this page
            // reloads the list for the current range.
            base.OnAppearing();
            // IsActive shows the loading state while the list is hidden; both are reversed once
            // the fetch returns.
            _viewModel.IsActive = true;
            _viewModel.IsListVisible = false;

            // No dates are passed, so any range used has to come from view-model state, which the
            // constructor and picker handlers have already set.
            await _viewModel.fetchData();

            _viewModel.IsActive = false;
            _viewModel.IsListVisible = true;
        }

        /// <summary>
        /// Fires while the wheel moves, before OK. The stored date changes immediately, but nothing
        /// reloads until OK is pressed.
        /// </summary>
        public void OnFromDateSelectionChanged(object sender, Syncfusion.Maui.Picker.DatePickerSelectionChangedEventArgs e)
        {
            // NewValue is nullable; .Value throws if the picker reports no selection.
            _viewModel.DateFrom = e.NewValue.Value;
            // The text is taken from the stored DateFrom rather than from e, so the button label
            // always matches the value held.
            _viewModel.DateFromText = _viewModel.DateFrom.ToCommonFormatString();
        }

        /// <summary>
        /// The same as the From handler, for the end of the range.
        /// </summary>
        public void OnToDateSelectionChanged(object sender, Syncfusion.Maui.Picker.DatePickerSelectionChangedEventArgs e)
        {
            _viewModel.DateTo = e.NewValue.Value;
            _viewModel.DateToText = _viewModel.DateTo.ToCommonFormatString();
        }

        private void DateFromPicker_Clicked(object sender, EventArgs e)
        {
            // The From picker is reset to the current DateFrom before opening; the To picker keeps
            // whatever it last showed.
            this.datepickerFrom.SelectedDate = _viewModel.DateFrom;
            // Opening alone is not enough: the OK handler hides the picker after closing it, so
            // IsVisible has to be set back to true each time.
            this.datepickerFrom.IsOpen = true;
            this.datepickerFrom.IsVisible = true;
        }

        private void DateToPicker_Clicked(object sender, EventArgs e)
        {
            // No SelectedDate is assigned here, so the To wheel opens at its last position even if
            // DateTo was changed elsewhere.
            this.datepickerTo.IsOpen = true;
            this.datepickerTo.IsVisible = true;
        }

        /// <summary>
        /// Confirming the To date closes and hides the dialog, then runs the same loading cycle as
        /// OnAppearing to reload with the new range.
        /// </summary>
        private async void OnDatePicker2OkButtonClicked(object sender, EventArgs e)
        {
            this.datepickerTo.IsOpen = false;
            this.datepickerTo.IsVisible = false;

            // The shimmer turns on and the list hides before the await, so the old rows are not
            // shown while the new range loads.
            _viewModel.IsActive = true;
            _viewModel.IsListVisible = false;

            await _viewModel.fetchData();

            _viewModel.IsActive = false;
            _viewModel.IsListVisible = true;
        }

        private void OnDatePicker2CancelButtonClicked(object sender, EventArgs e)
        {
            // Cancel only closes the picker, leaving it visible, and does not fetch; the date
            // already pushed by selection change stays in the view model.
            this.datepickerTo.IsOpen = false;
        }

        /// <summary>
        /// Mirrors the To OK handler for the start date. The fetch uses whatever end date the view
        /// model holds.
        /// </summary>
        private async void OnDatePicker1OkButtonClicked(object sender, EventArgs e)
        {
            this.datepickerFrom.IsOpen = false;
            this.datepickerFrom.IsVisible = false;

            _viewModel.IsActive = true;
            _viewModel.IsListVisible = false;

            await _viewModel.fetchData();

            _viewModel.IsActive = false;
            _viewModel.IsListVisible = true;
        }


        /// <summary>
        /// As with the To picker, a From date already picked on the wheel stays in the view model
        /// after Cancel.
        /// </summary>
        private void OnDatePicker1CancelButtonClicked(object sender, EventArgs e)
        {
            this.datepickerFrom.IsOpen = false;
        }

        /// <summary>
        /// Wired to SwipeStarting. Cancelling here stops the swipe before it begins, so the edit
        /// template never shows for rows that are not editable. For example, an editable value of 0
        /// cancels the swipe.
        /// </summary>
        private void OnSwipeStarted(object sender, Syncfusion.Maui.ListView.SwipeStartingEventArgs e)
        {
            // Only items with editable equal to 1 can be swiped; a null or non-transaction item is
            // cancelled as well.
            if((e.DataItem as TransactionElement)?.editable != 1)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs when the swipe ends, whether or not it passed SwipeThreshold. The offset sign
        /// decides which side was revealed.
        /// </summary>
        private void OnListViewSwipeEnded(object sender, Syncfusion.Maui.ListView.SwipeEndedEventArgs e)
        {
            // Only a negative offset, the side that shows the end swipe template, opens the
            // installment popup, and the swipe is reset afterwards.
            if (e.Offset < 0)
            {
                // The as-cast yields null for any item that is not a TransactionElement, and the
                // null check then skips it.
                var item = e.DataItem as TransactionElement;
                if(item != null)
                {
                    _viewModel.OpenInstallmentPopup(item);
                    // Resets the row after the pop-up is asked to open, so the row returns to rest
                    // and the next swipe starts from zero offset.
                    this.listView.ResetSwipeItem(false);
                }
            }
        }

        /// <summary>
        /// Builds the page in code. The filter row sits in grid row 0, and the shimmer and list
        /// share row 1; their IsVisible bindings to IsActive and IsListVisible let the fetch cycle
        /// show one at a time. The list gets a fresh DataSource here, and the constructor's group
        /// descriptor is added to that object. All six fields are assigned here, and the pop-up is
        /// added last to the same root grid.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "TransactionsView";

            var titleLabel = new Label { Text = AppResources.transakcii };
            if (Application.Current?.Resources.TryGetValue("ViewTitle", out var titleStyle) == true)
            {
                titleLabel.Style = titleStyle as Style;
            }
            Shell.SetTitleView(this, titleLabel);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)
                }
            };

            var filterLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10)
            };
            Grid.SetRow(filterLayout, 0);

            filterLayout.Children.Add(new Label
            {
                Text = AppResources.period,
                Margin = new Thickness(10),
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12
            });

            var fromLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            fromLayout.Children.Add(new Label
            {
                Text = AppResources.odString,
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center
            });

            var fromButton = new SfButton
            {
                Background = new SolidColorBrush(Colors.White),
                StrokeThickness = 1,
                BackgroundColor = Colors.Transparent,
                TextColor = Colors.Black,
                Margin = new Thickness(4, 0, 0, 0),
                HeightRequest = 35,
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            fromButton.SetBinding(SfButton.TextProperty, new Binding("DateFromText"));
            fromButton.Clicked += DateFromPicker_Clicked;
            fromLayout.Children.Add(fromButton);
            filterLayout.Children.Add(fromLayout);

            filterLayout.Children.Add(new Label
            {
                Text = AppResources.doString,
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center
            });

            datepickerFrom = new SfDatePicker();
            ConfigureDatePicker(datepickerFrom);
            datepickerFrom.SelectionChanged += OnFromDateSelectionChanged;
            datepickerFrom.CancelButtonClicked += OnDatePicker1CancelButtonClicked;
            datepickerFrom.OkButtonClicked += OnDatePicker1OkButtonClicked;
            filterLayout.Children.Add(datepickerFrom);

            datepickerTo = new SfDatePicker();
            ConfigureDatePicker(datepickerTo);
            datepickerTo.SelectionChanged += OnToDateSelectionChanged;
            datepickerTo.OkButtonClicked += OnDatePicker2OkButtonClicked;
            datepickerTo.CancelButtonClicked += OnDatePicker2CancelButtonClicked;
            filterLayout.Children.Add(datepickerTo);

            var toButton = new SfButton
            {
                Background = new SolidColorBrush(Colors.White),
                StrokeThickness = 1,
                Margin = new Thickness(4, 0, 10, 0),
                HeightRequest = 35,
                WidthRequest = 100,
                TextColor = Colors.Black,
                VerticalOptions = LayoutOptions.Center
            };
            toButton.SetBinding(SfButton.TextProperty, new Binding("DateToText"));
            toButton.Clicked += DateToPicker_Clicked;
            filterLayout.Children.Add(toButton);

            rootGrid.Children.Add(filterLayout);

            Shimmer = new SfShimmer
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Type = ShimmerType.SquarePersona,
                RepeatCount = 8,
                Padding = new Thickness(20),
                Fill = new SolidColorBrush(Color.FromArgb("#E7E7E7")),
                InputTransparent = true
            };
            Grid.SetRow(Shimmer, 1);
            Shimmer.SetBinding(SfShimmer.IsActiveProperty, new Binding("IsActive"));
            Shimmer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsActive"));
            rootGrid.Children.Add(Shimmer);

            listView = new SfListView
            {
                IsStickyGroupHeader = true,
                ItemSpacing = new Thickness(1),
                AutoFitMode = AutoFitMode.None,
                Margin = new Thickness(0, 10, 0, 10),
                ScrollBarVisibility = ScrollBarVisibility.Default,
                AllowSwiping = true,
                SwipeThreshold = 70,
                IsScrollingEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listView, 1);
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Transactions"));
            listView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListVisible"));
            listView.SetBinding(SfListView.TapCommandProperty, new Binding("NavigateToTransactionDetailsCommand"));
            listView.SwipeEnded += OnListViewSwipeEnded;
            listView.SwipeStarting += OnSwipeStarted;
            listView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView.DataSource = new Syncfusion.Maui.DataSource.DataSource();
            listView.ItemTemplate = new DataTemplate(new TransactionItemTemplate { root = this }.LoadDataTemplate);
            EndSwipeTemplate = CreateEditActionTemplate();
            listView.EndSwipeTemplate = EndSwipeTemplate;
            rootGrid.Children.Add(listView);

            InstallmentPopup = new SfPopup
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutoSizeMode = PopupAutoSizeMode.Height
            };
            InstallmentPopup.SetBinding(SfPopup.IsOpenProperty, new Binding("IsInstallmentPopupOpen", BindingMode.TwoWay));
            InstallmentPopup.SetBinding(SfPopup.HeaderTitleProperty, new Binding("SelectedTransaction.MerchantName"));

            var popupStyle = new PopupStyle
            {
                CornerRadius = new CornerRadius(10),
                HeaderFontFamily = "Montserrat_Bold",
                HeaderFontSize = 14
            };
            popupStyle.SetValue(PopupStyle.PopupBackgroundProperty, new SolidColorBrush(Colors.White));
            popupStyle.SetValue(PopupStyle.OverlayColorProperty, new SolidColorBrush(Color.FromArgb("#55000000")));
            InstallmentPopup.PopupStyle = popupStyle;
            InstallmentPopup.ContentTemplate = new DataTemplate(new InstallmentPopupTemplate().LoadDataTemplate);
            rootGrid.Children.Add(InstallmentPopup);

            Content = rootGrid;
        }

        /// <summary>
        /// Both pickers share this setup, including the MinDate/MaxDate bindings that limit the
        /// selectable range. They open as dialogs, shown by the buttons rather than inline.
        /// </summary>
        private static void ConfigureDatePicker(SfDatePicker picker)
        {
            picker.Mode = PickerMode.Dialog;
            // Sets the day, month and year layout of the wheels; the button text comes from
            // ToCommonFormatString instead.
            picker.Format = PickerDateFormat.dd_MM_yyyy;
            picker.Background = new SolidColorBrush(Colors.White);
            picker.SetBinding(SfDatePicker.MaximumDateProperty, new Binding("MaxDate"));
            picker.SetBinding(SfDatePicker.MinimumDateProperty, new Binding("MinDate"));
            picker.TextStyle = new PickerTextStyle { FontSize = 16, TextColor = Colors.Black };
            // The column, header and footer texts all come from AppResources, so they follow the
            // app's localized resources.
            picker.ColumnHeaderView = new DatePickerColumnHeaderView
            {
                DayHeaderText = AppResources.den,
                MonthHeaderText = AppResources.mesec,
                YearHeaderText = AppResources.godina,
                TextStyle = new PickerTextStyle { FontSize = 16, TextColor = Colors.Black }
            };
            picker.HeaderView = new PickerHeaderView
            {
                Height = 40,
                Text = AppResources.izberi_period,
                Background = new SolidColorBrush(Color.FromArgb("#EFEFEF")),
                TextStyle = new PickerTextStyle { FontSize = 18, TextColor = Colors.Black }
            };
            // The OK button must be shown because its click is the only path from a picked date to
            // a reload.
            picker.FooterView = new PickerFooterView
            {
                ShowOkButton = true,
                Height = 40,
                CancelButtonText = AppResources.otkazi,
                OkButtonText = AppResources.ok,
                TextStyle = new PickerTextStyle { FontSize = 16, TextColor = Colors.Black }
            };
            // Uses the same teal as the group headers and the pop-up's selection view.
            picker.SelectionView = new PickerSelectionView
            {
                CornerRadius = new CornerRadius(15),
                Stroke = Color.FromArgb("#017078"),
                Padding = new Thickness(10, 5, 10, 5),
                Background = new SolidColorBrush(Color.FromArgb("#017078"))
            };
        }

        /// <summary>
        /// Only IsListVisible is acted on. A fetch cycle sets it to false and then to true, so each
        /// load causes two visibility updates and two refreshes.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.IsListVisible))
            {
                UpdateVisibility();
            }
        }

        private void UpdateVisibility()
        {
            // The handler may be raised off the UI thread, so visibility and refresh are posted to
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Sets the same value that the list's IsVisible binding carries, read directly
                // from the view model.
                listView.IsVisible = _viewModel.IsListVisible;
                // This posts again to the main thread, so RefreshView runs on a later main-thread
                // pass, after the visibility change is applied.
                OnRequestRefreshListView(null, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Has an event-handler shape but ignores both arguments; UpdateVisibility passes null and
        /// EventArgs.Empty.
        /// </summary>
        private void OnRequestRefreshListView(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                listView.RefreshView();
            });
        }

        /// <summary>
        /// Builds the sticky group header: a white bold label on a teal band, created fresh for
        /// each group.
        /// </summary>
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
                // Key is the string returned by the constructor's KeySelector, so each header
                // shows TransactionDate.ToString() as formatted by the current culture.
                label.SetBinding(Label.TextProperty, "Key");

                var layout = new StackLayout
                {
                    Background = new SolidColorBrush(Color.FromArgb("#017078"))
                };
                layout.Children.Add(label);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// The factory runs once per row, so each row builds its own band and icon instead of sharing
        /// views.
        /// </summary>
        private static DataTemplate CreateEditActionTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    BackgroundColor = Colors.Transparent,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    Source = ImageSource.FromFile("pencil.png")
                };

                var iconHolder = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                iconHolder.Children.Add(icon);

                // The 50-high band sits vertically centred in whatever height the root receives.
                var band = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    Background = new SolidColorBrush(Color.FromArgb("#EDB732")),
                    HeightRequest = 50
                };
                band.Children.Add(iconHolder);

                // The outer grid fills the swipe area that the list provides, which gives the
                // fixed-height band room to centre vertically.
                var root = new Grid();
                root.Children.Add(band);
                return root;
            });
        }

        private sealed partial class TransactionItemTemplate
        {
            /// <summary>
            /// Set to the page by the initializer in InitializeComponent. Its only use is letting
            /// FindResource search the page's resources.
            /// </summary>
            internal TransactionsView root;

            /// <summary>
            /// Builds a new view tree on each call, so rows never share controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // One accent colour is shared by the prefix, amount, currency, instalment text and
                // badge background.
                var accentColor = Color.FromArgb("#D34B07");

                // The arrow and rowContent share the grid's single cell, so the arrow is drawn over
                // the right end of the row.
                var grid = new Grid
                {
                    HeightRequest = 50,
                    BackgroundColor = Color.FromArgb("#F7F7F7")
                };

                var image = new Image
                {
                    Source = ImageSource.FromFile("arrow_edit.png"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Fill,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(0)
                };
                // The bound "editable" value is used directly as opacity, so it must be a number from
                // 0 to 1.
                image.SetBinding(VisualElement.OpacityProperty, new Binding("editable"));
                grid.Children.Add(image);

                var rowContent = new StackLayout();

                var mainRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The row's margin comes from NextBillItemInstallment through the
                // NullToMarginConverter resource, which decides the resulting margin.
                mainRow.SetBinding(View.MarginProperty, new Binding("NextBillItemInstallment", converter: FindResource("NullToMarginConverter") as IValueConverter));

                var merchantLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(20.0, 0.0, 0.0, 0.0)
                };

                var merchantLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                merchantLabel.SetBinding(Label.TextProperty, new Binding("MerchantName"));
                merchantLayout.Children.Add(merchantLabel);
                mainRow.Children.Add(merchantLayout);

                // EndAndExpand pushes the amount group to the right end of the row. The 25 right
                // margin keeps it in from the edge where the arrow image sits.
                var amountLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0.0, 0.0, 25.0, 0.0)
                };

                var prefixLabel = new Label
                {
                    FontSize = 12.0,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = "Montserrat_Bold",
                    TextColor = accentColor
                };
                // The prefix is a separate label drawn before the amount in the same accent style.
                prefixLabel.SetBinding(Label.TextProperty, new Binding("Prefix"));
                amountLayout.Children.Add(prefixLabel);

                var amountLabel = new Label
                {
                    FontSize = 12.0,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = accentColor,
                    FontFamily = "Montserrat_Bold"
                };
                // Shows whole numbers with the culture's group separator, so 1234567 shows as
                // "1,234,567" and 1234.6 rounds to "1,235". The trailing 0 makes a zero amount show as
                // "0" rather than an empty string.
                amountLabel.SetBinding(Label.TextProperty, new Binding("TransactionAmount", stringFormat: "{0:###,###,0}"));
                amountLayout.Children.Add(amountLabel);

                // Fixed two-space gap between the amount and the currency.
                var spacerLabel = new Label
                {
                    Text = "  "
                };
                amountLayout.Children.Add(spacerLabel);

                var currencyLabel = new Label
                {
                    FontSize = 12.0,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = accentColor,
                    FontFamily = "Montserrat_Bold"
                };
                currencyLabel.SetBinding(Label.TextProperty, new Binding("TransactionCurrency"));
                amountLayout.Children.Add(currencyLabel);

                var installmentsTextLabel = new Label
                {
                    FontSize = 12.0,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = accentColor,
                    FontFamily = "Montserrat_Bold"
                };
                // The instalment text follows the currency on the same line. Separately, the badge
                // below shows the count.
                installmentsTextLabel.SetBinding(Label.TextProperty, new Binding("InstallmentsText"));
                amountLayout.Children.Add(installmentsTextLabel);

                mainRow.Children.Add(amountLayout);
                rowContent.Children.Add(mainRow);

                // Values set here are local values, which take precedence over setters in the
                // Frame4 style. The style therefore only supplies properties not set in this
                // initializer.
                var installmentsBadge = new Frame
                {
                    Margin = new Thickness(20.0, 0.0, 0.0, 5.0),
                    Style = FindResource("Frame4") as Style,
                    WidthRequest = 60.0,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0.0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 15.0,
                    BackgroundColor = accentColor
                };
                // The badge shows or hides according to what the converter returns for Installments.
                installmentsBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("Installments", converter: FindResource("ZeroToVisibilityConverter") as IValueConverter));

                // The Text6 style is looked up through FindResource, with page resources tried
                // first.
                var installmentsLabel = new Label
                {
                    Style = FindResource("Text6") as Style,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Bound to the same Installments value that controls the badge's visibility, so a
                // shown badge displays that count.
                var installmentCountSpan = new Span();
                installmentCountSpan.SetBinding(Span.TextProperty, new Binding("Installments"));
                // Separates the installment count from the localized label, as in "3 " followed by the
                // label.
                var spaceSpan = new Span { Text = " " };
                // Read once when each row is built, not bound, so the word is fixed for the life
                // of that row.
                var installmentsWordSpan = new Span { Text = global::Jalleria.Resources.AppResources.rati };

                var formattedString = new FormattedString();
                formattedString.Spans.Add(installmentCountSpan);
                formattedString.Spans.Add(spaceSpan);
                formattedString.Spans.Add(installmentsWordSpan);
                installmentsLabel.FormattedText = formattedString;

                installmentsBadge.Content = installmentsLabel;
                rowContent.Children.Add(installmentsBadge);
                grid.Children.Add(rowContent);
                return grid;
            }

            private object FindResource(string key)
            {
                // Page resources are checked before application resources, so a page key shadows an
                // app key of the same name. A missing key returns null, and the "as" casts at the call
                // sites then give a null converter or style rather than throwing.
                if (root is VisualElement element && element.Resources.TryGetValue(key, out var pageValue))
                    return pageValue;
                // Reached when root is null or the page has no such key. The pattern match above
                // fails on null.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }

        private sealed partial class InstallmentPopupTemplate
        {
            /// <summary>
            /// Builds the instalment pop-up content. All bindings are by path only, so they resolve
            /// against whatever BindingContext the pop-up supplies; a missing property leaves the
            /// picker empty or the button inert without any error.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The column's items and selection are both bound by path, so they come from the
                // pop-up's binding context.
                var installmentColumn = new PickerColumn();
                installmentColumn.SetBinding(PickerColumn.ItemsSourceProperty, "InstallmentOptions");
                // TwoWay so that scrolling the wheel writes the chosen option back to
                // SelectedInstallment, and a preset value positions the wheel when it opens.
                installmentColumn.SetBinding(PickerColumn.SelectedItemProperty, "SelectedInstallment", BindingMode.TwoWay);

                // Selected text is white, which stays readable only because the selection view below
                // is filled with the same teal as its stroke.
                var installmentPicker = new Syncfusion.Maui.Picker.SfPicker
                {
                    StyleId = "InstallmentPicker",
                    Background = new SolidColorBrush(Colors.White),
                    MaximumHeightRequest = 100,
                    SelectedTextStyle = new PickerTextStyle
                    {
                        FontSize = 18,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Colors.White
                    },
                    HeaderView = new PickerHeaderView
                    {
                        Text = AppResources.promeni_rati,
                        Height = 40
                    },
                    Columns =
                    {
                        installmentColumn
                    },
                    SelectionView = new PickerSelectionView
                    {
                        CornerRadius = new CornerRadius(15),
                        Stroke = new Color(0.003921569f, 0.4392157f,
                            0.47058824f, 1f),
                        Padding = new Thickness(10, 0, 10, 0),
                        Background = new SolidColorBrush(new Color(0.003921569f, 0.4392157f,
                            0.47058824f, 1f))
                    }
                };

                // Both buttons cast resource entries straight to Color, so a missing or non-Color
                // "jalleria_blue" throws here while the template is being built.
                var cancelButton = new Button
                {
                    Text = AppResources.ne,
                    BorderColor = (Color)Application.Current.Resources["jalleria_blue"],
                    BorderWidth = 1,
                    TextColor = (Color)Application.Current.Resources["jalleria_blue"],
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor = Colors.Transparent,
                    WidthRequest = 100,
                    HeightRequest = 40
                };
                // Cancel and confirm only raise commands; closing the pop-up and applying the choice
                // are left to those commands.
                cancelButton.SetBinding(Button.CommandProperty, "CancelInstallmentCommand");

                // Styled the same way as the cancel button. It differs only in its text and the
                // command it raises.
                var confirmButton = new Button
                {
                    Text = AppResources.da,
                    BorderColor = (Color)Application.Current.Resources["jalleria_blue"],
                    BorderWidth = 1,
                    TextColor = (Color)Application.Current.Resources["jalleria_blue"],
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor = Colors.Transparent,
                    WidthRequest = 100,
                    HeightRequest = 40
                };
                confirmButton.SetBinding(Button.CommandProperty, "ConfirmInstallmentCommand");

                // The fixed 300 width with two 100-wide buttons and 20 spacing leaves 40 for the 20
                // padding on each side, so wider buttons would overflow.
                var frame = new Frame
                {
                    Padding = new Thickness(20),
                    CornerRadius = 8,
                    BackgroundColor = Colors.White,
                    WidthRequest = 300,
                    BorderColor = Colors.Transparent,
                    Content = new VerticalStackLayout
                    {
                        Spacing = 15,
                        VerticalOptions = LayoutOptions.Fill,
                        Children =
                        {
                            new Grid
                            {
                                // The picker is wrapped in its own grid so it sits in a separate
                                // slot of the vertical stack, above the button row.
                                Children =
                                {
                                    installmentPicker
                                }
                            },
                            new Grid
                            {
                                Padding = new Thickness(0, 30, 0, 0),
                                Children =
                                {
                                    new HorizontalStackLayout
                                    {
                                        Spacing = 20,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Children =
                                        {
                                            cancelButton,
                                            confirmButton
                                        }
                                    }
                                }
                            }
                        }
                    }
                };

                // The frame gets its own name scope so that FindByName("InstallmentPicker") works
                // within each built copy of the template; the registered name matches the picker's
                // StyleId.
                var nameScope = new NameScope();
                // Attaching the scope to the frame makes it the root for name lookups inside this
                // copy of the content.
                NameScope.SetNameScope(frame, nameScope);
                ((INameScope)nameScope).RegisterName("InstallmentPicker", installmentPicker);

                // A new frame, picker and buttons are returned on each call, so separate pop-up
                // instances never share controls.
                return frame;
            }
        }
    }
}
