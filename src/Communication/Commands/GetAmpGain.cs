/*
 * Builds a read request for one channel's amplifier gain. It uses the function-data read code and
 * passes the channel, a zero and the amplifier gain code to the base constructor.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Amp Gain
    /// </summary>
    public class GetAmpGain : DataPackage
    {
        public GetAmpGain(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, channel, 0, Amplifier.FunctionCodes.DA_AMP_GAIN_STRENGTH, retry, send_id)
        {
            decoder = typeof(DecodedAmpGain);
        }

        /// <summary>
        /// The channel comes from the object's DspAddrMsb, forwarded to the first constructor.
        /// </summary>
        public GetAmpGain(Types.AmpGain ampGain, int retry = 2, int send_id = 0)
            : this(ampGain.DeviceAddr, ampGain.DspAddrMsb, retry, send_id)
        {
        }
    }
}
