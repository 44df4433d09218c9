/*
 * Persists the chosen UI language in MAUI Preferences as JSON and points the AppResources class at
 * the matching resource set. InitializeLanguage reads the stored choice, falling back to the MK
 * entry of Constants.Languages, and applies it again through SetLanguage.
 */
using Jalleria.Common;
using Jalleria.Resources;
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Resources;

namespace Jalleria.Service.Impl
{
    public class LocalizationService : ILocalizationService
    {
        public LanguageItem GetLanguage()
        {
            string defaultValue = JsonConvert.SerializeObject(Constants.Languages["MK"]);
            return JsonConvert.DeserializeObject<LanguageItem>(Microsoft.Maui.Storage.Preferences.Get("language", defaultValue));
        }

        public void SetLanguage(LanguageItem language)
        {
            // Label "MK" uses the base AppResources set; any other label, for example "EN",
            // becomes AppResources_EN.
            var resourceName = language.LocalizationLabel == "MK" ? "AppResources" : $"AppResources_{language.LocalizationLabel}";
            var baseName = $"Jalleria.Resources.{resourceName}";
            var fullQualifiedResourceName = $"Jalleria.Resources.{resourceName}, Jalleria";
            var field = typeof(AppResources).GetField(
            "resourceMan",
            BindingFlags.NonPublic | BindingFlags.Static);

            // Replaces the ResourceManager held in AppResources' private static resourceMan field,
            // so later string lookups use the chosen set. The resource class for the label must
            // exist in the Jalleria assembly, or Type.GetType returns null.
            field.SetValue(null, new ResourceManager(baseName, Type.GetType(fullQualifiedResourceName).Assembly));
 

            Microsoft.Maui.Storage.Preferences.Set("language", JsonConvert.SerializeObject(language));
        }

        public void InitializeLanguage()
        {
            SetLanguage(GetLanguage());
        }
    }
}
