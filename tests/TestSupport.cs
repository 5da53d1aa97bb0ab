using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AxBZQ_JXD_WIFILib;
using BribeRo.Model.SelvoDor;
using BribeRo.StaticVariables;
using Xunit;

// The library keeps its handlers, settings and singletons in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BribeRo.Tests
{
    /// <summary>
    /// Puts the shared settings back to their start values after each test.
    /// </summary>
    public abstract class BellTestBase : IDisposable
    {
        static BellTestBase()
        {
            // A host runs the control on a thread with a message loop; the tests have none, so the
            // control must not install the WinForms context that would wait for one.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public virtual void Dispose()
        {
            PublicVariables.BellVsrsion = -1;
            PublicVariables.SendMsgDBMode = true;
            PublicVariables.DownloadDataDBMode = false;
        }

        /// <summary>
        /// A manager (a new one unless given) joined to the control the way SelvoDorBellManager
        /// joins it. The join starts the manager's endless send loop on the caller's
        /// synchronization context (a host's UI thread); here it is made on a new thread that has
        /// none, so no test waits on that loop.
        /// </summary>
        protected static JXDBellBusinessManager Join(AxBZQ_JXD_WIFI control, JXDBellBusinessManager manager = null)
        {
            manager = manager ?? new JXDBellBusinessManager();
            Thread thread = new Thread(() => manager.SetMainScreenOCX(control));
            thread.Start();
            thread.Join();
            return manager;
        }

        /// <summary>
        /// Waits until the control has been sent a call that starts with one of the prefixes
        /// (the library sends from background tasks) and returns the first such call.
        /// </summary>
        protected static string WaitForCall(AxBZQ_JXD_WIFI control, params string[] prefixes)
        {
            string found = null;
            WaitUntil(() => (found = control.Sent.FirstOrDefault(s => prefixes.Any(s.StartsWith))) != null);
            return found;
        }

        /// <summary>
        /// Waits without holding the test's thread, for work that continues on the test's
        /// synchronization context (the library's async void methods).
        /// </summary>
        protected static async Task WaitUntilAsync(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                await Task.Delay(20);
            }
        }

        protected static void WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Thread.Sleep(20);
            }
        }
    }
}
