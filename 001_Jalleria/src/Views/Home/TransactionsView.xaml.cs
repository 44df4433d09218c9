using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Jalleria.ViewModels.Home;
using MobileApi;
using Jalleria.Extensions;

namespace Jalleria.Views.Home
{
    public partial class TransactionsView : ContentPage
    {
        private readonly TransactionsViewModel _viewModel;

        public TransactionsView(TransactionsViewModel viewModel)
        {
            BindingContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();
            // Transactions are grouped by the string form of TransactionDate, so items whose dates
            // differ only in time of day fall into separate groups.
            this.listView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor() { PropertyName = "Name",KeySelector= obj1 => { return (obj1 as TransactionElement).TransactionDate.ToString(); } });

            // Default range runs from one month back to yesterday; today is left out of the
            // initial range.
            _viewModel.DateFrom = DateTime.Now.AddMonths(-1);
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
            base.OnAppearing();
            // IsActive shows the loading state while the list is hidden; both are reversed once
            // the fetch returns.
            _viewModel.IsActive = true;
            _viewModel.IsListVisible = false;

            await _viewModel.fetchData();

            _viewModel.IsActive = false;
            _viewModel.IsListVisible = true;
        }

        public void OnFromDateSelectionChanged(object sender, Syncfusion.Maui.Picker.DatePickerSelectionChangedEventArgs e)
        {
            // NewValue is nullable; .Value throws if the picker reports no selection.
            _viewModel.DateFrom = e.NewValue.Value;
            _viewModel.DateFromText = _viewModel.DateFrom.ToCommonFormatString();
        }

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
            this.datepickerFrom.IsOpen = true;
            this.datepickerFrom.IsVisible = true;
        }

        private void DateToPicker_Clicked(object sender, EventArgs e)
        {
            this.datepickerTo.IsOpen = true;
            this.datepickerTo.IsVisible = true;
        }

        private async void OnDatePicker2OkButtonClicked(object sender, EventArgs e)
        {
            this.datepickerTo.IsOpen = false;
            this.datepickerTo.IsVisible = false;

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


        private void OnDatePicker1CancelButtonClicked(object sender, EventArgs e)
        {
            this.datepickerFrom.IsOpen = false;
        }

        private void OnSwipeStarted(object sender, Syncfusion.Maui.ListView.SwipeStartingEventArgs e)
        {
            // Only items with editable equal to 1 can be swiped; a null or non-transaction item is
            // cancelled as well.
            if((e.DataItem as TransactionElement)?.editable != 1)
            {
                e.Cancel = true;
            }
        }

        private void OnListViewSwipeEnded(object sender, Syncfusion.Maui.ListView.SwipeEndedEventArgs e)
        {
            // Only a positive offset opens the installment popup, and the swipe is reset
            // afterwards.
            if (e.Offset > 0)
            {
                var item = e.DataItem as TransactionElement;
                if(item != null)
                {
                    _viewModel.OpenInstallmentPopup(item);
                    this.listView.ResetSwipeItem(false);
                }
            }
        }

    }
}
