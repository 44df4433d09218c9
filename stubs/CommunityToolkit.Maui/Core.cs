// Stand-in for the toast and status-bar types of CommunityToolkit.Maui.Core (not served here).
namespace CommunityToolkit.Maui.Core;

public interface IToast
{
    Task Show(CancellationToken token = default);
}

public enum ToastDuration
{
    Short,
    Long
}

public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}
