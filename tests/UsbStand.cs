/*
 * Runs a USB plugin test against a file of adapter lines. The constructor writes the lines and
 * points the FTDI.AdaptersSetting environment variable at that file. Connect then builds a
 * CalderixCom under a unique folder, and Plug feeds it device-change messages. Find and Until poll
 * while pumping WinForms messages, and Drive scripts modal dialogs from inside their own loop.
 * Dispose empties the list, signals removal and restores the variable.
 */
using Calderix.Communication;
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Calderix.Tests
{
    /// <summary>
    /// The FTDI stand-in's adapters file, set as its setting while the test runs, and the
    /// CalderixCom the test connects. Dispose unplugs every adapter, so the plugin closes them all
    /// for the next test.
    /// </summary>
    internal sealed class UsbStand : IDisposable
    {
        /// <summary>
        /// Passed by Plug as the message's wParam.
        /// </summary>
        public const int Arrival = 0x8000;
        public const int Removal = 0x8004;

        /// <summary>
        /// Read when the object is created, so Dispose can put back the earlier value, even when
        /// none was set.
        /// </summary>
        private readonly string previous = Environment.GetEnvironmentVariable(FTDI.AdaptersSetting);
        private readonly string adaptersFile = Path.GetTempFileName();
        /// <summary>
        /// A fresh folder per test, so each CalderixCom gets its own config path, as ConfigFile
        /// shows.
        /// </summary>
        private readonly string folder = "Test " + Guid.NewGuid().ToString("N");
        private CalderixCom com;

        public UsbStand(params string[] adapters)
        {
            // The file is written before the setting points at it.
            Attach(adapters);
            Environment.SetEnvironmentVariable(FTDI.AdaptersSetting, adaptersFile);
        }

        public static string Adapter(string serial, string bus)
        {
            // For example, Adapter("A1", "2") gives "A1;Calderix USB Interface;2".
            return serial + ";Calderix USB Interface;" + bus;
        }

        public string ConfigFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calderix Audio AG", folder, "calteza.xml"); }
        }

        public void Attach(params string[] adapters)
        {
            // Overwrites the whole list; with no arguments it leaves the file empty.
            File.WriteAllLines(adaptersFile, adapters);
        }

        public CalderixCom Connect(bool discover)
        {
            // Kept for Plug, Find and Dispose, so Connect must come before Plug and Find.
            return com = new CalderixCom(folder, discover);
        }

        public void Plug(int change)
        {
            // 0x0219 is the Windows WM_DEVICECHANGE message.
            com.WndProc(0x0219, (IntPtr)change);
        }

        /// <summary>
        /// Scans the addresses, again while any is missing, until each has a device.
        /// </summary>
        public void Find(int first, int last)
        {
            Until(() =>
            {
                com.Query(first, last);
                // With first 1 and last 3 the range is 1, 2, 3, and each must be taken.
                return Enumerable.Range(first, last - first + 1).All(a => !com.IsDeviceAddrFree(a));
            }, "the devices");
        }

        public static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls for at most 8000 ms, testing the condition on every pass.
            while (!condition() && watch.ElapsedMilliseconds < 8000)
            {
                // Lets queued window messages and timers run on this thread while it waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Tests once more, so a success right at the deadline still passes.
            Assert.True(condition(), "timed out waiting for " + what);
        }

        /// <summary>
        /// Calls open, which shows a modal dialog, and runs script on that dialog from the dialog's
        /// own message loop; the script must close it. A failing script closes it and fails here.
        /// </summary>
        public static T Drive<T>(string title, Func<T> open, Action<Form> script)
        {
            // Saved here and restored after the dialog returns, since the dialog's message loop
            // can install its own context.
            SynchronizationContext context = SynchronizationContext.Current;
            Stopwatch watch = Stopwatch.StartNew();
            Exception failure = null;
            T result;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 20;
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
                    // Ticks every 20 ms until a visible form has the title; after 8 s the script
                    // runs with null.
                    if (form == null && watch.ElapsedMilliseconds < 8000)
                        return;
                    // Stopped first, so later ticks can't run the script again while it runs.
                    timer.Stop();
                    try
                    {
                        script(form);
                    }
                    catch (Exception ex)
                    {
                        // Kept rather than thrown out of the Tick handler; closing the form lets
                        // open return.
                        failure = ex;
                        if (form != null)
                            form.Close();
                    }
                };
                timer.Start();
                // Blocks in the modal loop, which is where the timer ticks run.
                result = open();
            }
            SynchronizationContext.SetSynchronizationContext(context);
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        public static IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            // Walks depth-first, yielding each parent before its children.
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in Controls<T>(c))
                    yield return inner;
            }
        }

        public static void Click(Form form, string text)
        {
            // Single throws when no button, or more than one, has this text.
            Controls<Button>(form).Single(b => b.Text == text).PerformClick();
        }

        public void Dispose()
        {
            if (com != null)
            {
                // An empty list followed by a removal message leaves the plugin with no adapters.
                Attach();
                Plug(Removal);
            }
            Environment.SetEnvironmentVariable(FTDI.AdaptersSetting, previous);
            File.Delete(adaptersFile);
        }
    }
}
