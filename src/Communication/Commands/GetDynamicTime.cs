/*
 * Builds a function-data read of the dynamic time values that SetDynamicTime writes. The
 * dynamic-time code is the single data byte, the channel goes in the high address byte and 1 in
 * the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get dynamic processor time
    /// </summary>
    public class GetDynamicTime : DataPackage
    {
        public GetDynamicTime(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_DYNAMIC_TIME;

            this.decoder = typeof(DecodedDynamicTime);
            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// The channel comes from the object's DspAddrMsb.
        /// </summary>
        public GetDynamicTime(Types.DynamicTime dynamicTime, int retry = 2, int send_id = 0)
            : this(dynamicTime.DeviceAddr, dynamicTime.DspAddrMsb, retry, send_id)
        {
        }
    }
}
