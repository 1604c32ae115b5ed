/*
 * Builds a low-priority read of one stored amplifier preset, addressed by preset number. A
 * Types.AmplifierPreset can supply the device and, through its Nr, the number.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get an amplifier preset
    /// </summary>
    public class GetAmplifierPreset : DataPackage
    {
        public GetAmplifierPreset(int deviceAddr, int presetNumber, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_AMPLIFIER_PRESET, retry, send_id)
        {
            this.Priority = CalteZaPriority.Low;
            this.decoder = typeof(DecodedAmplifierPreset);
            // The high address byte is fixed at 1 and the preset number goes in the low byte.
            this.addr_msb = 1;
            // The cast keeps only the low eight bits, so preset 257 would address 1.
            this.addr_lsb = (byte)presetNumber;
        }

        public GetAmplifierPreset(Types.AmplifierPreset preset, int retry = 2, int send_id = 0)
            : this(preset.DeviceAddr, preset.Nr, retry, send_id)
        {
        }
    }
}
