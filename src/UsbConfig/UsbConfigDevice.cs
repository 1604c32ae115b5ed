/*
 * Represents one USB-attached network node, reached over an FTDI link opened by its serial number.
 * Bytes from Ftdi are fed into a NetworkNodeCli, and anything the CLI writes is sent back through
 * Ftdi. After the initial line break, the first prompt triggers "version" and a later prompt
 * triggers "ipcfg". Cli_Reply parses the answers into the name, version, addressing flags and IP
 * fields that the grid displays. UpdateIpConfigWithNextPrompt re-arms the ipcfg query so the
 * fields are refreshed after a configuration change.
 */
using System;

namespace Calderix.UsbConfig
{
    internal class UsbConfigDevice
    {
        /// <summary>
        /// Stays NotSet until an ipcfg reply reports the flag. Any reported value other than "yes"
        /// counts as No.
        /// </summary>
        private enum IpMode
        {
            NotSet = 0,
            Yes,
            No
        }

        private Ftdi ftdi;
        private NetworkNodeCli cli;
        private string serial;

        string name = "";
        string version = "";

        IpMode autoIp;
        IpMode dhcp;
        string ipAddr = "";
        string netmask = "";
        string gateway = "";
        string macAddr = "";

        /// <summary>
        /// versionSent and ipcfgSent make each automatic query go out at most once. After both are
        /// set, prompts send nothing until UpdateIpConfigWithNextPrompt clears ipcfgSent.
        /// </summary>
        bool versionSent;

        bool ipcfgSent;

        public UsbConfigDevice(string ftdiSerial)
        {
            serial = ftdiSerial;
            cli = new NetworkNodeCli();
            cli.Write += Cli_Write;
            cli.Prompt += Cli_Prompt;
            cli.Reply += Cli_Reply;
            ftdi = new Ftdi(ftdiSerial, true);
            ftdi.Received += Ftdi_Received;

            // Runs after every handler is attached, because its line break travels through
            // Cli_Write to ftdi.
            cli.Enter();
        }

        public string Serial { get { return serial;  } }

        private void Cli_Reply(object sender, CliReplyEventArgs e)
        {
            switch (e.Cmd)
            {
                case "version":
                    // The first data line is split on spaces. The first word becomes the name, and
                    // the third word, if it starts with 'v', becomes the version without that
                    // letter; "abc x v1.2" gives "abc" and "1.2". parseReply only raises Reply
                    // when at least one data line exists, so index 0 is present.
                    string[] res = e.Reply[0].Split(new char[] { ' ' });
                    if (res.Length > 2)
                    {
                        name = res[0];
                        // If the third word lacks the 'v', the name is still stored but the
                        // version stays empty, so Ready remains false.
                        if (res[2].StartsWith("v"))
                        {
                            version = res[2].Substring(1);
                            break;
                        }
                    }
                    break;
                case "ipcfg":
                    foreach (string line in e.Reply)
                    {
                        // Splits at the first colon only, so a value that contains colons, such as
                        // a MAC address, stays whole. The value is trimmed of surrounding spaces.
                        string[] param = line.Split(new char[] { ':' }, 2);
                        if (param.Length == 2)
                        {
                            string key = param[0];
                            string val = param[1].Trim();

                            // Keys are matched by prefix, so padding or extra text after the key
                            // name still matches. Lines that match no key are skipped.
                            if (key.StartsWith("MAC Address"))
                            {
                                macAddr = val;
                                continue;
                            }
                            if (key.StartsWith("IPv4 Address"))
                            {
                                ipAddr = val;
                                continue;
                            }
                            if (key.StartsWith("Netmask"))
                            {
                                netmask = val;
                                continue;
                            }
                            if (key.StartsWith("Gateway"))
                            {
                                gateway = val;
                                continue;
                            }
                            if (key.StartsWith("AUTOIP"))
                            {
                                if (val == "yes") autoIp = IpMode.Yes;
                                else autoIp = IpMode.No;
                                continue;
                            }
                            if (key.StartsWith("DHCP"))
                            {
                                if (val == "yes") dhcp = IpMode.Yes;
                                else dhcp = IpMode.No;
                                continue;
                            }
                        }
                    }
                    break;
            }


        }

        private void Cli_Write(object sender, CliWriteEventArgs e)
        {
            ftdi.Write(e.Buffer);
        }

        /// <summary>
        /// The first prompt sends "version", a later prompt sends "ipcfg", and after that prompts
        /// do nothing. Because cli.SendCommand writes only after a prompt, each query follows the
        /// previous answer.
        /// </summary>
        private void Cli_Prompt(object sender, EventArgs e)
        {

            if (!versionSent)
            {
                cli.SendCommand("version");
                versionSent = true;

            }
            else
            {

                if (!ipcfgSent)
                {
                    cli.SendCommand("ipcfg");
                    ipcfgSent = true;
                }
            }
        }

        /// <summary>
        /// The next prompt, typically the one that ends the output of a command sent right after
        /// this call, then triggers a fresh "ipcfg".
        /// </summary>
        public void UpdateIpConfigWithNextPrompt()
        {
            ipcfgSent = false;
        }

        /// <summary>
        /// True when ipcfg has been sent but neither an address nor a netmask has been parsed yet.
        /// The form's timer polls this and asks again.
        /// </summary>
        public bool UpdateIpConfigRequired { get { return ipAddr == "" && netmask == "" && ipcfgSent == true; } }

        /// <summary>
        /// Requires a parsed name and version, which only arrive after "version" has been sent and
        /// answered.
        /// </summary>
        public bool Ready { get { return name != "" && version != "" && versionSent == true;  } }

        public void SendCommand(string command)
        {
            cli.SendCommand(command);
        }

        private void Ftdi_Received(object sender, FtdiRxEventArgs e)
        {
            cli.Feed(e.Buffer);
        }

        public string Name { get { return name; } }
        public string Version { get { return version; } }
        
        /// <summary>
        /// Maps the two flags to a label and returns an empty string while either flag is still
        /// NotSet.
        /// </summary>
        public string Mode
        {
            get
            {
                if (autoIp == IpMode.No && dhcp == IpMode.No)
                    return "Static IP";
                if (autoIp == IpMode.Yes && dhcp == IpMode.No)
                    return "Auto IP";
                if (autoIp == IpMode.Yes && dhcp == IpMode.Yes)
                    return "Auto IP / DHCP";
                if (autoIp == IpMode.No && dhcp == IpMode.Yes)
                    return "DHCP";
                return "";
            }
        }

        public string IpAddr { get { return ipAddr; } }
        
        public string Netmask { get { return netmask; } }

        public string Gateway { get { return gateway; } }

        public string MacAddr { get { return macAddr; } }



        public bool DHCP { get { return dhcp == IpMode.Yes; } }
        public bool AutoIp { get { return autoIp == IpMode.Yes; } }

        /// <summary>
        /// Removed and Close do the same thing: both close the FTDI link, after which Active reads
        /// false.
        /// </summary>
        public void Removed()
        {
            ftdi.Close();
        }

        public bool Active { get { return ftdi.IsOpen;  } }

        public void Close()
        {
            ftdi.Close();
        }

        public override string ToString()
        {
            return this.Name;
        }

    }
}
