/*
 * Builds a high-priority gain-line write at address channel.function_index and logs the request
 * with the unscaled gain. The gain is sent in tenths as a signed word, high byte first.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Focus Mod Gain
    /// </summary>
    public class SetGainLine : DataPackage
    {
        public SetGainLine(int deviceAddr, int channel, int function_index, double gain, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GAIN_LINE, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)function_index;

            this.data = new byte[2];

            SIGNED_WORD w = new SIGNED_WORD();

            // A gain of -3.5 rounds to -35; the signed word carries negative gains. Math.Round
            // sends halves to even, so 0.25 gives 2, not 3.
            w.Word = (System.Int16)Math.Round(gain * 10);
            data[0] = w.H;
            data[1] = w.L;

            // The log shows the gain as passed in, before scaling to tenths.
            SystemLog.Instance.WriteLine(String.Format("SetGainLine {0} {1}.{2} {3}", deviceAddr, addr_msb, addr_lsb, gain));
        }

        public SetGainLine(Calderix.Communication.Types.FocusGainLine gainLine, int retry = 2, int send_id = 0)
            : this(gainLine.DeviceAddr, gainLine.DspAddrMsb, gainLine.DspAddrLsb, gainLine.Gain, retry, send_id)
        {
        }
    }
}
