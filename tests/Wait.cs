using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Calderix.Tests
{
    /// <summary>
    /// Waits for a condition while pumping window messages, so forms on the test thread keep working.
    /// </summary>
    internal static class Wait
    {
        public static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
