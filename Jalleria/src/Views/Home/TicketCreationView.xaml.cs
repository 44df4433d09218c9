/*
 * Backs a ticket form: the page binds to its view model, loads service categories each time it
 * appears, and loads incident categories for a service category once one is chosen.
 */
using Jalleria.ViewModels.Home;

namespace Jalleria.Views.Home;

public partial class TicketCreationView : ContentPage
{
    private readonly TicketCreationViewModel _viewModel;

    public TicketCreationView(TicketCreationViewModel viewModel)
    {
        BindingContext = viewModel;
        _viewModel = viewModel;
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await _viewModel.LoadServiceCategoriesAsync();
    }

    private async void OnServiceCategoryChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        // A cleared selection or a value of another type becomes null, so no incident categories
        // load.
        _viewModel.SelectedServiceCategory = serviceCategoryComboBox.SelectedValue as Models.Ticket.ServiceCategoryDto;

        if (_viewModel.SelectedServiceCategory != null)
        {
            await _viewModel.LoadIncidentCategoriesAsync(_viewModel.SelectedServiceCategory.Id);
        }
    }

    private void OnIncidentCategoryChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        // Only records the choice and loads nothing further.
        _viewModel.SelectedIncidentCategory = incidentCategoryComboBox.SelectedValue as Models.Ticket.IncidentCategoryDto;
    }
}
