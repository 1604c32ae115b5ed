/*
 * Builds a normal-priority mono read. The 3 and 1 take the positions SetMono gives them, and the
 * final 36 is SetMono's function code.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetMono : DataPackage
	{
		public GetMono(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 3, 1, 36, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedMono);
		}

		public GetMono(Mono mono, int retry = 2, int send_id = 0)
			: this(
                mono.DeviceAddr,
				retry, send_id)
		{ }
	}
}
