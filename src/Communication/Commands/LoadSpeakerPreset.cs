namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Loads the given Preset into Channel selected Channel.
    /// There is a sleeptime delay so other commands can not be sent for a bit.
    /// </summary>
    public class LoadSpeakerPreset : DataPackage
    {
        /// <summary>
        /// Load a preset
        /// </summary>
        /// <param name="deviceAddr"></param>
        /// <param name="channel"></param>
        /// <param name="presetNr"></param>
        /// <param name="retry"></param>
        /// <param name="send_id"></param>
        public LoadSpeakerPreset(int deviceAddr, int channel, int presetNr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_LOAD_SPEAKER_PRESET, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            // After this load, other commands wait 800 before they are sent.
            this.sleepTime = 800;

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)presetNr;

            // Preset numbers outside 1 to 100 are replaced by 1; a number above 255 has already
            // lost its upper bits in the byte cast.
            if ((this.addr_lsb < 1) || (this.addr_lsb > 100))
            {
                this.addr_lsb = 1;
            }
        }

        /// <summary>
        /// Load a preset only if the company, speaker ID and version match
        /// </summary>
        /// <param name="preset"></param>
        /// <param name="retry"></param>
        /// <param name="send_id"></param>
        public LoadSpeakerPreset(Types.CurrentSpeakerPreset preset, int retry = 2, int send_id = 0)
            : this(preset.DeviceAddr, preset.DspAddrMsb, preset.FunctionIndex, retry, send_id)
        {
            // The match data is only added when both the company and speaker IDs are nonzero;
            // otherwise no data is sent.
            if ((preset.CompanyId > 0) && (preset.SpeakerId > 0))
            {
                WORD versionWord = new WORD();
                WORD speakerIdWord = new WORD();

                speakerIdWord.Word = preset.SpeakerId;
                versionWord.Word = preset.VersionWord;

                // The five bytes are the company ID, then the speaker ID and the version word,
                // each high byte first.
                data = new byte[5];
                data[0] = preset.CompanyId;
                data[1] = speakerIdWord.H;
                data[2] = speakerIdWord.L;
                data[3] = versionWord.H;
                data[4] = versionWord.L;
            }
        }
    }
}
