/*
 * Builds a function-data read of dynamic processor gain. The dynamic-gain code is the one data
 * byte, the channel is the high address byte and an index is the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get dynamic processor gain
    /// </summary>
    public class GetDynamicGain : DataPackage
    {
        public GetDynamicGain(int deviceAddr, int channel, int index, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_DYNAMIC_GAIN;

            this.decoder = typeof(DecodedDynamicGain);

            this.addr_msb = (byte)channel;
            // Only the low eight bits of index survive the cast.
            this.addr_lsb = (byte)index;
        }

        /// <summary>
        /// Always asks for index 1, as SetDynamicGain's object overload also writes index 1.
        /// </summary>
        public GetDynamicGain(Types.DynamicGain dynamicGain, int retry = 2, int send_id = 0)
            : this(dynamicGain.DeviceAddr, dynamicGain.DspAddrMsb, 1, retry, send_id)
        {
        }
    }
}
