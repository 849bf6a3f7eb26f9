/*
 * Runs an action once after a delay in milliseconds and lets the caller cancel it. ClearTimeout
 * must get the source SetTimeout returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Belneno.Web.Utilities
{
    public static class TimeoutHelper
    {
        public static System.Threading.CancellationTokenSource SetTimeout(Action action, int timeout)
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            CancellationToken ct = cts.Token;

            Task.Delay(timeout).ContinueWith(task =>
            {
                // Catches a cancel that lands after the continuation has started.
                if (!ct.IsCancellationRequested)
                    action();
            }, ct);

            return cts;
        }

        public static void ClearTimeout(CancellationTokenSource cts)
        {
            cts.Cancel();
        }
    }
}
