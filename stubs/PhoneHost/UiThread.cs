// Stand-in for the phone's main (UI) thread and MAUI's platform dispatcher: one thread runs every
// UI action in order, and awaits on it come back to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace PhoneHost;

/// <summary>
/// The one UI thread: a queue of actions run in order, with a dispatcher and a synchronization
/// context over it, and a way to wait until the app has gone quiet.
/// </summary>
public sealed class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _busy;
    private long _lastActivity = Environment.TickCount64;

    /// <summary>Errors the app let escape on this thread, handed to the screen.</summary>
    public event Action<Exception> Error;

    /// <summary>Runs after each action, as the platform would catch up with what the app changed.</summary>
    public Action AfterEach;

    public UiThread()
    {
        _thread = new Thread(Loop) { Name = "UI", IsBackground = true };
        _thread.Start();
    }

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public bool Dispatch(Action action)
    {
        Interlocked.Increment(ref _busy);
        try
        {
            _queue.Add(action);
            return true;
        }
        catch (InvalidOperationException)
        {
            // The phone is off: what the app still posts is dropped.
            Interlocked.Decrement(ref _busy);
            return false;
        }
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiTimer(this);

    public IDispatcher GetForCurrentThread() => IsDispatchRequired ? null : this;

    public override void Post(SendOrPostCallback callback, object state) => Dispatch(() => callback(state));

    public override void Send(SendOrPostCallback callback, object state) => Invoke(() => callback(state));

    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs <paramref name="action"/> on the UI thread and waits for it.</summary>
    public T Invoke<T>(Func<T> action)
    {
        if (!IsDispatchRequired)
            return action();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatch(() =>
        {
            try { done.SetResult(action()); }
            catch (Exception ex) { done.SetException(ex); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    /// <summary>Counts work done off the UI thread (an HTTP call) as the app being busy.</summary>
    public void Begin() => Interlocked.Increment(ref _busy);

    public void End()
    {
        Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
        Interlocked.Decrement(ref _busy);
    }

    /// <summary>
    /// Waits until no action is queued or running, no HTTP call is open and nothing happened for
    /// <paramref name="quiet"/>; gives up after <paramref name="limit"/>.
    /// </summary>
    public void WaitIdle(TimeSpan quiet, TimeSpan limit)
    {
        var end = Environment.TickCount64 + (long)limit.TotalMilliseconds;
        while (Environment.TickCount64 < end)
        {
            if (Volatile.Read(ref _busy) == 0 && Environment.TickCount64 - Interlocked.Read(ref _lastActivity) >= quiet.TotalMilliseconds)
                return;
            Thread.Sleep(10);
        }
    }

    private void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try
            {
                action();
                AfterEach?.Invoke();
            }
            catch (Exception ex) { Error?.Invoke(ex); }
            finally { End(); }
        }
    }

    /// <summary>Ends the thread. (Not Dispose: the app's services hold this as its dispatcher provider.)</summary>
    public void Stop() => _queue.CompleteAdding();

    /// <summary>A dispatcher timer whose ticks run on the UI thread.</summary>
    private sealed class UiTimer : IDispatcherTimer
    {
        private readonly UiThread _ui;
        private Timer _timer;

        public UiTimer(UiThread ui) => _ui = ui;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _timer = new Timer(_ => _ui.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTick()
        {
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
