using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Routing command 0x81: the gain is sent in tenths as a big-endian word, followed by the class
    /// mask.
    /// </summary>
    public class SetRouting : DataPackage
    {
        /// <summary>
        /// Create a SetRouting object that sets a class to be enabled or disabled for a specific channel
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="channels">Channel</param>
        /// <param name="function_index">Function index</param>
        /// <param name="gain">Gain in dB</param>
        /// <param name="flags">Class mask</param>
        /// <param name="retry"></param>
        public SetRouting(int deviceAddr, int channels, int function_index, double gain, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_ROUTING /* set routing command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.data = new byte[3];
            WORD m_gain = new WORD();
            // A negative gain becomes two's complement through the short cast: -3.5 gives -35,
            // sent as 0xFFDD.
            m_gain.Word = (ushort)(short)(System.Math.Round(gain * 10));
            this.data[0] = m_gain.H;
            this.data[1] = m_gain.L;
            this.data[2] = (byte)flags;
            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)function_index;
        }

        public SetRouting(Routing routing, int retry = 2, int send_id = 0)
            : this(routing.DeviceAddr, routing.DspAddrMsb, routing.DspAddrLsb, routing.Gain, routing.Flags, retry, send_id)
        {

        }
    }
}
