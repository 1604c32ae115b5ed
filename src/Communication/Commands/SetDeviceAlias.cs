/*
 * Builds a high-priority write of the device alias at fixed address 1.0. It places up to 16
 * characters of the name from byte 2 of a 20-byte payload.
 */
namespace Calderix.Communication.Commands
{
    public class SetDeviceAlias : DataPackage
    {
        public SetDeviceAlias(int deviceAddr, string name, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_SET_DEVICE_ALIAS, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = 1;
            this.addr_lsb = 0;

            // Unlike SetChannelName, unused bytes are not filled with spaces, so they stay zero,
            // as do bytes 0 and 1.
            this.data = new byte[20];

            // Longer names are cut to 16 characters, ending at byte 17.
            if (name.Length > 16)
            {
                name = name.Substring(0, 16);
            }

            for (int i = 0; i < name.Length; i++)
            {
                data[i + 2] = (byte)name[i];
            }
        }


        public SetDeviceAlias(Types.DeviceAlias deviceAlias, int retry = 2, int send_id = 0)
            : this(deviceAlias.DeviceAddr, deviceAlias.Name, retry, send_id)
        {
        }
    }
}
