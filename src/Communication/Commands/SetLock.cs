/*
 * Builds a high-priority lock write with function 16. The payload byte is always 0; the lock state
 * goes in addr_msb, 1 for locked and 0 for unlocked.
 */
using Calderix.Communication.Types;


namespace Calderix.Communication.Commands
{
	public class SetLock : DataPackage
	{
		public SetLock(int deviceAddr, bool displayLock, int retry = 2, int send_id = 0)
			: base(deviceAddr, 16, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			data = new byte[1];
			data[0] = 0;
			if (displayLock)
			{
				addr_msb = 1;
			}
			else
			{
				addr_msb = 0;
			}
		}

		public SetLock(Locks locks, int retry = 2, int send_id = 0)
			: this(
				locks.DeviceAddr,
				locks.DisplayLock,
				retry, send_id)
		{ }
	}
}
