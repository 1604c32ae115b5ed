/*
 * Builds a function-data read of a channel's dynamic processor settings. The payload is the single
 * dynamic code byte, the channel goes in the high address byte with 1 in the low byte, and the
 * decoder type is DecodedDynamic.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get dynamic processor settings
    /// </summary>
    public class GetDynamic : DataPackage
    {
        public GetDynamic(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_DYNAMIC;

            this.decoder = typeof(DecodedDynamic);

            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// Forwards the object's DeviceAddr and DspAddrMsb.
        /// </summary>
        public GetDynamic(Calderix.Communication.Types.Dynamic dynamic, int retry = 2, int send_id = 0)
            : this(dynamic.DeviceAddr, dynamic.DspAddrMsb, retry, send_id)
        {
        }
    }
}
