/*
 * Packs a channel's limit, compress and ratio values plus a flag byte into a seven-byte DA_DYNAMIC
 * payload sent at high priority; the second constructor takes the same values from a Dynamic
 * object, using its DspAddrMsb as the channels.
 */
using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    public class SetDynamic : DataPackage
    {
        /// <summary>
        /// Create a SetDynamic object that changes the dynamic settings for a specific channel
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="channels">Channels</param>
        /// <param name="limit">Limit</param>
        /// <param name="compress">Compress</param>
        /// <param name="ratio">Ratio</param>
        /// <param name="flags">Class Mask</param>
        /// <param name="retry">Number of retries</param>
        public SetDynamic(int deviceAddr, int channels, Double limit, Double compress, Double ratio, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_DYNAMIC /* Set dynamic command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.data = new byte[7];
            WORD m_dynamic_limit = new WORD();
            // Each value is sent in tenths as a signed 16-bit word, H byte first: a limit of -12.5
            // rounds to -125 and goes out as 0xFF83 through the short-to-ushort cast. Math.Round
            // rounds midpoints to even, so 0.25 becomes 2, not 3.
            m_dynamic_limit.Word = (ushort)(short)(System.Math.Round(limit * 10));
            this.data[0] = m_dynamic_limit.H;
            this.data[1] = m_dynamic_limit.L;
            WORD m_dynamic_compress = new WORD();
            m_dynamic_compress.Word = (ushort)(short)(System.Math.Round(compress * 10));
            this.data[2] = m_dynamic_compress.H;
            this.data[3] = m_dynamic_compress.L;
            WORD m_dynamic_ratio = new WORD();
            m_dynamic_ratio.Word = (ushort)(short)(System.Math.Round(ratio * 10));
            this.data[4] = m_dynamic_ratio.H;
            this.data[5] = m_dynamic_ratio.L;
            this.data[6] = (byte)flags;
            // The argument byte is fixed at 1, and the target channels go in the high address
            // byte.
            this.addr_lsb = (byte)0x1;
            this.addr_msb = (byte)channels;
        }

        public SetDynamic(Dynamic dynamic, int retry = 2, int send_id = 0)
            : this(dynamic.DeviceAddr, dynamic.DspAddrMsb, dynamic.Limit, dynamic.Compress, dynamic.Ratio, dynamic.Flags, retry, send_id)
        {

        }
    }
}
