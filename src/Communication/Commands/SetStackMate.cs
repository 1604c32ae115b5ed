/*
 * Builds a high-priority stack mate write with function 0xAD and values 0, 0, then a two-byte
 * payload of lower followed by upper, each cast to byte.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetStackMate : DataPackage
	{
		public SetStackMate(int deviceAddr, int lower, int upper, int retry = 2, int send_id = 0)
			: base(deviceAddr, 0xAD, 0, 0, new byte[2] { (byte)lower, (byte)upper }, retry, send_id)
		{
			Priority = CalteZaPriority.High;
		}

		public SetStackMate(StackMate stackMate, int retry = 2, int send_id = 0)
			: this(
				stackMate.DeviceAddr,
				stackMate.Lower,
				stackMate.Upper,
				retry, send_id)
		{ }
	}
}
