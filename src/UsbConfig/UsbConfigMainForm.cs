/*
 * Main window that lists network nodes connected over USB and lets the user change their IP
 * settings. devices maps FTDI serial numbers to UsbConfigDevice objects, and each device gets one
 * grid row of seven NetworkNodeEntry cells that render live from the device. DeviceArrived and
 * DeviceRemoved re-enumerate the FTDI adapters and add or drop entries and rows. A 500 ms timer
 * repaints the grid and repeats ipcfg for devices still lacking address data. A double-click or
 * the context menu opens IpConfigurationForm and sends the command it builds.
 */
using Calderix.UsbConfig.NetworkNodeGrid;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Calderix.UsbConfig
{
    internal class UsbConfigMainForm : Form
    {
        /// <summary>
        /// Keyed by FTDI serial number, so an adapter that is already present is never opened a
        /// second time.
        /// </summary>
        private ConcurrentDictionary<string, UsbConfigDevice> devices = new ConcurrentDictionary<string, UsbConfigDevice>();
        private DataGridView grid;

        private System.ComponentModel.IContainer components;
        private Timer timerUpdateGrid;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;

        DataGridViewTextBoxColumn cnDevice = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnVersion = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnMode = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnIP = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnNetmask = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnGateway = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnMAC = new DataGridViewTextBoxColumn();

        ToolStripMenuItem menuItemConfigure = new ToolStripMenuItem("Configure");
        ToolStripMenuItem menuItemFirmware = new ToolStripMenuItem("Firmware update");

        /// <summary>
        /// Win32 key-down message id, compared against the raw message in ProcessKeyPreview.
        /// </summary>
        const int WM_KEYDOWN = 0x0100;

        public UsbConfigMainForm()
        {
            InitializeComponent();
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Escape closes the form from any child control. The message is still passed to the
            // base class afterwards.
            if (m.Msg == WM_KEYDOWN && (int)m.WParam == (int)System.Windows.Forms.Keys.Escape)
            {
                this.Close();
            }
            return base.ProcessKeyPreview(ref m);
        }

        public void DeviceArrived()
        {
            updateUsbConfigList();
        }

        public void DeviceRemoved()
        {
            deviceRemoved();
        }

        /// <summary>
        /// The grid is created in the Load handler, so this must run after grid is assigned and
        /// before columns or the context menu are set up.
        /// </summary>
        private void initGrid()
        {
            grid.AutoSize = true;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            grid.Dock = DockStyle.Fill;
            grid.AllowDrop = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.BackgroundColor = System.Drawing.SystemColors.Window;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Several rows may be selected at once, but the Configure handler acts only when
            // exactly one is selected.
            grid.MultiSelect = true;
            grid.AllowUserToOrderColumns = true;
            grid.RowHeadersVisible = false;
            grid.AllowUserToResizeRows = false;
            grid.AllowUserToResizeColumns = true;
            grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            grid.MouseClick += Grid_MouseClick;
            grid.CellDoubleClick += Grid_CellDoubleClick;
        }

        private void Grid_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // initContextMenu sets this strip during Load, before the grid can receive clicks.
                grid.ContextMenuStrip.Show(grid, e.Location);
            }
        }

        private void initContextMenu()
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            menuItemConfigure.Font = new Font(menuItemConfigure.Font, FontStyle.Bold);

            menuItemConfigure.Click += MenuItemConfigure_Click;
            menuItemFirmware.Click += MenuItemFirmware_Click;

            cms.Items.Add(menuItemConfigure);
            
            cms.Opening += ContextMenu_Opening;

            grid.ContextMenuStrip = cms;
        }

        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Updates the item states each time the menu opens: Configure needs exactly one
            // selected row, and Firmware needs at least one.
            menuItemConfigure.Enabled = grid.SelectedRows.Count == 1;
            menuItemFirmware.Enabled = grid.SelectedRows.Count > 0;
        }

        private void MenuItemFirmware_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Feature not available yet.", "Info");
        }

        private void MenuItemConfigure_Click(object sender, EventArgs e)
        {
            if (grid.SelectedRows.Count != 1)
                return;

            // Cells[0] is addressed by column index, not display position, so columns reordered by
            // the user still yield the Device entry. Every entry in a row refers to the same
            // device anyway.
            NetworkNodeEntry node = grid.SelectedRows[0].Cells[0].Value as NetworkNodeEntry;
            configure(node);
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 means the column header was double-clicked, and there is no device
            // there.
            if (e.RowIndex < 0)
                return;

            NetworkNodeEntry node = grid.Rows[e.RowIndex].Cells[0].Value as NetworkNodeEntry;
            configure(node);
        }

        private void configure(NetworkNodeEntry entry)
        {
            if (entry == null)
                return;

            // A device becomes ready only after its version answer has been parsed, which requires
            // at least one prompt and reply over the link.
            if (!entry.Device.Ready)
            {
                MessageBox.Show("Device not ready", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }


            IpConfigurationForm form = new IpConfigurationForm();
            
            // DHCP is checked first, so a device reporting both Auto IP and DHCP opens with the
            // DHCP settings. Static fields are prefilled only when neither flag is set.
            if (entry.Device.DHCP)
                form.SetDhcpConfiguration();
            else if (entry.Device.AutoIp)
                form.SetAutoIpConfiguration();
            else
                form.SetStaticIpConfiguration(entry.Device.IpAddr, entry.Device.Netmask, entry.Device.Gateway);
            
            
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The link may have closed while the dialog was open. SendCommand also writes
                // nothing unless the CLI has seen a prompt since its last command.
                if (entry.Device.Active)
                {
                    // Re-armed before the command goes out, so the prompt that ends the command's
                    // output triggers ipcfg and the row shows the new settings.
                    entry.Device.UpdateIpConfigWithNextPrompt();
                    entry.Device.SendCommand(form.GetIpCfg());
                }
                else
                    MessageBox.Show("Device not available", "Error");
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            form.Dispose();
        }

        /// <summary>
        /// All seven columns share width equally through identical FillWeight values, with a
        /// minimum of 80 pixels each. Their order matches the entries built in addDevice.
        /// </summary>
        private void initColumns()
        {
            cnDevice.HeaderText = "Device";
            cnDevice.FillWeight = 80;
            cnDevice.MinimumWidth = 80;

            cnVersion.HeaderText = "Version";
            cnVersion.FillWeight = 80;
            cnVersion.MinimumWidth = 80;

            cnMode.HeaderText = "Mode";
            cnMode.FillWeight = 80;
            cnMode.MinimumWidth = 80;

            cnIP.HeaderText = "IP Address";
            cnIP.FillWeight = 80;
            cnIP.MinimumWidth = 80;

            cnNetmask.HeaderText = "Netmask";
            cnNetmask.FillWeight = 80;
            cnNetmask.MinimumWidth = 80;

            cnGateway.HeaderText = "Gateway";
            cnGateway.FillWeight = 80;
            cnGateway.MinimumWidth = 80;

            cnMAC.HeaderText = "MAC Address";
            cnMAC.FillWeight = 80;
            cnMAC.MinimumWidth = 80;


            DataGridViewColumn[] columns = { cnDevice, cnVersion, cnMode, cnIP, cnNetmask, cnGateway, cnMAC };
            foreach (DataGridViewColumn column in columns)
            {
                column.ReadOnly = true;
                column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
                column.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            }

            grid.Columns.AddRange(columns);
        }

        private void updateUsbConfigList()
        {
            // A null adapter list ends the update without touching the devices or the status
            // label.
            FtdiEnumeration devEnum = new FtdiEnumeration();
            List<FtdiAdapterInfo> adapters = devEnum.GetFtdiAdapterList();

            if (adapters == null)
                return;

            foreach (FtdiAdapterInfo fai in adapters)
            {
                // Only unseen serials are added. Existing devices keep their open link and their
                // rows.
                if (!devices.ContainsKey(fai.Serial))
                {
                    // Constructing the device opens its FTDI link and immediately sends a line
                    // break.
                    UsbConfigDevice usbConfigDevice = new UsbConfigDevice(fai.Serial);
                    devices.TryAdd(fai.Serial, usbConfigDevice);
                    addDevice(usbConfigDevice);
                }
            }
            updateStatusLabel();
        }

        private void updateStatusLabel()
        {

            // The hint changes depending on whether any device is known.
            if (devices.Count > 0)
                statusLabel.Text = "Double click on device to change IP settings.";
            else
                statusLabel.Text = "Connect a network interface via USB.";
        }

        private void deviceRemoved()
        {
            FtdiEnumeration devEnum = new FtdiEnumeration();
            List<FtdiAdapterInfo> devicesCurrent = devEnum.GetFtdiAdapterList();
            List<string> removedDevices = new List<string>();
            List<DataGridViewRow> removedRows = new List<DataGridViewRow>();

            // As on arrival, a failed enumeration leaves the known devices and their rows alone.
            if (devicesCurrent == null)
                return;

            // The dictionary's Keys property returns a snapshot, so removing entries inside this
            // loop is allowed.
            foreach (string sn in devices.Keys)
            {
                bool found = false;
                foreach (FtdiAdapterInfo fai in devicesCurrent)
                {
                    if (fai.Serial == sn)
                        found = true;
                }
                
                // The device is taken out of the dictionary and closed first; its rows are
                // collected and removed further down by matching serial numbers.
                if (!found)
                {
                    removedDevices.Add(sn);
                    UsbConfigDevice usbConfigDevice = null;
                    devices.TryRemove(sn, out usbConfigDevice);
                    if (usbConfigDevice != null)
                        usbConfigDevice.Removed();
                }

                // This runs once per known serial, after any removal in that pass, so the last
                // iteration sets the label from the final count. When no devices are known, the
                // loop body never runs and the label is left as it was.
                updateStatusLabel();
            }
            // Rows are collected first and removed in a second pass, because removing them while
            // enumerating grid.Rows would change the collection being enumerated.
            foreach (DataGridViewRow r in grid.Rows)
            {
                NetworkNodeEntry entry = r.Cells[0].Value as NetworkNodeEntry;
                if (entry != null && removedDevices.Contains(entry.Device.Serial))
                    removedRows.Add(r);
            }

            foreach (DataGridViewRow r in removedRows)
            {
                grid.Rows.Remove(r);
            }
        }

        private void addDevice(UsbConfigDevice usbConfigDevice)
        {
            // One entry per column, in the same order as the columns added by initColumns.
            object[] data = { new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.Device),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.Version),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.Mode),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.IpAddr),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.Netmask),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.Gateway),
                          new NetworkNodeEntry(usbConfigDevice, NetworkNodeEntry.Column.MacAddr) };

            gridAddRows(data);
        }

        private delegate void GridAddDelegate(object[] data);
        /// <summary>
        /// When called off the grid's thread, it re-posts itself to that thread with BeginInvoke
        /// and returns at once. Any exception from posting or adding is discarded, and the row is
        /// then not added.
        /// </summary>
        private void gridAddRows(object[] data)
        {
            try
            {
                if (grid.InvokeRequired)
                {
                    grid.BeginInvoke(new GridAddDelegate(gridAddRows), new object[] { data });
                }
                else
                {
                    grid.Rows.Add(data);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The grid is built here rather than in InitializeComponent. It is set up and parented
        /// before the context menu is attached and before the first enumeration adds rows.
        /// </summary>
        private void NA4Config_Load(object sender, EventArgs e)
        {
            grid = new NetworkNodeGridView();
            initGrid();
            initColumns();

            grid.Parent = this;

            initContextMenu();

            updateUsbConfigList();
        }

        private void timerUpdateGrid_Tick(object sender, EventArgs e)
        {
            // The repaint calls each entry's ToString again, which is how newly parsed device
            // values appear in the grid.
            grid.Refresh();
            foreach (DataGridViewRow row in grid.Rows)
            {
                NetworkNodeEntry entry = row.Cells[0].Value as NetworkNodeEntry;
                if (entry != null && entry.Device.UpdateIpConfigRequired)
                {
                    // Repeats the query every tick until an address or netmask has been parsed.
                    // Each attempt is written only if the device's CLI has seen a prompt since its
                    // last command.
                    entry.Device.SendCommand("ipcfg");
                }
            }
        }

        private void UsbConfigMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so that no tick sends a command to a link that is being
            // closed.
            timerUpdateGrid.Stop();
            foreach (UsbConfigDevice usbConfigDevice in devices.Values)
            {
                usbConfigDevice.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the timer, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the 500 ms timer, enabled from construction, and the status strip, and wires the
        /// Load and FormClosing handlers. The grid is created in Load instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerUpdateGrid = new System.Windows.Forms.Timer(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerUpdateGrid
            // 
            this.timerUpdateGrid.Enabled = true;
            this.timerUpdateGrid.Interval = 500;
            this.timerUpdateGrid.Tick += new System.EventHandler(this.timerUpdateGrid_Tick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 141);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(756, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(12, 17);
            this.statusLabel.Text = "-";
            // 
            // UsbConfigMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 163);
            this.Controls.Add(this.statusStrip);
            this.Name = "UsbConfigMainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure network interfaces";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UsbConfigMainForm_FormClosing);
            this.Load += new System.EventHandler(this.NA4Config_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
