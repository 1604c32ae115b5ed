/*
 * Builds a normal-priority read of link flags using 1, 1 and 0xA2, matching SetLink's function
 * code 0xA2 with 1, 1.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetLink : DataPackage
	{
		public GetLink(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 1, 1, 0xA2, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedLink);
		}

		public GetLink(Link link, int retry = 2, int send_id = 0)
			: this(
				link.DeviceAddr,
				retry, send_id)
		{ }
	}
}
