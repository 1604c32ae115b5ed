/*
 * Builds a function-data read whose one-byte payload holds the delay code, addressed to a channel
 * with low address byte 1 and decoded as DecodedDelay.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the Delay
    /// </summary>
    public class GetDelay : DataPackage
    {
        public GetDelay(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            // Some reads here, such as GetAmpGain, pass the function code to the base constructor;
            // this one carries it as the only data byte.
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_DELAY;

            this.decoder = typeof(DecodedDelay);

            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// Takes the channel from the SystemDelay's DspAddrMsb.
        /// </summary>
        public GetDelay(Types.SystemDelay delay, int retry = 2, int send_id = 0)
            : this(delay.DeviceAddr, delay.DspAddrMsb, retry, send_id)
        {
        }
    }
}
