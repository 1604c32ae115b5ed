using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Volume step of 0.1 dB units as a signed word, high byte first, on the same 0x96 command as
    /// SetMute.
    /// </summary>
    public class SetVolumeRelative : DataPackage
    {
        /// <summary>
        /// Create a new SetVolumeRelative object that sets an relative volume for a specific channel
        /// </summary>
        /// <param name="deviceAddr">Device addresss</param>
        /// <param name="channels">Channel</param>
        /// <param name="gain">Volume</param>
        /// <param name="retry">Retry count</param>
        public SetVolumeRelative(int deviceAddr, int channels, Double gain, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x96, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)0x1;
            SIGNED_WORD gain_fixed = new SIGNED_WORD();
            // Rounded to tenths: -3.25 dB gives -32 or -33 depending on the rounding mode, and 2.5
            // dB gives 25; beyond about ±3276.7 dB the value no longer fits in a short.
            gain_fixed.Word = (short)(System.Math.Round(gain * 10));
            this.data = new byte[3];
            this.data[0] = gain_fixed.H;
            this.data[1] = gain_fixed.L;
            // Mode byte 1 marks a relative change, where SetMute uses 5 or 0 in the same place.
            this.data[2] = (byte)0x1;
        }
    }
}
