using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.toolkit.Notifier
{
    /// <summary>
    /// Awaitable auto-reset event. Each Set releases one queued waiter, oldest first. With no
    /// waiter, Set stores a single signal, and repeated Sets collapse into that one signal.
    /// </summary>
    public class AsyncAutoResetEvent
    {
        private readonly Queue<TaskEntry> m_waits = new Queue<TaskEntry>();
        private bool m_signaled;
        /// <summary>
        /// Shared completed task returned when a stored signal is consumed, so no new task is
        /// allocated.
        /// </summary>
        private static readonly Task s_completed = Task.FromResult(true);

        public Task WaitAsync(CancellationToken token = default)
        {
            lock (m_waits)
            {
                if ( m_signaled)
                {
                    // Consuming the signal clears it, so only one caller passes per stored signal.
                    m_signaled = false;
                    return s_completed;
                }

                var tcs = new TaskCompletionSource<bool>();

                var entry = new TaskEntry(tcs, token);
                m_waits.Enqueue(entry);

                var registration = token.Register(() => CancelWaiter(entry));
                tcs.Task.ContinueWith(_ => registration.Dispose(), TaskContinuationOptions.ExecuteSynchronously);
                
                return tcs.Task;
            }
        }
        
        public void Set()
        {
            TaskEntry toRelease = null;
            lock (m_waits)
            {
                if (m_waits.Count > 0)
                {
                    toRelease = m_waits.Dequeue();
                }
                else if (!m_signaled)
                {
                    m_signaled = true;

                }
            }
            // Completed after leaving the lock, so continuations running inline on this thread do
            // not run while the lock is held.
            toRelease?.Task.SetResult(true);
        }


        private void CancelWaiter(TaskEntry entry)
        {
            bool removed = false;
            lock (m_waits)
            {
                int count = m_waits.Count;
                for (int i = 0; i < count; i++)
                {
                    var queued = m_waits.Dequeue();
                    if (ReferenceEquals(queued, entry))
                    {
                        removed = true;
                    }
                    else
                    {
                        m_waits.Enqueue(queued);
                    }
                }
            }
            if (removed)
            {
                entry.Task.TrySetCanceled(entry.CancellationToken);
            }
        }

        private void SetCanceled()
        {
            TaskEntry toRelease = null;
            lock (m_waits)
            {
                if (m_waits.Count > 0)
                {
                    toRelease = m_waits.Dequeue();
                }
                else if (!m_signaled)
                {
                    m_signaled = true;
                }
            }
            toRelease?.Task.SetCanceled(toRelease.CancellationToken);
        }
    }
}
