/*
 * Windows Forms window that hosts one CalderixCom: its toolbar buttons call the library's jobs (a
 * scan of addresses 1 to 254, a volume read or write built from the three number boxes, and the
 * node and USB configuration dialogs). Each library event appends a line to the log through write,
 * which moves calls from other threads onto the UI thread. Once the window has a handle, it is
 * registered for USB notifications on Windows NT, and every window message is passed to
 * com.WndProc before normal handling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Calderix.Communication;
using Calderix.Communication.Types;

namespace Calderix.Example
{
    /// <summary>
    /// Example host of the library: creates CalderixCom, lists its events and offers its jobs.
    /// </summary>
    public class MainForm : Form
    {
        private readonly CalderixCom com;
        private readonly TextBox log = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        private readonly NumericUpDown address = new NumericUpDown { Minimum = 1, Maximum = 254, Value = 1, Width = 50 };
        private readonly NumericUpDown channel = new NumericUpDown { Minimum = 0, Maximum = 255, Value = 1, Width = 50 };
        private readonly NumericUpDown gain = new NumericUpDown { Minimum = (decimal)Volume.MinGain, Maximum = (decimal)Volume.MaxGain, DecimalPlaces = 1, Increment = 0.5m, Width = 60 };

        public MainForm()
        {
            Text = "CalderixCom example";
            Width = 760;
            Height = 480;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // The handlers read com only when clicked, which is after the constructor has assigned
            // it further down.
            bar.Controls.Add(button("Scan", (s, e) => com.Query(1, 254)));
            bar.Controls.Add(new Label { Text = "Address", AutoSize = true });
            bar.Controls.Add(address);
            bar.Controls.Add(new Label { Text = "Channel", AutoSize = true });
            bar.Controls.Add(channel);
            bar.Controls.Add(new Label { Text = "Gain dB", AutoSize = true });
            bar.Controls.Add(gain);
            bar.Controls.Add(button("Read volume", (s, e) => sendVolume(true)));
            bar.Controls.Add(button("Set volume", (s, e) => sendVolume(false)));
            bar.Controls.Add(button("Nodes...", (s, e) => com.Configure()));
            bar.Controls.Add(button("USB interfaces...", (s, e) => { com.Close(); com.UsbConfig(); com.Open(); }));
            // The fill-docked log is added before the top-docked bar so that the bar takes its
            // strip first and the log fills what is left; in the other order the log would lie
            // under the bar.
            Controls.Add(log);
            Controls.Add(bar);

            com = new CalderixCom("CalderixComExample", true);
            // Active nodes get " (active)" after their text, and " - no active node" is appended
            // whenever StatusOk is false.
            com.ComStatusUpdate += (s, e) => write("Nodes: " + string.Join(", ", com.GetNodeInfoList().Select(n => n + (n.Active ? " (active)" : ""))) + (com.StatusOk() ? "" : " - no active node"));
            com.NewDevice += (s, e) => write(e.ToString());
            com.DataReceived += (s, e) => write(string.Format("Device {0}: {1}", e.Data.DeviceAddr, e));
            com.DataTimeout += (s, e) => write(e.ToString());
            com.DataCanceled += (s, e) => write(e.ToString());
            com.Notification += (s, e) => write(e.Type + ": " + e);
            // The device status arrives as the sender, so it is cast to ComDeviceStatus to read
            // Online; a sender of any other type would throw InvalidCastException.
            com.DeviceStatusChanged += (s, e) => write("Device status: " + s + (((ComDeviceStatus)s).Online ? " online" : " offline"));
            // Writes the node list once at start, without active marks, since no status update has
            // been handled yet.
            write("Nodes: " + string.Join(", ", com.GetNodeInfoList()));
        }

        private static Button button(string text, EventHandler click)
        {
            Button b = new Button { Text = text, AutoSize = true };
            b.Click += click;
            return b;
        }

        private void sendVolume(bool read)
        {
            // The number boxes hold decimals, so they are cast; their ranges keep the address at 1
            // to 254, the channel at 0 to 255, and the gain within Volume's limits in steps of
            // 0.5.
            Volume volume = new Volume((int)address.Value, (int)channel.Value, 0, (double)gain.Value, true);
            // Read and set send the same package; a read only adds StartReadback before sending.
            if (read)
                volume.StartReadback();
            com.Send(volume, 2);
        }

        private void write(string text)
        {
            // Library events may be raised off the UI thread, and the text box may only be touched
            // on it, so such calls are re-queued through BeginInvoke without waiting.
            if (InvokeRequired)
                BeginInvoke(new Action<string>(write), text);
            else
                log.AppendText(text + Environment.NewLine);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The registration calls user32, so it is made only on Windows NT platforms and only
            // once a handle exists.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                com.RegisterUsbNotification(Handle);
        }

        protected override void WndProc(ref Message m)
        {
            // com is null until the constructor assigns it, so messages arriving before then skip
            // it.
            if (com != null)
                com.WndProc(m.Msg, m.WParam);
            base.WndProc(ref m);
        }

        /// <summary>
        /// Windows Forms needs the UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
