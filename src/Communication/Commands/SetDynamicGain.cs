using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set the gain for the dynamic processor's side chain
    /// </summary>
    public class SetDynamicGain : DataPackage
    {
        /// <param name="deviceAddr"></param>
        /// <param name="channels"></param>
        /// <param name="index">1=normal, 2=sub, 3=pre</param>
        /// <param name="gain"></param>
        /// <param name="retry"></param>
        /// <param name="send_id"></param>
        public SetDynamicGain(int deviceAddr, int channels, int index, double gain, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_DYNAMIC_GAIN, retry, send_id)
        {
            // The gain is sent in tenths as a word, high byte first, so 3.5 goes out as 35 (0x00,
            // 0x23); a negative gain goes out as two's complement.
            this.Priority = CalteZaPriority.High;
            data = new byte[3];

            WORD w = new WORD();

            w.Word = (UInt16)(short)Math.Round(gain * 10);
            data[0] = w.H;
            data[1] = w.L;

            // The third byte is always 1 here.
            data[2] = 1;

            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)index;
        }

        /// <summary>
        /// The record constructor always uses index 1, so it can only set the normal gain.
        /// </summary>
        public SetDynamicGain(Types.DynamicGain gain, int retry = 2, int send_id = 0)
            : this(gain.DeviceAddr, gain.DspAddrMsb, 1, gain.Gain, retry, send_id)
        {
        }
    }
}
