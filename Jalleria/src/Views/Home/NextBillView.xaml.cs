/*
 * Page that lists upcoming bill items grouped by date: on appearing it loads data through the view
 * model, holding IsActive true during the fetch, and scrolling switches the list header between a
 * title and the total.
 */
using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class NextBillView : ContentPage
{
    public NextBillView(NextBillViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        // Must precede the grouping setup, because listView only exists after the XAML is loaded.
        InitializeComponent();
        listView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor()
        {
            PropertyName = "Name",
            KeySelector = (item) =>
            {
				// Items sharing the same date string fall into one group.
				return (item as global::MobileApi.NextBillItem).NextBillItemDate.ToString();
            }
        });
    }

    NextBillViewModel _viewModel;

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        _viewModel.ListHeader = Jalleria.Resources.AppResources.trosoci_za_sledna_smetka;
        _viewModel.IsActive = true;
        await _viewModel.fetchData();
        _viewModel.IsActive = false;
    }

    void OnScrollViewScrolled(object sender, ScrolledEventArgs e)
    {
        // Beyond 30 units of scroll the header shows Total; at 30 or less it reverts to the title.
        if (e.ScrollY > 30)
        {
            _viewModel.ListHeader = _viewModel.Total;
        }
        else
        {
            _viewModel.ListHeader = Jalleria.Resources.AppResources.trosoci_za_sledna_smetka;
        }
    }
}
