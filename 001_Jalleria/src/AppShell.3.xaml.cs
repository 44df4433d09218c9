using Jalleria.Resources;
using Syncfusion.Maui.Buttons;

namespace Jalleria;

public partial class AppShell : Shell
{
    #region Photo Data Templates

    private DataTemplate CreatePhotoSourceTemplate()
    {
        // The factory runs each time the template is inflated, so every popup gets new buttons and
        // fresh Clicked subscriptions rather than sharing one set.
        return new DataTemplate(() =>
        {
            SfButton cameraButton = new()
            {
                Background = Brush.White,
                StrokeThickness = 0,
                TextColor = Colors.Black,
                Text = AppResources.kamera,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100
            };
            cameraButton.Clicked += TakePhoto;

            // Only this button has a left margin, which leaves a 10-unit gap between the two
            // buttons.
            SfButton galleryButton = new()
            {
                Background = Brush.White,
                StrokeThickness = 0,
                TextColor = Colors.Black,
                Text = AppResources.galerija,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 100
            };
            galleryButton.Clicked += PickPhoto;

            StackLayout buttonStack = new()
            {
                Padding = new Thickness(20, 5, 20, 30),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    cameraButton,
                    galleryButton
                }
            };

            return buttonStack;
        });
    }

    #endregion
}
