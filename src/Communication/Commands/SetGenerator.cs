/*
 * Builds a high-priority generator write at address channels.1 with a six-byte payload. The
 * payload holds the gain in tenths as a signed word, the frequency as a word, a flags byte and a
 * final byte fixed at 1.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set generator
    /// </summary>
    public class SetGenerator : DataPackage
    {
        public SetGenerator(int deviceAddr, int channels, double gain, int frequency, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GENERATOR, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[6];

            // The last byte is set before the others and never changes.
            data[5] = 1;

            WORD w = new WORD();
            SIGNED_WORD sw = new SIGNED_WORD();

            // A gain of -6 becomes -60, written high byte first into bytes 0 and 1.
            sw.Word = (System.Int16)Math.Round(gain * 10);
            data[0] = sw.H;
            data[1] = sw.L;
            // A frequency of 1000 goes out as 0x03, 0xE8 in bytes 2 and 3.
            w.Word = (UInt16)frequency;
            data[2] = w.H;
            data[3] = w.L;

            // Only the low eight bits of flags are kept.
            data[4] = (byte)flags;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetGenerator(Calderix.Communication.Types.Generator generator, int retry = 2, int send_id = 0)
            : this(generator.DeviceAddr, generator.DspAddrMsb, generator.Gain, generator.Freq, generator.Flags, retry, send_id)
        {
        }
    }
}
