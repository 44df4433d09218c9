using Jalleria.Resources;
using Jalleria.ViewModels.Home;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Shimmer;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Picker;
using static Jalleria.Resources.AppResources;

namespace Jalleria.Views.Home;

public partial class TransactionsView : ContentPage
{
    private sealed partial class fi
    {
        /// <summary>
        /// Builds the instalment pop-up content. All bindings are by path only, so they resolve
        /// against whatever BindingContext the pop-up supplies; a missing property leaves the
        /// picker empty or the button inert without any error.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var installmentColumn = new PickerColumn();
            installmentColumn.SetBinding(PickerColumn.ItemsSourceProperty, "InstallmentOptions");
            // TwoWay so that scrolling the wheel writes the chosen option back to
            // SelectedInstallment, and a preset value positions the wheel when it opens.
            installmentColumn.SetBinding(PickerColumn.SelectedItemProperty, "SelectedInstallment", BindingMode.TwoWay);

            // Selected text is white, which stays readable only because the selection view below
            // is filled with the same teal as its stroke.
            var installmentPicker = new Syncfusion.Maui.Picker.SfPicker
            {
                StyleId = "InstallmentPicker",
                Background = new SolidColorBrush(Colors.White),
                MaximumHeightRequest = 100,
                SelectedTextStyle = new PickerTextStyle
                {
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Colors.White
                },
                HeaderView = new PickerHeaderView
                {
                    Text = AppResources.promeni_rati,
                    Height = 40
                },
                Columns =
                {
                    installmentColumn
                },
                SelectionView = new PickerSelectionView
                {
                    CornerRadius = new CornerRadius(15),
                    Stroke = new Color(0.003921569f, 0.4392157f,
                        0.47058824f, 1f),
                    Padding = new Thickness(10, 0, 10, 0),
                    Background = new SolidColorBrush(new Color(0.003921569f, 0.4392157f,
                        0.47058824f, 1f))
                }
            };

            // Both buttons cast resource entries straight to Color, so a missing or non-Color
            // "jalleria_blue" throws here while the template is being built.
            var cancelButton = new Button
            {
                Text = AppResources.ne,
                BorderColor = (Color)Application.Current.Resources["jalleria_blue"],
                BorderWidth = 1,
                TextColor = (Color)Application.Current.Resources["jalleria_blue"],
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Colors.Transparent,
                WidthRequest = 100,
                HeightRequest = 40
            };
            // Cancel and confirm only raise commands; closing the pop-up and applying the choice
            // are left to those commands.
            cancelButton.SetBinding(Button.CommandProperty, "CancelInstallmentCommand");

            var confirmButton = new Button
            {
                Text = AppResources.da,
                BorderColor = (Color)Application.Current.Resources["jalleria_blue"],
                BorderWidth = 1,
                TextColor = (Color)Application.Current.Resources["jalleria_blue"],
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Colors.Transparent,
                WidthRequest = 100,
                HeightRequest = 40
            };
            confirmButton.SetBinding(Button.CommandProperty, "ConfirmInstallmentCommand");

            // The fixed 300 width with two 100-wide buttons and 20 spacing leaves 40 for the 20
            // padding on each side, so wider buttons would overflow.
            var frame = new Frame
            {
                Padding = new Thickness(20),
                CornerRadius = 8,
                BackgroundColor = Colors.White,
                WidthRequest = 300,
                BorderColor = Colors.Transparent,
                Content = new VerticalStackLayout
                {
                    Spacing = 15,
                    VerticalOptions = LayoutOptions.Fill,
                    Children =
                    {
                        new Grid
                        {
                            Children =
                            {
                                installmentPicker
                            }
                        },
                        new Grid
                        {
                            Padding = new Thickness(0, 30, 0, 0),
                            Children =
                            {
                                new HorizontalStackLayout
                                {
                                    Spacing = 20,
                                    HorizontalOptions = LayoutOptions.Center,
                                    Children =
                                    {
                                        cancelButton,
                                        confirmButton
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // The frame gets its own name scope so that FindByName("InstallmentPicker") works
            // within each built copy of the template; the registered name matches the picker's
            // StyleId.
            var nameScope = new NameScope();
            NameScope.SetNameScope(frame, nameScope);
            ((INameScope)nameScope).RegisterName("InstallmentPicker", installmentPicker);

            return frame;
        }
    }
}
