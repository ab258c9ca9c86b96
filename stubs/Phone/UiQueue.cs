// Stand-in for the phone's UI thread: a single-threaded queue that the phone (or a test) pumps.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace OBDAVEL.Phone
{
    public class UiQueue : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> Work = new BlockingCollection<(SendOrPostCallback, object)>();
        public readonly int ThreadId = Environment.CurrentManagedThreadId;

        public bool IsUiThread => Environment.CurrentManagedThreadId == ThreadId;

        public override void Post(SendOrPostCallback d, object state) => Work.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread) d(state);
            else
            {
                using var done = new ManualResetEventSlim();
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs what is queued now, and what that queues, until the queue is empty.</summary>
        public void RunPending()
        {
            SetSynchronizationContext(this);
            while (Work.TryTake(out var item)) item.Item1(item.Item2);
        }

        /// <summary>Pumps until the condition holds or the time runs out; true when it holds.</summary>
        public bool RunUntil(Func<bool> condition, int milliseconds)
        {
            SetSynchronizationContext(this);
            var watch = Stopwatch.StartNew();
            while (true)
            {
                RunPending();
                if (condition()) return true;
                long left = milliseconds - watch.ElapsedMilliseconds;
                if (left <= 0) return false;
                if (Work.TryTake(out var item, (int)Math.Min(left, 20))) item.Item1(item.Item2);
            }
        }
    }
}
