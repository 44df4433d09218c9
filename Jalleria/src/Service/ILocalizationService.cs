using Jalleria.Common;

namespace Jalleria.Service
{
    public interface ILocalizationService
    {
        /// <summary>
        /// The language picker matches the returned item against its list by LocalizationLabel.
        /// </summary>
        LanguageItem GetLanguage();
        void SetLanguage(LanguageItem language);
        void InitializeLanguage();
    }
}
