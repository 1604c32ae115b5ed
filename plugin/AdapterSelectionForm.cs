/*
 * Modal dialog that shows the given adapters in a checked list, one item per adapter object as its
 * ToString renders it. After ShowDialog returns OK, the caller reads the ticked ones from
 * CheckedAdapters. Enter and Escape act as OK and Cancel.
 */
using Calderix.UsbConfig;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calderix.Communication.Usb
{
    /// <summary>
    /// Lists the attached adapters by serial; OK returns the checked ones.
    /// </summary>
    internal class AdapterSelectionForm : Form
    {
        private CheckedListBox list = new CheckedListBox();

        public AdapterSelectionForm(List<FtdiAdapterInfo> adapters)
        {
            Button buttonOk = new Button();
            Button buttonCancel = new Button();
            FlowLayoutPanel buttons = new FlowLayoutPanel();

            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            // With right-to-left flow, the first control added (Cancel) sits at the right edge and
            // OK to its left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 32;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);

            // The fill-docked list is added to the form before the bottom bar, so the bar docks
            // first and the list takes the rest.
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            foreach (FtdiAdapterInfo adapter in adapters)
                list.Items.Add(adapter);

            this.Text = "Add CalteZa USB nodes";
            this.ClientSize = new System.Drawing.Size(260, 180);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.Controls.Add(list);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Builds a new list on each read, in the list's checked order; it is empty when nothing is
        /// ticked.
        /// </summary>
        public List<FtdiAdapterInfo> CheckedAdapters
        {
            get
            {
                List<FtdiAdapterInfo> adapters = new List<FtdiAdapterInfo>();
                foreach (FtdiAdapterInfo adapter in list.CheckedItems)
                    adapters.Add(adapter);
                return adapters;
            }
        }
    }
}
