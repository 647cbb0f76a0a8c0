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
        private bool stopRequested;

        public void StopImmediately()
        {
            lock (lockObject)
            {
                if (workerThread != null)
                {
                    workerThread.Abort();
                }
                else if (IsBusy)
                {
                    // the work has been asked for but has not started yet
                    stopRequested = true;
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
                        if (stopRequested)
                        {
                            e.Cancel = true;
                            return;
                        }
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

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            lock (lockObject)
            {
                stopRequested = false;
            }
            base.OnRunWorkerCompleted(e);
        }
    }
}
