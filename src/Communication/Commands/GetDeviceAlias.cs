/*
 * Builds a request for the device alias at fixed address 1.0, decoded as DecodedDeviceAlias. The
 * Types.DeviceAlias overload reads only its DeviceAddr.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get The device alias
    /// </summary>
    public class GetDeviceAlias : DataPackage
    {
        public GetDeviceAlias(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_DEVICE_ALIAS, retry, send_id)
        {
            this.decoder = typeof(DecodedDeviceAlias);
            this.addr_msb = 1;
            // This is the same 1.0 address that SetDeviceAlias writes.
            this.addr_lsb = 0;
        }

        public GetDeviceAlias(Types.DeviceAlias alias, int retry = 2, int send_id = 0)
            : this(alias.DeviceAddr, retry, send_id)
        {
        }
    }
}
