/*
 * Builds a request with the user-preset-name code at address 1.0, decoded as DecodedCurrentPreset.
 * GetCurrentPresetName sends the same code and address with a different decoder.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the current preset
    /// </summary>
    public class GetCurrentPreset : DataPackage
    {
        public GetCurrentPreset(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_USER_PRESET_NAME, retry, send_id)
        {
            this.decoder = typeof(DecodedCurrentPreset);
            this.addr_msb = 1;
            this.addr_lsb = 0;
        }

        /// <summary>
        /// Only DeviceAddr is taken from the object.
        /// </summary>
        public GetCurrentPreset(Types.CurrentPreset preset, int retry = 2, int send_id = 0)
            : this(preset.DeviceAddr, retry, send_id)
        {
        }
    }
}
