// Stand-in for the phone's UI thread: one thread that runs the work posted to it, with its own
// SynchronizationContext, so that awaits in the app come back to it as they do on Android.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace CyviRo.Host.Platform
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int pending;      // posted work not yet run
        int operations;   // async void methods still running (OperationStarted/Completed)
        int requests;     // HTTP requests of the app still waiting for their answer

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>
        /// Set by the dialog stand-ins while a question waits for a person's answer: the app is
        /// then as idle as it can get.
        /// </summary>
        public Func<bool> IsWaitingForAnswer { get; set; } = () => false;

        /// <summary>Runs after each piece of work, as a screen would look at the pages again.</summary>
        public Action AfterEachWork { get; set; }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                    AfterEachWork?.Invoke();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("UI thread: " + ex);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
                d(state);
            else
                Invoke(() => d(state));
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Counts the app's HTTP requests: a task that nothing awaits still keeps it busy.</summary>
        public void RequestStarted() => Interlocked.Increment(ref requests);

        public void RequestEnded() => Interlocked.Decrement(ref requests);

        public void Post(Action action) => Post(_ => action(), null);

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            var done = new TaskCompletionSource<bool>();
            Post(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            done.Task.GetAwaiter().GetResult();
        }

        public T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            Invoke(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Waits until nothing is queued and no async void method of the app is still running
        /// (or a question waits for an answer). False when the timeout passes first.
        /// </summary>
        public bool WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            int quiet = 0;
            while (DateTime.UtcNow < end)
            {
                bool idle = Volatile.Read(ref pending) == 0 && Volatile.Read(ref requests) <= 0
                    && (Volatile.Read(ref operations) <= 0 || IsWaitingForAnswer());
                quiet = idle ? quiet + 1 : 0;
                if (quiet >= 3)
                    return true;
                Thread.Sleep(15);
            }
            return false;
        }
    }
}
