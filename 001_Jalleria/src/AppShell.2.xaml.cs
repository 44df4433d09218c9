using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Models.Personalization;
using Jalleria.Resources;
using Jalleria.Views.Authentication;
using Jalleria.Views.CybeRoInfo;
using Jalleria.Views.CybeRoInfo.SalePlace;
using Jalleria.Views.Home;
using Jalleria.Views.SideMenuViews;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;

namespace Jalleria
{
    public partial class AppShell : Shell
    {
        private SfPopup popup;
        private SfPopup popupSuccessMessage;

        /// <summary>
        /// The shell is built in code. The popups are added to the flyout header so they live in
        /// the visual tree, and the login content has the flyout disabled while the tab bar enables
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            FlyoutBehavior = FlyoutBehavior.Flyout;

            object FindResource(string key) => Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            static PopupStyle CreatePopupStyle() => new PopupStyle
            {
                PopupBackground = new SolidColorBrush(Color.FromArgb("#EDEEF0")),
                CornerRadius = new CornerRadius(10),
                OverlayColor = new SolidColorBrush(Color.FromArgb("#55000000")),
                HeaderFontFamily = "Montserrat_Bold",
                HeaderFontSize = 18
            };

            var photoAvatar = new SfAvatarView
            {
                ContentType = ContentType.Custom,
                AvatarSize = AvatarSize.Medium,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 80,
                HeightRequest = 80,
                CornerRadius = new CornerRadius(90)
            };
            photoAvatar.SetBinding(VisualElement.IsVisibleProperty, "HasPhoto");
            photoAvatar.SetBinding(SfAvatarView.ImageSourceProperty, "CapturedImage");
            var photoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            photoTap.Tapped += ClickToShowPopup_Clicked;
            photoAvatar.GestureRecognizers.Add(photoTap);

            var initialsAvatar = new SfAvatarView
            {
                ContentType = ContentType.Initials,
                InitialsType = InitialsType.DoubleCharacter,
                InitialsColor = (Color)FindResource("jalleria_blue"),
                Background = Brush.White,
                AvatarSize = AvatarSize.Medium,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 80,
                HeightRequest = 80,
                CornerRadius = new CornerRadius(90)
            };
            initialsAvatar.SetBinding(VisualElement.IsVisibleProperty, "HasInitials");
            initialsAvatar.SetBinding(SfAvatarView.AvatarNameProperty, "FullName");
            var initialsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            initialsTap.Tapped += ClickToShowPopup_Clicked;
            initialsAvatar.GestureRecognizers.Add(initialsTap);

            var fullNameLabel = new Label
            {
                TextColor = Colors.White,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 18,
                Margin = new Thickness(0, 15, 0, 0)
            };
            fullNameLabel.SetBinding(Label.TextProperty, "FullName");

            var usernameLabel = new Label
            {
                TextColor = Colors.White,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                Margin = new Thickness(0, 0, 0, 15)
            };
            usernameLabel.SetBinding(Label.TextProperty, "Username");

            popup = new SfPopup
            {
                AutoSizeMode = PopupAutoSizeMode.Height,
                ShowCloseButton = true,
                HeaderTitle = AppResources.avatar_pupup_header,
                PopupStyle = CreatePopupStyle(),
                ContentTemplate = new DataTemplate(CreatePopupContent)
            };

            popupSuccessMessage = new SfPopup
            {
                AutoSizeMode = PopupAutoSizeMode.Height,
                ShowCloseButton = false,
                HeaderTitle = "",
                PopupStyle = CreatePopupStyle(),
                ContentTemplate = new DataTemplate(CreateSuccessMessageContent)
            };

            var header = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                Background = new LinearGradientBrush
                {
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop { Color = Color.FromArgb("#031A6E"), Offset = 0 },
                        new GradientStop { Color = Color.FromArgb("#009CA6"), Offset = 1 }
                    }
                }
            };
            header.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { photoAvatar, initialsAvatar }
            });
            header.Children.Add(fullNameLabel);
            header.Children.Add(usernameLabel);
            header.Children.Add(popup);
            header.Children.Add(popupSuccessMessage);
            FlyoutHeader = header;

            var versionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                TextColor = Colors.Black
            };
            versionLabel.SetBinding(Label.TextProperty, "AppVersion");

            var footer = new StackLayout { Padding = new Thickness(10, 0, 10, 0) };
            footer.Children.Add(new Image
            {
                Source = ImageSource.FromFile("jalleria_logo.png"),
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = 50,
                WidthRequest = 150,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            });
            footer.Children.Add(versionLabel);
            FlyoutFooter = footer;

            ItemTemplate = new DataTemplate(CreateFlyoutItem);
            MenuItemTemplate = new DataTemplate(CreateFlyoutMenuItem);

            var loginContent = new ShellContent
            {
                Route = "LoginView",
                Title = "Login",
                Style = (Style)FindResource("MyBaseShellStyle"),
                ContentTemplate = new DataTemplate(typeof(LoginView)),
                FlyoutItemIsVisible = false
            };
            Shell.SetFlyoutBehavior(loginContent, FlyoutBehavior.Disabled);
            Items.Add(loginContent);

            var homeContent = new ShellContent
            {
                Route = "home",
                Icon = ImageSource.FromFile("jalleria_svg"),
                Title = "MyJalleria",
                ContentTemplate = new DataTemplate(typeof(HomeView))
            };
            Shell.SetFlyoutBehavior(homeContent, FlyoutBehavior.Flyout);

            var tabBar = new TabBar
            {
                Style = (Style)FindResource("MyBaseShellStyle"),
                Route = "home"
            };
            tabBar.Items.Add(homeContent);
            tabBar.Items.Add(new ShellContent
            {
                Route = "CybeRoInfo",
                Icon = ImageSource.FromFile("hub_icon_svg"),
                Title = "Hub",
                ContentTemplate = new DataTemplate(typeof(Views.CybeRoInfo.CybeRoInfo))
            });
            Items.Add(tabBar);

            void AddMenuItem(string text, string icon, EventHandler clicked)
            {
                var menuItem = new MenuFlyoutItem
                {
                    Text = text,
                    IconImageSource = ImageSource.FromFile(icon)
                };
                menuItem.Clicked += clicked;
                Items.Add(menuItem);
            }

            AddMenuItem(AppResources.doma, "side_home_svg", Home_OnClicked);
            AddMenuItem(AppResources.vtor_stepen_na_verifikacija, "side_fingerprint_svg", SecondFactorAuth_OnClicked);
            AddMenuItem(AppResources.jazik, "side_language_svg", Laguage_OnClicked);
            AddMenuItem(AppResources.instructions, "side_manual_svg", Instructions_OnClicked);
            AddMenuItem(AppResources.promena_licni_podatoci, "side_personal_data_svg", ChangePersonalDataClicked);
            AddMenuItem(AppResources.za_nas, "side_about_svg", About_OnClicked);
            AddMenuItem(AppResources.tarifnik, "side_menu_tafirnik_svg", TarriffBook_OnClicked);
            AddMenuItem(AppResources.kontakt, "side_contact_svg", Contact_OnClicked);
            AddMenuItem(AppResources.elektronski_asistent, "chatbot_svg", Chatbot_OnClicked);
            AddMenuItem(AppResources.odjava, "side_logout_svg", Logout_OnClicked);
        }

        /// <summary>
        /// This runs as async void, so exceptions thrown after the first await are not observed by
        /// any caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var hasInitials = false;
            var response = await SendRequest("/Customer/account/get-profile-photo-svg", HttpMethod.Get);
            if (response != null && response.IsSuccessStatusCode)
            {
                var responseAsString = await response.Content.ReadAsStringAsync();
                // The SVG endpoint is tried first. A body containing "<svg" means the profile is
                // shown as generated initials, and in that case the photo request below is
                // skipped.
                if (responseAsString.Contains("<svg"))
                {
                    var svgDoc = new HtmlDocument();
                    svgDoc.LoadHtml(responseAsString);
                    // A fresh GUID name is used on every appearance, so each visit writes a new
                    // file to the cache directory.
                    var tempFileName = $"{Guid.NewGuid()}.svg";
                    var svgFilename = Path.Combine(FileSystem.CacheDirectory, tempFileName);
                    // Only an svg element with no attributes is taken, and a viewbox is added to
                    // it; if the response has no such element, svgTag is null and the next line
                    // throws.
                    var svgTag = svgDoc.DocumentNode.Descendants().Where(n => n.Name.ToLower() == "svg" && !n.HasAttributes).FirstOrDefault();
                    svgTag.Attributes.Add("viewbox", "0 0 100 100");
                    // As with the svg element, only a text element with no attributes is matched.
                    // The transform and font size are added to position the initials inside the
                    // 100 by 100 viewbox.
                    var textTag = svgDoc.DocumentNode.Descendants().Where(n => n.Name.ToLower() == "text" && !n.HasAttributes).FirstOrDefault();
                    textTag.Attributes.Add("transform", "translate(5 80)");
                    textTag.Attributes.Add("font-size", "30px");
                    svgDoc.Save(svgFilename);
                    VMSingleton.GetInstance().UserProfile.ProfilePhoto = tempFileName;
                    // HasPhoto is set to false because the photo avatar's visibility is bound to
                    // it, even though CapturedImage still gets the SVG path.
                    VMSingleton.GetInstance().UserProfile.HasPhoto = false;
                    VMSingleton.GetInstance().UserProfile.CapturedImage = svgFilename;
                    hasInitials = true;
                }
            }

            // The photo endpoint is reached only when the SVG response failed, had no "<svg", or
            // the request returned null.
            if (!hasInitials)
            {
                response = await SendRequest("/Customer/account/get-profile-photo", HttpMethod.Get);
                if (response != null && response.IsSuccessStatusCode)
                {
                    var responseAsString = await response.Content.ReadAsStringAsync();
                    // An empty body leaves HasPhoto and CapturedImage unchanged, so whatever
                    // profile state was there before stays.
                    if (responseAsString != "")
                    {
                        VMSingleton.GetInstance().UserProfile.HasPhoto = true;
                        VMSingleton.GetInstance().UserProfile.CapturedImage = responseAsString;
                    }
                }
            }
        }

        private void ClickToShowPopup_Clicked(object? sender, TappedEventArgs e)
        {
            popup.IsOpen = true;
        }

        private void Home_OnClicked(object sender, EventArgs e)
        {
            // Navigation is not awaited, so the flyout closes right away without waiting for the
            // route change to finish.
            Shell.Current.GoToAsync("///home");
            FlyoutIsPresented = false;
        }

        private async void ChangePersonalDataClicked(object? sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("Проблем при конекција", "За да започнете процесот со промена на личните податоци , треба да сте поврзани со Интернет", "Во ред");
                popup.IsOpen = false;
                FlyoutIsPresented = false;
                return;
            }

            Dictionary<string, object> pageData = new()
            {
                { "IsFromSecondFactorAuth", false },
                { "IsFromProfilePage", true }
            };

            // The flags tell SecondFactorAuthView that it was opened from the profile flow and not
            // from second-factor authentication.
            await Shell.Current.GoToAsync(nameof(SecondFactorAuthView), pageData);
            popup.IsOpen = false;
            FlyoutIsPresented = false;
        }

        private async void Logout_OnClicked(object? sender, EventArgs e)
        {
            bool confirmation = await Application.Current.MainPage.DisplayAlert("Одјава", "Дали сакате да се одјавиче од апликацијата?", "Да", "Не");
            if (!confirmation)
            {
                FlyoutIsPresented = false;
                return;
            }

            // The local profile is reset before the server session delete. The delete is attempted
            // only when connected, and its result is ignored either way.
            VMSingleton.GetInstance().ResetUserProfile();
            if (CrossConnectivity.Current.IsConnected)
            {
                var response = await SendRequest("/api/Users/destroy-db-session", HttpMethod.Delete);
            }

            await Shell.Current.GoToAsync("//LoginView");

            popup.IsOpen = false;
            FlyoutIsPresented = false;
        }

        private void Instructions_OnClicked(object? sender, EventArgs e)
        {
            // The item is looked up by route among the current shell items. If none matches, null
            // is what gets checked and assigned below.
            var instructionsContainer = Shell.Current.Items.Where(x => x.Route == nameof(InstructionsView)).FirstOrDefault();
            if (!Shell.Current.Items.Contains(instructionsContainer))
            {
                Shell.Current.Items.Add(instructionsContainer);
            }

            Shell.Current.CurrentItem = instructionsContainer;
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private void TarriffBook_OnClicked(object? sender, EventArgs e)
        {
            Dictionary<string, object> data = new() { { "FromMainPage", true } };
            Shell.Current.GoToAsync(nameof(TarifaFirstView), data);
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private void Contact_OnClicked(object? sender, EventArgs e)
        {
            var contactContainer = Shell.Current.Items.Where(x => x.Route == nameof(ContactView)).FirstOrDefault();
            if (!Shell.Current.Items.Contains(contactContainer))
            {
                Shell.Current.Items.Add(contactContainer);
            }

            Shell.Current.CurrentItem = contactContainer;
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private void About_OnClicked(object? sender, EventArgs e)
        {
            Dictionary<string, object> data = new() { { "HTML_PATH", "AZ" } };
            Shell.Current.GoToAsync(nameof(AboutView), data);
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private void Chatbot_OnClicked(object? sender, EventArgs e)
        {
            var chatbotContainer = Shell.Current.Items.Where(x => x.Route == nameof(ChatBotView)).FirstOrDefault();
            if (!Shell.Current.Items.Contains(chatbotContainer))
            {
                Shell.Current.Items.Add(chatbotContainer);
            }

            Shell.Current.CurrentItem = chatbotContainer;
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private void Laguage_OnClicked(object? sender, EventArgs e)
        {
            Shell.Current.GoToAsync(nameof(LanguageView));
            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }

        private async void SecondFactorAuth_OnClicked(object? sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("Проблем при конекција", "За да започнете процесот за верификација , треба да сте поврзани со Интернет", "Во ред");
                popup.IsOpen = false;
                FlyoutIsPresented = false;
                return;
            }

            var response = await SendRequest("/api/Users/data-for-the-second-factor-authentication", HttpMethod.Get);
            if (response != null)
            {
                if (response.IsSuccessStatusCode)
                {
                    ResponseMessageDTO responseModel = JsonConvert.DeserializeObject<ResponseMessageDTO>(await response.Content.ReadAsStringAsync());
                    // Any Code other than "0", "1" or "2" does nothing and falls through to
                    // closing the flyout.
                    switch (responseModel.Code)
                    {
                        case "0":
                            {
                                // The code expects Message as "email;phone;token" split on ';'. If
                                // it has fewer than three parts, the indexing throws
                                // IndexOutOfRangeException.
                                Dictionary<string, object> pageData = new()
                                {
                                    { "Email", responseModel.Message.Split(";")[0] },
                                    { "MobilePhone", responseModel.Message.Split(";")[1] },
                                    { "NewToken", responseModel.Message.Split(";")[2] }
                                };

                                await Shell.Current.GoToAsync(nameof(ChooseEmailMobilePhoneView), pageData);
                                break;
                            }

                        case "1":
                            {
                                await DisplayAlert("Верификација", responseModel.Message, "Во ред");
                                break;
                            }

                        case "2":
                            {
                                await DisplayAlert("Верификација", responseModel.Message, "Во ред");
                                break;
                            }
                    }
                }
                else
                {
                    await Toast.Make(AppResources.greshka_pri_verifikacija, ToastDuration.Short, 14).Show();
                }
            }

            FlyoutIsPresented = false;
            popup.IsOpen = false;
        }
    }
}
