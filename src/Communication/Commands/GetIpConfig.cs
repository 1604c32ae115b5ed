/*
 * Builds reads of network settings with function 166, the same code SetIpConfig writes with. The
 * fourth base argument selects 1 for IP configuration or 0 for the MAC address.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetIpConfig : DataPackage
	{
		public GetIpConfig(int deviceAddr, int function, int retry = 2, int send_id = 0)
            : base(deviceAddr, 166, 1, function, 0, retry, send_id)
		{
			decoder = typeof(DecodedIpConfig);
		}

		public GetIpConfig(IpConfig ipConfig, int retry = 2, int send_id = 0)
            : this(
                ipConfig.DeviceAddr,
                1, 
				retry, send_id)
		{
			decoder = typeof(DecodedIpConfig);
		}

		public GetIpConfig(MacAddr macAddr, int retry = 2, int send_id = 0)
            : this(
                macAddr.DeviceAddr,
                0, 
				retry, send_id)
		{
			// This runs after the chained constructor, so it replaces that constructor's
			// DecodedIpConfig with DecodedMacAddr.
			decoder = typeof(DecodedMacAddr);
		}
	}
}
