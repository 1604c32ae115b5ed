/*
 * Builds a low-priority request for the name of one user preset, decoded as DecodedPresetName. It
 * uses the user-preset-name code, high address byte 1 and the preset number in the low byte.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the Snapshot name
    /// </summary>
    public class GetPresetName : DataPackage
    {
        public GetPresetName(int deviceAddr, int presetNumber, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_USER_PRESET_NAME, retry, send_id)
        {
            this.Priority = CalteZaPriority.Low;
            this.decoder = typeof(DecodedPresetName);
            this.addr_msb = 1;
            // With 0 in this byte, the same request is what GetCurrentPresetName sends.
            this.addr_lsb = (byte)presetNumber;
        }

        /// <summary>
        /// The preset number comes from the object's Nr.
        /// </summary>
        public GetPresetName(Types.PresetName presetName, int retry = 2, int send_id = 0)
            : this(presetName.DeviceAddr, presetName.Nr, retry, send_id)
        {
        }
    }
}
