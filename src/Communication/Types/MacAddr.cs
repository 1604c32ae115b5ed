/*
 * Holds a device's MAC address as a byte array and formats it for display, using SetIpConfig and
 * GetIpConfig as its command types. Both constructors set Readback and Changed to true; Load takes
 * the array from another MacAddr and raises NewData.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class MacAddr : DataType
    {
        /// <summary>
        /// The MAC address
        /// </summary>
        byte[] macAddr;

        public MacAddr(int deviceAddr)
            : base(typeof(SetIpConfig), typeof(GetIpConfig), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            macAddr = new byte[6];
            Readback = Changed = true;
        }

        public MacAddr(int deviceAddr, byte[] macAddr)
            : base(typeof(SetIpConfig), typeof(GetIpConfig), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.macAddr = macAddr;
            Readback = Changed = true;
        }
        public byte[] Data
        {
            get
            {
                return this.macAddr;
            }
        }

        public override string ToString()
        {
            string ret = "";
            // Each byte becomes two upper-case hex digits joined by dashes, so bytes 0x0A and 0xFF
            // give "0A-FF"; an empty array gives an empty string.
            for (int i = 0; i < macAddr.Length; i++)
            {
                ret += string.Format("{0:X2}", macAddr[i]);
                if (i < macAddr.Length - 1)
                    ret += "-";
            }
            return ret;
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
            MacAddr macAddr = data as MacAddr;
            if (macAddr == null)
                return;
            lock (lockObject)
            {
                // The array reference is shared with the source object rather than copied.
                this.macAddr = macAddr.Data;
            }
            emitNewData();
        }
    }
}
