using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Saves the current DSP data as a preset number on bank 1, the same layout LoadPreset uses.
    /// </summary>
    public class SavePreset : DataPackage
    {
        /// <summary>
        /// Create a save preset object that writes the current DSP data to a specific EEprom address
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="presetNr">Preset nr</param>
        /// <param name="retry">Numer of retries</param>
        public SavePreset(int deviceAddr, int presetNr, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x6 /* Save Preset */, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = 1;
            this.addr_lsb = (byte)presetNr;
        }
    }
}
