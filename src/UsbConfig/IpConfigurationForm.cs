/*
 * Dialog where the user picks DHCP, link-local-only or static IPv4 addressing, turned into an
 * ipcfg command string. Callers preset a mode with one of the Set methods, show the form, then
 * read GetIpCfg. Every radio change and text edit reruns checkConfig, which enables OK only for a
 * parseable host address, a contiguous netmask and an optional gateway, each tested against the
 * network and broadcast parts of the mask.
 */
using System;
using System.Windows.Forms;

namespace Calderix.UsbConfig
{
    internal partial class IpConfigurationForm : Form
    {
        /// <summary>
        /// Presets from SetStaticIpConfiguration are copied into the boxes each time Static is
        /// selected; edits are not written back, so switching away and back restores the presets.
        /// </summary>
        string ipText = "";
        string netmaskText = "";
        string gatewayText = "";

        public IpConfigurationForm()
        {
            InitializeComponent();
        }

        private void IpConfiguration_Load(object sender, EventArgs e)
        {

        }

        public void SetDhcpConfiguration()
        {
            radioButtonDHCP.Checked = true;
        }

        public void SetAutoIpConfiguration()
        {
            radioButtonAutoIp.Checked = true;
        }

        /// <summary>
        /// Values are stored before checking the button because the CheckedChanged it raises is
        /// what fills the boxes; if Static is already checked, no event fires and the boxes keep
        /// their text.
        /// </summary>
        public void SetStaticIpConfiguration(string ip, string netmask, string gateway)
        {
            ipText = ip;
            netmaskText = netmask;
            gatewayText = gateway;
            radioButtonStaticIp.Checked = true;
        }

        /// <summary>
        /// Setting the box texts raises TextChanged, which reruns the OK check after each
        /// assignment.
        /// </summary>
        private void enableStaticIpConfiguration(bool enable)
        {
            if (enable)
            {
                textBoxIp.Text = ipText;
                textBoxNetmask.Text = netmaskText;
                textBoxGateway.Text = gatewayText;
            }
            else
            {
                textBoxIp.Text = "";
                textBoxNetmask.Text = "";
                textBoxGateway.Text = "";
            }
            labelIp.Enabled = enable;
            labelNetmask.Enabled = enable;
            labelGateway.Enabled = enable;
            labelEgIp.Visible = enable;
            labelEgNetmask.Visible = enable;
            labelEgGateway.Visible = enable;
            textBoxIp.Enabled = enable;
            textBoxNetmask.Enabled = enable;
            textBoxGateway.Enabled = enable;
        }

        /// <summary>
        /// Each switch raises CheckedChanged on both the old and the new button, so this runs
        /// twice; it reads only the current state, so both runs end the same.
        /// </summary>
        private void checkRadioChanged()
        {
            if (radioButtonStaticIp.Checked == true)
            {
                enableStaticIpConfiguration(true);
                checkConfigSetButton();
            }
            else
            {
                enableStaticIpConfiguration(false);
                // Must follow the call above, whose text clearing had disabled OK.
                buttonOk.Enabled = true;
            }
        }

        private void checkConfigSetButton()
        {
            buttonOk.Enabled = checkConfig();
        }

        private bool checkConfig()
        {
            bool ok = true;
            byte[] ipaddr = new byte[4];
            byte[] mask = new byte[4];
            byte[] gateway = new byte[4];
            if (!parseAddr(textBoxIp.Text, ipaddr)) ok = false;
            if (ipaddr[0] > 223) ok = false;   // Class D and E addresses not supported
            if (!parseAddr(textBoxNetmask.Text, mask)) ok = false;
            if (mask[0] < 224) ok = false;
            // Check that the netmask is valid
            uint mask_value = getAddrValue(mask);
            bool in_mask = false;
            bool out_mask = false;
            for (int i = 31; i >= 0; i--)
            {
                uint bit = 1U << i;
                if ((mask_value & bit) == bit)
                {
                    in_mask = true;
                    if (out_mask) ok = false;   // Check for holes in mask
                }
                else
                {
                    if (in_mask)
                        out_mask = true;
                    else
                        ok = false; // Check for inconsistent mask
                }
            }

            // Stays 0 with no gateway; an all-zero IP can't match it below because it already
            // fails the host-part check.
            uint gw_value = 0;
            if (textBoxGateway.Text.Trim() != "")
            {
                if (!parseAddr(textBoxGateway.Text, gateway)) ok = false;
                if (gateway[0] > 223) ok = false;   // Class D and E addresses not supported
                gw_value = getAddrValue(gateway);
                if ((gw_value & ~mask_value) == 0) ok = false; // Check gateway isn't network address
                if ((gw_value & ~mask_value) == ~mask_value) ok = false; // Check gateway isn't broadcast address

            }
            uint ipaddr_value = getAddrValue(ipaddr);
            if ((ipaddr_value & ~mask_value) == 0) ok = false;
            if ((ipaddr_value & ~mask_value) == ~mask_value) ok = false; // Check IP isn't broadcast address
            if (ipaddr_value == gw_value) ok = false;
            return ok;
        }

        private uint getAddrValue(byte[] addr)
        {
            return ((uint)addr[0] << 24) + ((uint)addr[1] << 16) + ((uint)addr[2] << 8) + (uint)addr[3];
        }

        /// <summary>
        /// Needs exactly four dot-separated fields, each 0 to 255; a bad field such as "256", "" or
        /// "x" makes Convert.ToByte throw, and all four bytes are then reset to 0, so a failed
        /// parse leaves no partial address.
        /// </summary>
        private bool parseAddr(string text, byte[] addr)
        {
            if (addr.Length != 4) return false;
            string[] split = text.Split('.');
            if (split.Length != 4) return false;
            try
            {
                for (int i = 0; i < 4; i++) addr[i] = Convert.ToByte(split[i]);
            }
            catch
            {
                for (int i = 0; i < 4; i++) addr[i] = 0;
                return false;
            }
            return true;
        }

        private void radioButtonDHCP_CheckedChanged(object sender, EventArgs e)
        {
            checkRadioChanged();
        }

        private void radioButtonAutoIP_CheckedChanged(object sender, EventArgs e)
        {
            checkRadioChanged();
        }

        private void radioButtonStaticIp_CheckedChanged(object sender, EventArgs e)
        {
            checkRadioChanged();
        }

        private void textBoxIp_TextChanged(object sender, EventArgs e)
        {
            checkConfigSetButton();
        }

        private void textBoxNetmask_TextChanged(object sender, EventArgs e)
        {
            checkConfigSetButton();
        }

        private void textBoxGateway_TextChanged(object sender, EventArgs e)
        {
            checkConfigSetButton();
        }

        public string GetIpCfg()
        {
            if (radioButtonDHCP.Checked == true)
            {
                return "ipcfg dhcp auto";
            }
            else if (radioButtonAutoIp.Checked == true)
            {
                return "ipcfg auto";
            }
            else if (radioButtonStaticIp.Checked == true)
            {
                if (checkConfig())
                {
                    byte[] ipaddr = new byte[4];
                    byte[] mask = new byte[4];
                    byte[] gateway = new byte[4];
                    parseAddr(textBoxIp.Text, ipaddr);
                    parseAddr(textBoxNetmask.Text, mask);
                    parseAddr(textBoxGateway.Text, gateway);

                    return string.Format("ipcfg {0}.{1}.{2}.{3} {4}.{5}.{6}.{7} {8}.{9}.{10}.{11}", ipaddr[0], ipaddr[1], ipaddr[2], ipaddr[3], mask[0], mask[1], mask[2], mask[3], gateway[0], gateway[1], gateway[2], gateway[3]);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
