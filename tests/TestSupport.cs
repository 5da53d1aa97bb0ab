using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AxBZQ_JXD_WIFILib;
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
        public virtual void Dispose()
        {
            PublicVariables.BellVsrsion = -1;
            PublicVariables.SendMsgDBMode = true;
            PublicVariables.DownloadDataDBMode = false;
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
