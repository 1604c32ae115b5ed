/*
 * Builds a high-priority slave sub write with function 14 and a one-byte payload: 0x01 when on,
 * 0x00 when off.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetSlaveSub : DataPackage
	{
		public SetSlaveSub(int deviceAddr, bool slaveSubOn, int retry = 2, int send_id = 0)
			: base(deviceAddr, 14, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			data = new byte[1];
			if(slaveSubOn)
				data[0] = 0x01;
			else
				data[0] = 0x00;
		}

		public SetSlaveSub(SlaveSub slaveSub, int retry = 2, int send_id = 0)
			: this(
				slaveSub.DeviceAddr,
				slaveSub.On,
				retry, send_id)
		{ }
	}
}
