/*
 * Launches the app's Android activity in portrait and, once the base MAUI setup has run, gives
 * this activity to the fingerprint plugin.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.Fingerprint;

namespace Jalleria;

/// <summary>
/// The listed configuration changes are handled in place instead of recreating the activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait)]
public class MainActivity : Microsoft.Maui.MauiAppCompatActivity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        CrossFingerprint.SetCurrentActivityResolver(() => this);
    }
}
