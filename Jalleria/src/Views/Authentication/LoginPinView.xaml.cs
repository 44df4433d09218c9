/*
 * Backs the PIN login page: the view model is bound once, and on each appearance SetUpPhoto fills
 * in the avatar and greeting using the current language label. SetUpPhoto reads a cached photo
 * file name and the user's full name from secure storage, sets the photo and initials flags, and
 * builds the welcome message.
 */
using Jalleria.Common;
using Jalleria.Service;
using Jalleria.ViewModels;
using Microsoft.Maui.Storage;

namespace Jalleria.Views.Authentication;

public partial class LoginPinView : ContentPage
{
    private readonly LoginPinViewModel _viewModel;
    private readonly ILocalizationService _localizationService;

    public LoginPinView(LoginPinViewModel viewModel, ILocalizationService localizationService)
    {
        _viewModel = viewModel;
        BindingContext = viewModel;
        _localizationService = localizationService;
        InitializeComponent();
    }
    protected override async void OnAppearing()
    {
        // Runs on every appearance, so returning to the page reads storage again.
        await SetUpPhoto(_viewModel, _localizationService.GetLanguage().LocalizationLabel);
    }

    /// <summary>
    /// Chooses photo or initials avatar and builds the greeting in the given language (the login
    /// page greets the same way); any storage or file-read failure falls back to initials rather
    /// than failing the page.
    /// </summary>
    internal static async Task SetUpPhoto(IWelcomeViewModel viewModel, string language)
    {
        try
        {
            var photo = await SecureStorage.GetAsync("photoFile");
            if (photo != null)
            {
                viewModel.HasPhoto = true;
                viewModel.HasInitials = false;
                // The stored value is a file name relative to the cache directory.
                string filePath = Path.Combine(FileSystem.CacheDirectory, photo);
                var fileBytes = File.ReadAllBytes(filePath);
                // The bytes are read once, so each call of the factory gives a new stream over the
                // same data.
                viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
            }
            else
            {
                viewModel.HasPhoto = false;
                viewModel.HasInitials = true;
            }

        }

        catch (Exception)
        {
            viewModel.HasPhoto = false;
            viewModel.HasInitials = true;
        }


        string firstName = await SecureStorage.GetAsync("UserFullName");
        var fullName = firstName;

        if (firstName != null)
        {
            // Keeps only the first word: "Ana Marku" becomes "Ana", and a single-word name stays
            // as it is.
            var splitName = firstName.Split(" ");
            if (splitName.Length > 1)
            {
                firstName = splitName[0];
            }
        }
        if (language == "SQ")
        {
            firstName = Helper.ConvertToLatin(firstName);
        }
        String welcomeMessage = "";
        if (language == "SQ")
        {
            welcomeMessage = Jalleria.Resources.AppResources_SQ.dobredojdovte;
        }
        else
        {
            welcomeMessage = Jalleria.Resources.AppResources.dobredojdovte;
        }

        // With no stored name, initials are hidden as well and the greeting ends in "!"; otherwise
        // it reads greeting plus ", Ana".
        if(firstName == null)
        {
            viewModel.HasInitials = false;
            viewModel.WelcomeMessage = welcomeMessage + "!";
        }
        else
        {
            viewModel.FullName = fullName;
            viewModel.WelcomeMessage = welcomeMessage + ", " + firstName;
        }
        
    }

    private void OnPINViewFocused(object sender, FocusEventArgs e)
    {
        // Focus is dropped as soon as it arrives, so the PIN view never keeps focus.
        e.VisualElement.Unfocus();
    }
}
