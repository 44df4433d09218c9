using CommunityToolkit.Mvvm.ComponentModel;

namespace Jalleria.Common
{
    /// <summary>
    /// One language the app offers. It is stored as JSON under the "language" preference, so the
    /// constructor parameters carry the property names. IsSelected raises PropertyChanged for the
    /// pickers' check marks.
    /// </summary>
    public partial class LanguageItem : ObservableObject
    {
        public LanguageItem(string localizationLabel, string flagResource, string dropdownFlag, string displayLabel, int order)
        {
            LocalizationLabel = localizationLabel;
            FlagResource = flagResource;
            DropdownFlag = dropdownFlag;
            DisplayLabel = displayLabel;
            Order = order;
        }

        /// <summary>
        /// Upper-case language code, e.g. "MK" or "SQ".
        /// </summary>
        public string LocalizationLabel { get; set; }
        public string FlagResource { get; set; }
        public string DropdownFlag { get; set; }
        public string DisplayLabel { get; set; }
        public int Order { get; set; }

        [ObservableProperty]
        private bool _isSelected;
    }
}
