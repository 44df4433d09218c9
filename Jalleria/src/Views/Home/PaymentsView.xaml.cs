using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class PaymentsView : ContentPage
{
    private readonly PaymentsViewModel _viewModel;
    private bool _appeared;

    public PaymentsView(PaymentsViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        _appeared = true;
        await FetchData();
    }

    /// <summary>
    /// A date the user picks reloads the list. The pickers take their first dates from the view
    /// model while the page is built, before it has appeared; those load nothing.
    /// </summary>
    private async void OnDateSelected(object sender, DateChangedEventArgs e)
    {
        if (_appeared)
            await FetchData();
    }

    /// <summary>
    /// The loading state shows while the list is hidden, until the payments are in.
    /// </summary>
    private async Task FetchData()
    {
        _viewModel.IsActive = true;
        _viewModel.IsListVisible = false;

        await _viewModel.fetchData();

        _viewModel.IsActive = false;
        _viewModel.IsListVisible = true;
    }
}
