using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Resources;
using Jalleria.Service;

namespace Jalleria.ViewModels.Home
{
    /// <summary>
    /// The changes a person can ask for: the personal data, or the identity document.
    /// </summary>
    public partial class ChangePersonalDataPickerViewModel : ObservableObject
    {
        private readonly INavigationService _navigationService;

        public List<ChangePersonalDataOption> Options { get; } = new()
        {
            new ChangePersonalDataOption(AppResources.promena_licni_podatoci, nameof(Views.Home.ChangePersonalDataView)),
            new ChangePersonalDataOption(AppResources.promena_licen_dokument, nameof(Views.Home.ChangePersonalDataDocument))
        };

        public ChangePersonalDataPickerViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        [RelayCommand]
        async Task Tapped(ItemTappedEventArgs args)
        {
            if (args.DataItem is ChangePersonalDataOption option)
            {
                await _navigationService.NavigateToAsync(option.Route);
            }
        }
    }

    /// <summary>
    /// One entry of the picker: its text and the page it opens.
    /// </summary>
    public record ChangePersonalDataOption(string Name, string Route);
}
