/*
 * Builds a high-priority volume write at address channels.1 with three bytes: the gain in tenths
 * as a signed word, high byte first, then a flags byte.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set volume
    /// </summary>
    public class SetVolume : DataPackage
    {
        public SetVolume(int deviceAddr, int channels, double gain, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_VOLUME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[3];

            SIGNED_WORD w = new SIGNED_WORD();

            // A gain of -12.5 rounds to -125, carried by the signed word.
            w.Word = (System.Int16)Math.Round(gain * 10);
            data[0] = w.H;
            data[1] = w.L;
            // Only the low eight bits of flags are kept.
            data[2] = (byte)flags;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetVolume(Types.Volume volume, int retry = 2, int send_id = 0)
            : this(volume.DeviceAddr, volume.DspAddrMsb, volume.Gain, volume.Flags, retry, send_id)
        {
        }
    }
}
