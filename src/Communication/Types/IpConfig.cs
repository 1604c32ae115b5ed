/*
 * Holds a 16-byte network configuration block: bytes 0–3 hold the IP address, 4–7 the netmask,
 * 8–11 the default gateway, 12–13 the port with the high byte first, and byte 15 a set of flag
 * bits. Properties format or change slices of this array under lockObject, mark the object Changed
 * and raise NewData. Load replaces the whole array with the one from another IpConfig. A new
 * object starts with Readback and Changed both true.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class IpConfig : DataType
    {
        /// <summary>
        /// The IP configuration data
        /// </summary>
        byte[] data;

        public IpConfig(int deviceAddr, byte[] data)
            : base(typeof(SetIpConfig), typeof(GetIpConfig), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.data = data;
            Readback = Changed = true;
        }

        public IpConfig(int deviceAddr)
            : this(deviceAddr, new byte[16])
        {
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
        }

        public string IpAddr
        {
            get
            {
                // Each byte is written as a decimal number and the four are joined with dots; the
                // netmask and gateway properties do the same for their slices.
                return data[0].ToString() + "." + data[1].ToString() + "." + data[2].ToString() + "." + data[3].ToString();
            }
        }

        public string Netmask
        {
            get
            {
                return data[4].ToString() + "." + data[5].ToString() + "." + data[6].ToString() + "." + data[7].ToString();
            }
        }

        public string DefaultGw
        {
            get
            {
                return data[8].ToString() + "." + data[9].ToString() + "." + data[10].ToString() + "." + data[11].ToString();
            }
        }

        /// <summary>
        /// Copies the first four bytes of each argument and clears the gateway bytes to zero; an
        /// argument shorter than four bytes throws IndexOutOfRangeException partway through the
        /// copy.
        /// </summary>
        public void SetIpConfig(byte[] ipAddr, byte[] netmask)
        {
            lock (lockObject)
            {
                for (int i = 0; i < 4; i++)
                    data[i] = ipAddr[i];
                for (int i = 0; i < 4; i++)
                    data[4 + i] = netmask[i];
                for (int i = 0; i < 4; i++)
                    data[8 + i] = 0;
                Changed = true;
            }
            emitNewData();
        }



        public ushort Port
        {
            get
            {
                // The port is big-endian: bytes 0x1F and 0x90 give 31*256+144 = 8080.
                return (ushort)(data[12] * 256 + data[13]);
            }
            set
            {
                lock (lockObject)
                {
                    // For example, 502 / 256 = 1 and 502 % 256 = 246, so the bytes become 1 and
                    // 246.
                    data[12] = (byte)(value / 256);
                    data[13] = (byte)(value % 256);
                    Changed = true;
                }
                emitNewData();
            }
        }

        public bool DhcpEnabled
        {
            get
            {
                // DHCP is bit 0 of byte 15, so any odd value reads as enabled.
                return data[15] % 2 == 1;
            }
            set
            {
                lock (lockObject)
                {
                    if (value)
                        data[15] |= 1;
                    else
                        data[15] &= 254;
                    Changed = true;
                }
                emitNewData();
            }
        }

        public bool FixedIp
        {
            get
            {
                // FixedIp is the inverse of DhcpEnabled and stores nothing of its own; setting it
                // goes through the DhcpEnabled setter, which takes the lock and raises NewData.
                return !DhcpEnabled;
            }
            set
            {
                if (value)
                    DhcpEnabled = false;
                else
                    DhcpEnabled = true;
            }
        }

        public bool AutodiscoverDisabled
        {
            get
            {
                // Autodiscover uses bit 6 (64) of byte 15; clearing it uses 191, which keeps every
                // bit except 64.
                return (data[15] & 64) == 64;
            }
            set
            {
                lock (lockObject)
                {
                    if (value)
                        data[15] |= 64;
                    else
                        data[15] &= 191;
                    Changed = true;
                }
                emitNewData();
            }
        }

        public bool AutoIp
        {
            get
            {
                // AutoIp uses bit 7 (128) of byte 15; clearing it uses 127.
                return (data[15] & 128) == 128;
            }
            set
            {
                lock (lockObject)
                {
                    if (value)
                        data[15] |= 128;
                    else
                        data[15] &= 127;
                    Changed = true;
                }
                emitNewData();
            }
        }

        public override event EventHandler NewData;

        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }

        public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
        {
            IpConfig ipConfig = data as IpConfig;
            if (ipConfig == null)
                return;
            lock (lockObject)
            {
                // The reference is taken, not copied, so afterwards this object and the source
                // share one array, and later writes through either are seen by both.
                this.data = ipConfig.Data;
            }
            emitNewData();
        }
    }
}
