/*
 * Builds a function-data read of an Xover setting, decoded as DecodedXover. The Xover code is the
 * single data byte, the channel is the high address byte and the function index is the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Input Xover
    /// </summary>
    public class GetXover : DataPackage
    {
        public GetXover(int deviceAddr, int channel, int function_index, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_XOVER;

            this.decoder = typeof(DecodedXover);

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)function_index;
        }

        /// <summary>
        /// Both address bytes come from the Types.Xover: DspAddrMsb and DspAddrLsb.
        /// </summary>
        public GetXover(Types.Xover xover, int retry = 2, int send_id = 0)
            : this(xover.DeviceAddr, xover.DspAddrMsb, xover.DspAddrLsb, retry, send_id)
        {
        }
    }
}
