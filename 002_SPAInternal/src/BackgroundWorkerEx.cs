/*
 * A BackgroundWorker that can also be stopped at once: StopImmediately aborts the thread running
 * DoWork instead of waiting for the work to check CancellationPending. RunWorkerCompleted still
 * follows, with Cancelled set.
 */
using System.ComponentModel;
using System.Threading;

namespace SPAInternal
{
    public class BackgroundWorkerEx : BackgroundWorker
    {
        private readonly object lockObject = new object();
        private Thread workerThread;

        public void StopImmediately()
        {
            lock (lockObject)
            {
                if (workerThread != null)
                {
                    workerThread.Abort();
                }
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    lock (lockObject)
                    {
                        workerThread = Thread.CurrentThread;
                    }
                    base.OnDoWork(e);
                }
                finally
                {
                    // once this runs, StopImmediately no longer reaches the thread, and an abort
                    // already asked for is raised at the end of this block and caught below
                    lock (lockObject)
                    {
                        workerThread = null;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true;
                Thread.ResetAbort();
            }
        }
    }
}
