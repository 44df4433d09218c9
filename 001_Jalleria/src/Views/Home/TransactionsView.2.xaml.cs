using Jalleria.Resources;
using Jalleria.ViewModels;
using Jalleria.ViewModels.Home;
using Jalleria.Views.Shopping;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Shimmer;
using System;
using System.ComponentModel;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;

namespace Jalleria.Views.Home
{
    public partial class TransactionsView : ContentPage
    {
        public vm_TransactionsView ViewModel { get; set; }
        private System.Timers.Timer? _swipeTimer;

        private SfDatePicker datepickerFrom;
        private SfDatePicker datepickerTo;
        private SfShimmer Shimmer;
        private SfListView listView;
        private DataTemplate StartSwipeTemplate;
        private SfPopup InstallmentPopup;

        public vm_TransactionsView OriginalViewModel
        {
            get => (vm_TransactionsView)GetValue(OriginalViewModelProperty);
            set => SetValue(OriginalViewModelProperty, value);
        }

        /// <summary>
        /// This keeps the first binding context as a bindable property, so templates can bind to it
        /// even where their own context is an item.
        /// </summary>
        public static readonly BindableProperty OriginalViewModelProperty =
            BindableProperty.Create(nameof(OriginalViewModel), typeof(vm_TransactionsView), typeof(TransactionsView), default(vm_TransactionsView));

        public TransactionsView()
        {
            InitializeComponent();

            if (this.Resources.TryGetValue("ViewTitle", out var resourceViewTitle))
            {
                this.SetValue(Shell.TitleViewProperty, resourceViewTitle as View);
            }

            // The view model comes from the binding context set during InitializeComponent. A null
            // or different type here throws before any handlers are attached.
            ViewModel = (vm_TransactionsView)this.BindingContext;
            OriginalViewModel = (vm_TransactionsView)this.BindingContext;
            ViewModel.RequestRefreshListView += OnRequestRefreshListView;
            ViewModel.RequestResetSwipeOffset += OnRequestResetSwipeOffset;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            if (ViewModel.IsViewModelVisible)
            {
                // The task is fire-and-forget, so the constructor does not wait for loading.
                _ = ViewModel.OnOpenede();
            }
        }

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
            listView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            listView.DataSource = new Syncfusion.Maui.DataSource.DataSource();
            listView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            StartSwipeTemplate = new DataTemplate(LoadEndSwipeTemplate);
            listView.EndSwipeTemplate = StartSwipeTemplate;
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
            InstallmentPopup.ContentTemplate = new DataTemplate(LoadInstallmentPopupTemplate);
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
            picker.Format = PickerDateFormat.dd_MM_yyyy;
            picker.Background = new SolidColorBrush(Colors.White);
            picker.SetBinding(SfDatePicker.MaximumDateProperty, new Binding("MaxDate"));
            picker.SetBinding(SfDatePicker.MinimumDateProperty, new Binding("MinDate"));
            picker.TextStyle = new PickerTextStyle { FontSize = 16, TextColor = Colors.Black };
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
            picker.FooterView = new PickerFooterView
            {
                ShowOkButton = true,
                Height = 40,
                CancelButtonText = AppResources.otkazi,
                OkButtonText = AppResources.ok,
                TextStyle = new PickerTextStyle { FontSize = 16, TextColor = Colors.Black }
            };
            picker.SelectionView = new PickerSelectionView
            {
                CornerRadius = new CornerRadius(15),
                Stroke = Color.FromArgb("#017078"),
                Padding = new Thickness(10, 5, 10, 5),
                Background = new SolidColorBrush(Color.FromArgb("#017078"))
            };
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.IsListVisible))
            {
                UpdateVisibility();
            }
            // This runs on every property change, not only IsListVisible, so OnOpenede is called
            // again for each change while IsViewModelVisible is true. Its task is discarded, so
            // failures are not observed here.
            if (ViewModel.IsViewModelVisible)
            {
                _ = ViewModel.OnOpenede();
            }
        }

        private void UpdateVisibility()
        {
            // The handler may be raised off the UI thread, so visibility and refresh are posted to
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                listView.IsVisible = ViewModel.IsListVisible;
                OnRequestRefreshListView(null, EventArgs.Empty);
            });
        }

        private void OnRequestRefreshListView(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                listView.RefreshView();
            });
        }

        private void OnRequestResetSwipeOffset(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The offset is reset and the plan re-checked only while the popup is open for a
                // selected transaction; otherwise the request is ignored.
                if (ViewModel.IsInstallmentPopupOpen && ViewModel.SelectedTransaction != null)
                {
                    listView.ResetSwipeOffset();
                    ViewModel.OnChechInstPlan(ViewModel.SelectedTransaction);
                }
            });
        }

        /// <summary>
        /// Opening a picker disposes a pending swipe timer so the auto-reset cannot fire under the
        /// dialog.
        /// </summary>
        private void DateFromPicker_Clicked(object sender, EventArgs e)
        {
            _swipeTimer?.Dispose();
            datepickerFrom.Show();
        }

        private void DateToPicker_Clicked(object sender, EventArgs e)
        {
            _swipeTimer?.Dispose();
            datepickerTo.Show();
        }

        private void OnFromDateSelectionChanged(object sender, Syncfusion.Maui.Picker.DatePickerSelectionChangedEventArgs e)
        {
            // Only the displayed text changes on scroll. The filter runs only when OK is pressed.
            if (e.NewValue != null)
            {
                // The text is formatted with dots, for example 5 March 2024 gives "05.03.2024",
                // though the picker itself shows dd_MM_yyyy.
                ViewModel.DateFromText = ((DateTime)e.NewValue).ToString("dd.MM.yyyy");
            }
        }

        private void OnToDateSelectionChanged(object sender, Syncfusion.Maui.Picker.DatePickerSelectionChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ViewModel.DateToText = ((DateTime)e.NewValue).ToString("dd.MM.yyyy");
            }
        }

        /// <summary>
        /// Each swipe end starts a fresh timer. After 15000 ms it closes the swipe and the
        /// instalment popup on the UI thread. An earlier timer is neither stopped nor disposed
        /// here, so several can be running at once.
        /// </summary>
        private void OnListViewSwipeEnded(object sender, Syncfusion.Maui.ListView.SwipeEndedEventArgs e)
        {
            _swipeTimer = new System.Timers.Timer();
            _swipeTimer.Interval = 15000;
            _swipeTimer.Enabled = true;
            // Elapsed fires on a thread-pool thread, so the list and view-model changes are
            // marshalled back to the main thread.
            _swipeTimer.Elapsed += (s, eventArgs) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    listView.ResetSwipeOffset();
                    ViewModel.IsInstallmentPopupOpen = false;
                });
            };
        }

        private void OnSwipeStarted(object sender, Syncfusion.Maui.ListView.SwipeStartingEventArgs e)
        {
            // A negative offset shows the end swipe template, so the instalment plan is checked
            // for that item. A non-transaction item becomes an empty Transaction rather than null.
            if (e.SwipeOffset < 0)
            {
                ViewModel.OnChechInstPlan(e.ItemData as Transaction ?? new Transaction());
                return;
            }
            // Swiping the other way cancels any pending auto-reset and closes the popup.
            _swipeTimer?.Dispose();
            ViewModel.IsInstallmentPopupOpen = false;
        }

        private void OnDatePicker1OkButtonClicked(object sender, EventArgs e)
        {
            // The filter is applied before the dialog is dismissed, using the text already set by
            // SelectionChanged.
            ViewModel.OnFilter();
            datepickerFrom.Dismiss();
        }

        private void OnDatePicker1CancelButtonClicked(object sender, EventArgs e)
        {
            datepickerFrom.Dismiss();
        }

        private void OnDatePicker2OkButtonClicked(object sender, EventArgs e)
        {
            ViewModel.OnFilter();
            datepickerTo.Dismiss();
        }

        private void OnDatePicker2CancelButtonClicked(object sender, EventArgs e)
        {
            datepickerTo.Dismiss();
        }
    }
}
