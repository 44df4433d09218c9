// Stand-in for Syncfusion.Licensing (not served here). No licence server can be reached, so every
// key is refused, and the controls go on working as in trial mode.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    /// <summary>
    /// Refuses the key: none is registered.
    /// </summary>
    public static void RegisterLicense(string licenseKey)
    {
        System.Diagnostics.Debug.WriteLine("The licence key was refused; the controls run in trial mode.");
    }
}
