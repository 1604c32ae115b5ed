using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Loads a preset on bank 1; the 1500 sleep gives the device time before the next command.
    /// </summary>
    public class LoadPreset : DataPackage
    {
        /// <summary>
        /// Create a load preset object that loads a preset to DSP and whos out up to EEprom addr 0
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="presetNr">Preset nr</param>
        /// <param name="retry">Number of retries</param>
        public LoadPreset(int deviceAddr, int presetNr, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x5 /* Load Preset */, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.sleepTime = 1500;
            this.addr_msb = 1;
            this.addr_lsb = (byte)presetNr;
        }

        /// <summary>
        /// Builds the command from a CurrentPreset's device and number.
        /// </summary>
        public LoadPreset(CurrentPreset preset, int retry = 2, int send_id = 0)
            : this(preset.DeviceAddr, preset.Nr, retry, send_id)
        {

        }
    }
}
