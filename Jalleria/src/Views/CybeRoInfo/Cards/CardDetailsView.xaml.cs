/*
 * Page code-behind that binds to a view model it receives through its constructor, and shows a
 * popup when an event handler runs.
 */
namespace Jalleria.Views.CybeRoInfo.Cards;
using Jalleria.ViewModels;

public partial class CardDetailsView : ContentPage
{
    private readonly CardDetailsViewModel _viewModel;
    public CardDetailsView(CardDetailsViewModel cardDetailsViewModel)
    {
        BindingContext=cardDetailsViewModel;
        _viewModel=cardDetailsViewModel;
        InitializeComponent();
    }

    private void Show_Popup(object sender, EventArgs e)
    {
        popup.Show(false);
    }
}
