/*
 * Builds a read request for one channel's amplifier power. It uses the function-data read code
 * with the amplifier peak-power code as the function, and DecodedAmpPower as the decoder type.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Amp Power
    /// </summary>
    public class GetAmpPower : DataPackage
    {
        public GetAmpPower(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, channel, 0, Amplifier.FunctionCodes.DA_AMP_PWR_PEAK_MAX_Prolimit, retry, send_id)
        {
            decoder = typeof(DecodedAmpPower);
        }

        /// <summary>
        /// Takes the channel from the object's DspAddrMsb and forwards it to the first constructor.
        /// </summary>
        public GetAmpPower(Types.AmpPower ampPower, int retry = 2, int send_id = 0)
            : this(ampPower.DeviceAddr, ampPower.DspAddrMsb, retry, send_id)
        {
        }
    }
}
