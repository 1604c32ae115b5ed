/*
 * Builds a normal-priority stack mate read with 0xAD, the function code SetStackMate writes with,
 * and DecodedStackMate as decoder. The overload uses only DeviceAddr.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetStackMate : DataPackage
	{
		public GetStackMate(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 0xAD, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedStackMate);
		}

		public GetStackMate(StackMate stackMate, int retry = 2, int send_id = 0)
			: this(
                stackMate.DeviceAddr,
				retry, send_id)
		{ }
	}
}
