/*
 * Builds a read of lock state with 16, SetLock's function code, decoded as DecodedLocks; Priority
 * is not assigned here.
 */
using Calderix.Communication.Types;


namespace Calderix.Communication.Commands
{
	public class GetLock : DataPackage
	{
		public GetLock(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 16, retry, send_id)
		{
			decoder = typeof(DecodedLocks);
		}

		public GetLock(Locks locks, int retry = 2, int send_id = 0)
			: this(
				locks.DeviceAddr,
				retry, send_id)
		{ }
	}
}
