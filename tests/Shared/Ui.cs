using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;


namespace Tests
{
    /// <summary>Runs each test's window work on one thread, as the container's UI thread does.</summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (var a in work.GetConsumingEnumerable()) a(); });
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
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        foreach (Form f in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                            f.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null) throw new Exception(error.Message, error);
        }
    }
}
