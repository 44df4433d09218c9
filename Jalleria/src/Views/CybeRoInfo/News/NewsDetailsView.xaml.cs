using Jalleria.ViewModels;

namespace Jalleria.Views.CybeRoInfo.News;

/// <summary>
/// A news item's page; its Description is already a whole HTML page. A push for a news item
/// that no longer exists arrives with no item, and the page stays blank.
/// </summary>
public partial class NewsDetailsView : ContentPage
{
    public NewsDetailsView(NewsDetailsViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }
}
