/*
 * Builds a network settings write with function 166 and sends the caller's bytes unchanged. The
 * fourth base argument selects 1 for IP configuration or 0 for the MAC address, as in GetIpConfig;
 * the third argument is 0 here and 1 there.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetIpConfig : DataPackage
	{
		public SetIpConfig(int deviceAddr, byte[] data, int function, int retry = 2, int send_id = 0)
			: base(deviceAddr, 166, 0, function, data, retry, send_id)
		{ }

		public SetIpConfig(IpConfig ipConfig, int retry = 2, int send_id = 0) 
            : this(
                ipConfig.DeviceAddr, 
                ipConfig.Data, 
                1, 
                retry, send_id)
		{ }

		public SetIpConfig(MacAddr macAddr, int retry = 2, int send_id = 0)
            : this(
                macAddr.DeviceAddr, 
                macAddr.Data, 
                0, 
                retry, send_id)
		{ }
	}
}
