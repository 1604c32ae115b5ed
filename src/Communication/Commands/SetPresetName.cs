/*
 * Builds a high-priority write of the user preset name at address 1.0. It places up to 16
 * characters from byte 2 of a 20-byte, space-padded payload, and both preset-name types can supply
 * the name.
 */
namespace Calderix.Communication.Commands
{
    public class SetPresetName : DataPackage
    {
        public SetPresetName(int deviceAddr, string presetName, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_LOAD_USER_PRESET_NAME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = 1;
            this.addr_lsb = 0;

            this.data = new byte[20];

            // Longer names are cut to 16 characters.
            if (presetName.Length > 16)
            {
                presetName = presetName.Substring(0, 16);
            }

            // Bytes 2 to 19 start as spaces, so unused name bytes and bytes 18 and 19 are spaces;
            // bytes 0 and 1 stay zero.
            for (int i = 2; i < 20; i++)
            {
                data[i] = (byte)' ';
            }

            for (int i = 0; i < presetName.Length; i++)
            {
                // Each char keeps only its low eight bits.
                data[i + 2] = (byte)presetName[i];
            }
        }

        public SetPresetName(Types.PresetName presetName, int retry = 2, int send_id = 0)
            : this(presetName.DeviceAddr, presetName.Name, retry, send_id)
        {
        }

        public SetPresetName(Types.CurrentPresetName presetName, int retry = 2, int send_id = 0)
            : this(presetName.DeviceAddr, presetName.Name, retry, send_id)
        {
        }
    }
}
