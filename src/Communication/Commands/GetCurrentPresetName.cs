/*
 * Builds a request with the user-preset-name code at address 1.0, decoded as
 * DecodedCurrentPresetName. GetPresetName uses the same code but puts a preset number in the low
 * byte instead of 0.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the current preset name
    /// </summary>
    public class GetCurrentPresetName : DataPackage
    {
        public GetCurrentPresetName(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_USER_PRESET_NAME, retry, send_id)
        {
            this.decoder = typeof(DecodedCurrentPresetName);
            this.addr_msb = 1;
            // The low byte is 0 here, not a preset number.
            this.addr_lsb = 0;
        }

        public GetCurrentPresetName(Types.CurrentPresetName presetName, int retry = 2, int send_id = 0)
            : this(presetName.DeviceAddr, retry, send_id)
        {
        }
    }
}
