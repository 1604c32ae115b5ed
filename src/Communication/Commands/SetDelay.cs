/*
 * Builds a high-priority write of a channel's delay at address channels.1 with a three-byte
 * payload. The payload is the delay in hundredths as a word, high byte first, then a flags byte.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set system delay
    /// </summary>
    public class SetDelay : DataPackage
    {
        public SetDelay(int deviceAddr, int channels, double delay, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_DELAY, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[3];

            WORD w = new WORD();

            // A delay of 2.5 becomes 250, sent as 0x00, 0xFA.
            w.Word = (UInt16)Math.Round(delay * 100);
            data[0] = w.H;
            data[1] = w.L;
            // Only the low eight bits of flags are kept.
            data[2] = (byte)flags;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetDelay(Types.SystemDelay delay, int retry = 2, int send_id = 0)
            : this(delay.DeviceAddr, delay.DspAddrMsb, delay.Delay, delay.Flags, retry, send_id)
        {
        }
    }
}
