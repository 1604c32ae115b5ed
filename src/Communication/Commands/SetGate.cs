using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set gate threshold
    /// </summary>
    public class SetGate : DataPackage
    {
        /// <summary>
        /// The threshold is sent in tenths as a word, so 4.2 becomes 42; a negative threshold goes
        /// out as two's complement.
        /// </summary>
        public SetGate(int deviceAddr, int channels, double threshold, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GATE, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[3];

            WORD w = new WORD();

            w.Word = (UInt16)(short)Math.Round(threshold * 10);
            data[0] = w.H;
            data[1] = w.L;
            data[2] = (byte)flags;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetGate(Types.Gate gate, int retry = 2, int send_id = 0)
            : this(gate.DeviceAddr, gate.DspAddrMsb, gate.Threshold, gate.Flags, retry, send_id)
        {
        }
    }
}
