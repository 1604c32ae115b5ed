/*
 * Defines a double-buffered DataGridView and the value object placed in each cell of the
 * configuration grid. Each NetworkNodeEntry pairs a UsbConfigDevice with one column and shows that
 * device's current property through ToString. A repaint therefore displays freshly parsed values
 * without any cell being rewritten.
 */
using System;
using System.Windows.Forms;

namespace Calderix.UsbConfig.NetworkNodeGrid
{
    internal class NetworkNodeGridView : DataGridView
    {
        public NetworkNodeGridView()
        {
            DoubleBuffered = true;
        }
    }

    internal class NetworkNodeEntry
    {
        /// <summary>
        /// The column an entry shows comes from this value, not from the cell's position.
        /// UsbConfigMainForm.addDevice creates the entries in this same order to match its grid
        /// columns.
        /// </summary>
        public enum Column
        {
            Device,
            Version,
            Mode,
            IpAddr,
            Netmask,
            Gateway,
            MacAddr
        }

        UsbConfigDevice device;
        Column column;

        public NetworkNodeEntry(UsbConfigDevice device, Column column)
        {
            this.device = device;
            this.column = column;
        }

        public UsbConfigDevice Device { get { return device; } }

        /// <summary>
        /// A column value not handled by the switch gives "?", and an entry without a device gives
        /// "NULL".
        /// </summary>
        public override string ToString()
        {
            if (device != null)
            {
                switch(column)
                {
                    case Column.Device:
                        return device.Name;
                    case Column.Version:
                        return device.Version;
                    case Column.Mode:
                        return device.Mode;
                    case Column.IpAddr:
                        return device.IpAddr;
                    case Column.Netmask:
                        return device.Netmask;
                    case Column.Gateway:
                        return device.Gateway;
                    case Column.MacAddr:
                        return device.MacAddr;
                }
                return "?";
            }
            else
                return "NULL";
        }
    }
}
