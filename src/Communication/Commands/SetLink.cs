/*
 * Builds a high-priority link write with function 0xA2 and values 1 and 1, then the link flags
 * cast to byte, which keeps only their low eight bits.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetLink : DataPackage
	{
		public SetLink(int deviceAddr, int linkflags, int retry = 2, int send_id = 0)
			: base(deviceAddr, 0xA2, 1, 1, (byte)linkflags, retry, send_id)
		{
			Priority = CalteZaPriority.High;
		}

		public SetLink(Link link, int retry = 2, int send_id = 0)
			: this(
				link.DeviceAddr,
				(int)link.LinkFlags,
				retry, send_id)
		{ }
	}
}
