// Stands in for the UI thread's dispatcher that MAUI's platform layer provides.
using Microsoft.Maui.Dispatching;

namespace StepProgressBarExample;

/// <summary>
/// A dispatcher for a program with no UI thread: every thread counts as the UI thread, so a
/// dispatched action runs at once on the caller's thread.
/// </summary>
public class StandInDispatcher : IDispatcher, IDispatcherProvider
{
    public bool IsDispatchRequired => false;

    public bool Dispatch(Action action)
    {
        action();
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(task => action());
        return true;
    }

    public IDispatcherTimer CreateTimer()
    {
        throw new NotSupportedException("The stand-in dispatcher has no timers.");
    }

    public IDispatcher? GetForCurrentThread()
    {
        return this;
    }
}
