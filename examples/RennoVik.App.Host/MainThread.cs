using System.Collections.Concurrent;
using System.Threading;

namespace RennoVik.App.Host
{
    /// <summary>The phone's main (UI) thread: the app starts on it, and what awaits on it (the pages' and view models'
    /// async work, the user's taps) comes back to it, one piece at a time, as on Android's main looper.</summary>
    public sealed class MainThread : SynchronizationContext
    {
        public static readonly MainThread Instance = new MainThread();

        readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread _thread;

        MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        // an exception nothing catches ends the thread, and the process with it (the app crashes)
        void Loop()
        {
            foreach (var (work, state) in _queue.GetConsumingEnumerable())
            {
                SetSynchronizationContext(this);
                work(state);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent) { d(state); return; }
            using var done = new ManualResetEventSlim();
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            Post(_ =>
            {
                try { d(state); }
                catch (System.Exception e) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            }, null);
            done.Wait();
            error?.Throw();
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
