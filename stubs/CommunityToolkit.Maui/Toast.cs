// Stand-in for the toasts of CommunityToolkit.Maui (not served here): a toast is handed to whoever
// shows it (the phone) through Toast.Shown.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

/// <summary>
/// A short message. <see cref="Show"/> hands it to <see cref="Shown"/> and completes at once.
/// </summary>
public class Toast : IToast
{
    private Toast(string text, ToastDuration duration, double textSize)
    {
        Text = text;
        Duration = duration;
        TextSize = textSize;
    }

    /// <summary>
    /// Raised for each toast shown; the screen shows its <see cref="Text"/>.
    /// </summary>
    public static event Action<Toast> Shown;

    public string Text { get; }

    public ToastDuration Duration { get; }

    public double TextSize { get; }

    public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) => new Toast(message, duration, textSize);

    public Task Show(CancellationToken token = default)
    {
        Shown?.Invoke(this);
        return Task.CompletedTask;
    }
}
