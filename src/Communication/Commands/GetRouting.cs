/*
 * Builds a function-data read of routing, decoded as DecodedRouting. The routing code is the
 * single data byte, the channel is the high address byte and a function index is the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the routing
    /// </summary>
    public class GetRouting : DataPackage
    {
        public GetRouting(int deviceAddr, int channel, int function_index, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_ROUTING;

            this.decoder = typeof(DecodedRouting);

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)function_index;
        }

        /// <summary>
        /// The channel and index come from DspAddrMsb and DspAddrLsb.
        /// </summary>
        public GetRouting(Types.Routing routing, int retry = 2, int send_id = 0)
            : this(routing.DeviceAddr, routing.DspAddrMsb, routing.DspAddrLsb, retry, send_id)
        {
        }
    }
}
