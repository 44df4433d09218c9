/*
 * Fills the list from Constants.Languages once at construction and marks the current language. A
 * tap passes the chosen item to the localization service, then replaces MainPage with a new
 * AppShell built on the shared AppShellViewModel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using Jalleria.Common;
using Jalleria.Service;

namespace Jalleria.ViewModels.SideMenuViewModels
{
    /// <summary>
    /// The side menu's language list. A tapped language becomes the app's language and the shell is
    /// built again, so every text is read anew.
    /// </summary>
    public partial class LanguagePickerViewModel : ObservableObject
    {
        readonly ILocalizationService _localizationService;
        readonly AppShellViewModel _appShellViewModel;

        public Command<object> TappedCommand { get; set; }
        public ObservableCollection<LanguageItem> Languages { get; set; } = new ObservableCollection<LanguageItem>();

        public LanguagePickerViewModel(ILocalizationService localizationService, AppShellViewModel appShellViewModel)
        {
            _localizationService = localizationService;
            _appShellViewModel = appShellViewModel;
            TappedCommand = new Command<object>(TappedCommandMethod);
            foreach (var language in Constants.Languages.Values.ToList())
            {
                Languages.Add(language);
            }
            // Items are matched by LocalizationLabel, not by reference, so the stored language
            // need not be the same object as the list item.
            MarkLanguageAsSelected(_localizationService.GetLanguage());
        }

        void MarkLanguageAsSelected(LanguageItem language)
        {
            // Every item is reset, so only items whose label equals the given one stay marked.
            foreach (LanguageItem currentLanguage in Languages)
                currentLanguage.IsSelected = (currentLanguage.LocalizationLabel == language.LocalizationLabel);
        }

        private void TappedCommandMethod(object obj)
        {
            // The tap arrives as Syncfusion ListView event args, and the tapped item is read from
            // their DataItem.
            var selectedLanguage = (obj as Syncfusion.Maui.ListView.ItemTappedEventArgs).DataItem as LanguageItem;

            _localizationService.SetLanguage(selectedLanguage);

            // A new shell is built rather than the current one refreshed, so every page reads its
            // texts again in the new language.
            Microsoft.Maui.Controls.Application.Current.MainPage = new AppShell(_appShellViewModel);
        }
    }
}
