/*
 * Builds a high-priority write of a channel's gate release time at address channels.1. The release
 * value is sent unscaled as a two-byte word, high byte first.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set gate release time
    /// </summary>
    public class SetGateTime : DataPackage
    {
        public SetGateTime(int deviceAddr, int channels, int release, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GATE_TIME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[2];

            WORD w = new WORD();

            // A release of 500 goes out as 0x01, 0xF4.
            w.Word = (UInt16)release;
            data[0] = w.H;
            data[1] = w.L;

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        public SetGateTime(Calderix.Communication.Types.GateTime gateTime, int retry = 2, int send_id = 0)
            : this(gateTime.DeviceAddr, gateTime.DspAddrMsb, gateTime.Release, retry, send_id)
        {
        }
    }
}
