namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Loads the given Preset into Channel selected Channel.
    /// There is a sleeptime delay so other commands can not be sent for a bit.
    /// </summary>
    public class LoadAmplifierPreset : DataPackage
    {
        public LoadAmplifierPreset(int deviceAddr, int channel, int presetNr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_LOAD_AMPLIFIER_PRESET, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            // After this load, other commands wait 1200 before they are sent; the preset number is
            // not range-checked here.
            this.sleepTime = 1200;

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)presetNr;
        }
    }
}
