using System;
#if ANDROID
using Android.Graphics;
#endif
using Jalleria.Platforms.Hepers;
namespace Jalleria;

/// <summary>
/// Detects the on-screen keyboard by measuring how much of the window height the visible display
/// frame no longer covers.
/// </summary>
public class KeyboardHelper : IKeyboardHelper
{

    public void RegisterForKeyboardNotifications()
    {
#if ANDROID
        // Uses the activity that is current when this runs. If the activity is recreated, the
        // handler stays attached to the old window.
        Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.Window.DecorView.ViewTreeObserver.GlobalLayout += OnGlobalLayout;
#endif
    }

    public void UnregisterForKeyboardNotifications()
    {
#if ANDROID
        // Must run on the same activity as registration, or the handler is never removed.
        Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.Window.DecorView.ViewTreeObserver.GlobalLayout -= OnGlobalLayout;
#endif
    }

#if ANDROID
    private void OnGlobalLayout(object sender, EventArgs e)
    {
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;

        Rect r = new Rect();
        var contentView = activity.Window.DecorView.RootView;
        contentView.GetWindowVisibleDisplayFrame(r);


        int screenHeight = contentView.Height;

        int keypadHeight = screenHeight - r.Height();

        // A shortfall above 15% of the height counts as the keyboard. Smaller gaps, such as system
        // bars, count as hidden. Example: height 2000, visible 1200, gap 800 > 300, so
        // "KeyboardShown".
        if (keypadHeight > screenHeight * 0.15)
        {
            // Sent on every layout pass, so subscribers may receive the same state many times in a
            // row.
            MessagingCenter.Send<IKeyboardHelper>(this, "KeyboardShown");
        }
        else
        {
            MessagingCenter.Send<IKeyboardHelper>(this, "KeyboardHidden");
        }
    }
#endif
}
