/*
 * Builds a low-priority speaker-data read of a stored speaker preset's name using the loudspeaker
 * preset-name code. The high address byte is 1 and the preset number is the low byte, decoded as
 * DecodedSpeakerPresetName.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get a speaker preset name
    /// </summary>
    public class GetSpeakerPresetName : DataPackage
    {
        public GetSpeakerPresetName(int deviceAddr, int presetNumber, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_SPEAKER_DATA, Loudspeaker.FunctionCodes.DA_GET_PRESET_NAME, retry, send_id)
        {
            this.Priority = CalteZaPriority.Low;
            this.decoder = typeof(DecodedSpeakerPresetName);
            this.addr_msb = 1;
            // The cast keeps only the low eight bits of the number.
            this.addr_lsb = (byte)presetNumber;
        }

        /// <summary>
        /// The preset number comes from the object's Nr.
        /// </summary>
        public GetSpeakerPresetName(Types.SpeakerPresetName speakerName, int retry = 2, int send_id = 0)
            : this(speakerName.DeviceAddr, speakerName.Nr, retry, send_id)
        {
        }
    }
}
