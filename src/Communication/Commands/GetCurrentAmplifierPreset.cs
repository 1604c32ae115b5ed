/*
 * Builds a function-data read asking which amplifier preset a channel currently has. It passes the
 * channel and the amplifier preset code to the base constructor and sets
 * DecodedCurrentAmplifierPreset as the decoder type.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the amp preset the channel is, if any
    /// </summary>
    public class GetCurrentAmplifierPreset : DataPackage
    {
        public GetCurrentAmplifierPreset(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, channel, 0, Amplifier.FunctionCodes.DA_AMP_PRESET, retry, send_id)
        {
            this.decoder = typeof(DecodedCurrentAmplifierPreset);
        }

        /// <summary>
        /// The channel comes from the object's DspAddrMsb.
        /// </summary>
        public GetCurrentAmplifierPreset(Types.CurrentAmplifierPreset ampName, int retry = 2, int send_id = 0)
            : this(ampName.DeviceAddr, ampName.DspAddrMsb, retry, send_id)
        {
        }
    }
}
