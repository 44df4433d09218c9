/*
 * Holds the News item passed during Shell navigation, filled from the "News" query parameter.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Common;
using Jalleria.Models;
using Syncfusion.Maui.DataSource.Extensions;

namespace Jalleria.ViewModels
{
    [QueryProperty(nameof(News), "News")]
    public partial class NewsDetailsViewModel : ObservableObject
    {
        [ObservableProperty]
        News _news;
    }
}
