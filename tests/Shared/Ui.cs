using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;


namespace Tests
{
    /// <summary>Runs each test's window work on one thread, as the container's UI thread does.</summary>
    public static class Ui
    {
        private static BlockingCollection<Action> work;

        static Ui()
        {
            StartThread();
        }

        /// <summary>A new UI thread; one that hangs in a dialog is left behind, so the next test can run.</summary>
        private static void StartThread()
        {
            var queue = work = new BlockingCollection<Action>();
            var thread = new Thread(() => { foreach (var a in queue.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>What the container's driver printed during the test (dump, messages).</summary>
        public static System.IO.StringWriter Output;

        public static void Do(Action action)
        {
            Output = new System.IO.StringWriter();
            Host.Container.Out = Output;
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally
                {
                    Host.Container.CloseWindows();
                    done.Set();
                }
            });
            if (!done.Wait(TimeSpan.FromSeconds(120)))
            {
                StartThread();
                throw new TimeoutException("The test's window work did not end within 2 minutes (a dialog left open?)\n" + Output);
            }
            if (error != null) throw new Exception(error.Message, error);
        }
    }
}
