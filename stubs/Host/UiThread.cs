// Stands in for the phone's UI thread and the dispatcher MAUI's platform gives it: one thread runs, in order, all
// the app posts to it (Dispatch, timers, awaits that resume on it); the driver waits until it has nothing left to do.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace DormeDex.Host;

public sealed class UiThread : IDispatcherProvider, IDispatcher
{
    readonly BlockingCollection<(Action Action, bool Work)> queue = new();
    readonly Thread thread;
    long work;
    int pending;

    public UiThread()
    {
        thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        thread.Start();
    }

    /// <summary>Grows with each piece of work the app runs on this thread (timer ticks aside).</summary>
    public long Work => Interlocked.Read(ref work);

    /// <summary>True while work is queued, running or due later.</summary>
    public bool Busy => pending > 0;

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public IDispatcher GetForCurrentThread() => IsDispatchRequired ? null : this;

    public bool Dispatch(Action action)
    {
        Post(action, true);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref pending);
        Task.Delay(delay).ContinueWith(_ =>
        {
            Post(action, true);
            Interlocked.Decrement(ref pending);
        });
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>Runs func on this thread and returns its result (at once when called on it).</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (!IsDispatchRequired)
            return func();
        var done = new TaskCompletionSource<T>();
        Post(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception e) { done.SetException(e); }
        }, true);
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    void Post(Action action, bool isWork)
    {
        if (isWork)
            Interlocked.Increment(ref pending);
        queue.Add((action, isWork));
    }

    void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(new Context(this));
        foreach (var (action, isWork) in queue.GetConsumingEnumerable())
        {
            try { action(); }
            catch (Exception e) { Platform.Output("[error] " + e); }
            if (isWork)
            {
                Interlocked.Increment(ref work);
                Interlocked.Decrement(ref pending);
            }
        }
    }

    sealed class Context(UiThread ui) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => ui.Post(() => d(state), true);

        public override void Send(SendOrPostCallback d, object state) => ui.Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class Timer(UiThread ui) : IDispatcherTimer
    {
        System.Threading.Timer timer;

        public TimeSpan Interval { get; set; }

        public bool IsRepeating { get; set; } = true;

        public bool IsRunning => timer != null;

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new System.Threading.Timer(_ => ui.Post(OnTick, false), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        void OnTick()
        {
            if (!IsRunning)
                return;
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
