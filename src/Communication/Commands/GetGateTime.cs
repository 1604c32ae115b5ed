/*
 * Builds a function-data read of a channel's gate release time, with the gate-time code as the
 * only data byte. The address is channel.1, the same address SetGateTime writes.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get gate release time
    /// </summary>
    public class GetGateTime : DataPackage
    {
        public GetGateTime(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_GATE_TIME;

            this.decoder = typeof(DecodedGateTime);

            this.addr_msb = (byte)channel;
            // The low address byte is fixed; only the channel varies.
            this.addr_lsb = 1;
        }

        public GetGateTime(Types.GateTime gateTime, int retry = 2, int send_id = 0)
            : this(gateTime.DeviceAddr, gateTime.DspAddrMsb, retry, send_id)
        {
        }
    }
}
