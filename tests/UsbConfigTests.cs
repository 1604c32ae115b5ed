/*
 * Drives UsbConfigMainForm, which lists adapters and their network settings in a grid. One test
 * changes an adapter's IP setting through the IPv4 dialog on the grid's context menu. The other
 * hides the FTDI driver DLL so that listing fails during a removal.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calderix.UsbConfig;
using Xunit;
using static Calderix.Tests.UsbStand;

namespace Calderix.Tests
{
    public class UsbConfigTests
    {
        /// <summary>
        /// Joins the first row's cell values with "|"; a row must exist, which is why the Until
        /// below tests the count first and &amp;&amp; keeps this from running on an empty grid.
        /// </summary>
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
                // The row must end with the adapter's MAC before the whole row is compared.
                Until(() => grid.Rows.Count == 1 && row(grid).EndsWith("00:1E:C0:00:00:01"), "the adapter's settings");
                Assert.Equal("CZ-NET|1.4.2|Auto IP / DHCP|169.254.0.1|255.255.0.0|0.0.0.0|00:1E:C0:00:00:01", row(grid));

                grid.Rows[0].Selected = true;
                // The first context-menu item opens the IPv4 dialog for the selected row, and
                // Drive fills in a static address and confirms it.
                Drive("IPv4 configuration", () => { grid.ContextMenuStrip.Items[0].PerformClick(); return 0; }, ipForm =>
                {
                    ((IpConfigurationForm)ipForm).SetStaticIpConfiguration("192.0.2.10", "255.255.255.0", "192.0.2.1");
                    Click(ipForm, "Ok");
                });

                Until(() => row(grid).Contains("Static IP"), "the new setting");
                Assert.Equal("CZ-NET|1.4.2|Static IP|192.0.2.10|255.255.255.0|192.0.2.1|00:1E:C0:00:00:01", row(grid));
                form.Close();
            }
        }

        [Fact]
        public void ARemovalWhileTheAdaptersCannotBeListedKeepsTheRows()
        {
            string driver = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ftd2xx.dll";
            using (UsbConfigMainForm form = new UsbConfigMainForm())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Until(() => grid.Rows.Count == 1, "the adapter");

                // With the driver DLL moved away the adapters cannot be listed; it is moved back
                // right after the call, before any assertion can fail.
                File.Move(driver, driver + ".away");
                Exception failure = Record.Exception(() => form.DeviceRemoved());
                File.Move(driver + ".away", driver);
                int rows = grid.Rows.Count;
                form.Close();

                Assert.Null(failure);
                Assert.Equal(1, rows);
            }
        }
    }
}
