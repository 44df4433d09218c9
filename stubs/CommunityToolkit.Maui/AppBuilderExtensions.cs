// Stand-in for the start-up call of CommunityToolkit.Maui (not served here).
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>
    /// Calling it loads this library, so that pages inflated from XAML afterwards find the
    /// toolkit's XML namespace.
    /// </summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
