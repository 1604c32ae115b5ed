/*
 * Builds a speaker-data read with the loudspeaker preset-name code for one channel. The channel
 * goes in the high address byte and 0 in the low byte, and replies use
 * DecodedCurrentSpeakerPresetName.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the current preset name
    /// </summary>
    public class GetCurrentSpeakerPresetName : DataPackage
    {
        public GetCurrentSpeakerPresetName(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_SPEAKER_DATA, Loudspeaker.FunctionCodes.DA_GET_PRESET_NAME, retry, send_id)
        {
            this.decoder = typeof(DecodedCurrentSpeakerPresetName);
            this.addr_msb = (byte)channel;
            // GetSpeakerPresetName uses the same codes but puts 1 in the high byte and a preset
            // number in the low byte.
            this.addr_lsb = 0;
        }

        /// <summary>
        /// The channel comes from the object's DspAddrMsb.
        /// </summary>
        public GetCurrentSpeakerPresetName(Types.CurrentSpeakerPresetName speakerName, int retry = 2, int send_id = 0)
            : this(speakerName.DeviceAddr, speakerName.DspAddrMsb, retry, send_id)
        {
        }
    }
}
