/*
 * Builds a high-priority write of a channel's dynamic processor attack and release times at
 * address channels.1. Each time is sent in tenths as a word, high byte first, in a four-byte
 * payload.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set the attack and release time for the dynamic processor's side chain
    /// </summary>
    public class SetDynamicTime : DataPackage
    {
        public SetDynamicTime(int deviceAddr, int channels, double attack, double release, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_DYNAMIC_TIME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[4];

            WORD w = new WORD();

            // An attack of 1.5 rounds to 15 and goes into bytes 0 and 1 as 0x00, 0x0F.
            w.Word = (UInt16)Math.Round(attack * 10);
            data[0] = w.H;
            data[1] = w.L;
            // The release fills bytes 2 and 3 the same way, so 200 becomes 2000, sent as 0x07,
            // 0xD0.
            w.Word = (UInt16)Math.Round(release * 10);
            data[2] = w.H;
            data[3] = w.L;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetDynamicTime(Types.DynamicTime dynamicTime, int retry = 2, int send_id = 0)
            : this(dynamicTime.DeviceAddr, dynamicTime.DspAddrMsb, dynamicTime.Attack, dynamicTime.Release, retry, send_id)
        {
        }
    }
}
