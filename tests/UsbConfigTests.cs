using System;
using System.Linq;
using System.Windows.Forms;
using Calderix.UsbConfig;
using Xunit;

namespace Calderix.Tests
{
    public class UsbConfigTests
    {
        private static string row(DataGridView grid)
        {
            return string.Join("|", grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()));
        }

        [Fact]
        public void DialogReadsAdapterConsoleAndSendsNewIpSetting()
        {
            using (UsbConfigMainForm form = new UsbConfigMainForm())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.True(Wait.Until(() => grid.Rows.Count == 1 && row(grid).EndsWith("00:1E:C0:00:00:01")));
                Assert.Equal("CZ-NET|1.4.2|Auto IP / DHCP|169.254.0.1|255.255.0.0|0.0.0.0|00:1E:C0:00:00:01", row(grid));

                // Configure opens the IP form modally; a timer fills it in and presses OK.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    IpConfigurationForm ipForm = Application.OpenForms.OfType<IpConfigurationForm>().FirstOrDefault();
                    if (ipForm == null)
                        return;
                    timer.Stop();
                    ipForm.SetStaticIpConfiguration("192.0.2.10", "255.255.255.0", "192.0.2.1");
                    ipForm.Controls.Find("buttonOk", true).OfType<Button>().Single().PerformClick();
                };
                timer.Start();
                grid.Rows[0].Selected = true;
                grid.ContextMenuStrip.Items[0].PerformClick();

                Assert.True(Wait.Until(() => row(grid).Contains("Static IP")));
                Assert.Equal("CZ-NET|1.4.2|Static IP|192.0.2.10|255.255.255.0|192.0.2.1|00:1E:C0:00:00:01", row(grid));
                form.Close();
            }
        }
    }
}
