/*
 * Declares the Android launcher activity that hosts the MAUI app, starting with the splash theme.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Predalnik
{
    /// <summary>
    /// The listed configuration changes are handled in place, so rotation or density changes don't
    /// recreate the activity.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
    }
}
