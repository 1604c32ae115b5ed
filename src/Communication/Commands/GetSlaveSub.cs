/*
 * Builds a low-priority read of the slave sub setting with 14, the function code SetSlaveSub
 * writes with, decoded as DecodedSlaveSub.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetSlaveSub : DataPackage
	{
		public GetSlaveSub(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 14, retry, send_id)
		{
			Priority = CalteZaPriority.Low;
			decoder = typeof(DecodedSlaveSub);
		}

		public GetSlaveSub(SlaveSub slaveSub, int retry = 2, int send_id = 0)
			: this(
				slaveSub.DeviceAddr,
				retry, send_id)
		{ }
	}
}
