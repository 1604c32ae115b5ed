/*
 * Builds a high-priority focus-delay write at address channel.function_index and logs the request.
 * The delay is multiplied by a million and sent as a two-byte word, high byte first.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Focus Delay
    /// </summary>
    public class SetFocusDelay : DataPackage
    {
        public SetFocusDelay(int deviceAddr, int channel, int function_index, double delay, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_FOCUS_DELAY, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)function_index;

            this.data = new byte[2];

            WORD w = new WORD();

            // A delay of 0.0025 becomes 2500, sent as 0x09, 0xC4. The scaled value replaces delay,
            // so the log line shows 2500.
            delay = delay * 1000000;
            w.Word = (UInt16)Math.Round(delay);
            data[0] = w.H;
            data[1] = w.L;

            // The log line shows the device, the two address bytes and the scaled delay.
            SystemLog.Instance.WriteLine(String.Format("SetFocusDelay {0} {1}.{2} {3}", deviceAddr, addr_msb, addr_lsb, delay));
        }

        public SetFocusDelay(Calderix.Communication.Types.FocusDelay focusDelay, int retry = 2, int send_id = 0)
            : this(focusDelay.DeviceAddr, focusDelay.DspAddrMsb, focusDelay.DspAddrLsb, focusDelay.Delay, retry, send_id)
        {
        }
    }
}
