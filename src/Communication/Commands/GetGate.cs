/*
 * Builds a function-data read of a channel's gate settings, with the gate code as the single data
 * byte. The address is the channel in the high byte and 1 in the low byte, the same address
 * SetGate writes.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get boolean gate threshold
    /// </summary>
    public class GetGate : DataPackage
    {
        public GetGate(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_GATE;

            this.decoder = typeof(DecodedGate);

            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// Forwards the object's DeviceAddr and DspAddrMsb.
        /// </summary>
        public GetGate(Types.Gate gate, int retry = 2, int send_id = 0)
            : this(gate.DeviceAddr, gate.DspAddrMsb, retry, send_id)
        {
        }
    }
}
