using System;
using System.Threading;

namespace Host
{
    /// <summary>
    /// Runs a call that starts `async void` work (which its caller cannot await) and waits until that work is done,
    /// as the native host's message loop would keep running for it: the async void methods report their start and end
    /// to the synchronization context they begin under.
    /// </summary>
    public sealed class PendingWork : SynchronizationContext
    {
        private readonly ManualResetEvent m_done = new ManualResetEvent(false);
        private int m_count;

        public static void Run(Action start)
        {
            var context = new PendingWork();
            SynchronizationContext previous = Current;
            SetSynchronizationContext(context);
            try
            {
                start();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
            if (Volatile.Read(ref context.m_count) > 0)
                context.m_done.WaitOne();
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref m_count);
        }

        public override void OperationCompleted()
        {
            if (Interlocked.Decrement(ref m_count) == 0)
                m_done.Set();
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                SetSynchronizationContext(this);
                callback(state);
            });
        }
    }
}
