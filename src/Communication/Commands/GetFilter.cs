/*
 * Builds a function-data read of one filter, decoded as DecodedFilter. The filter code is the
 * single data byte, the channel is the high address byte and the filter number the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the Filter(s)
    /// </summary>
    public class GetFilter : DataPackage
    {
        public GetFilter(int deviceAddr, int channel, int filterNr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_FILTER;

            this.decoder = typeof(DecodedFilter);

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)filterNr;
        }

        /// <summary>
        /// Both address bytes come from the Types.Filter: DspAddrMsb as the channel and DspAddrLsb
        /// as the filter number.
        /// </summary>
        public GetFilter(Types.Filter filter, int retry = 2, int send_id = 0)
            : this(filter.DeviceAddr, filter.DspAddrMsb, filter.DspAddrLsb, retry, send_id)
        {
        }
    }
}
