/*
 * Builds a request for one channel's name, with the channel in the high address byte and the low
 * byte fixed at 1.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the channel name
    /// </summary>
    public class GetChannelName : DataPackage
    {
        public GetChannelName(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_CHANNEL_NAME, retry, send_id)
        {
            this.decoder = typeof(DecodedChannelName);
            // The cast keeps only the low eight bits of the channel number.
            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// Forwards the object's DeviceAddr and DspAddrMsb to the first constructor.
        /// </summary>
        public GetChannelName(Types.ChannelName name, int retry = 2, int send_id = 0)
            : this(name.DeviceAddr, name.DspAddrMsb, retry, send_id)
        {
        }
    }
}
