/*
 * Builds a normal-priority read of the auto power save setting. It sends DA_READ_FUNCTION_DATA
 * with 0, 0 and 0xAA, the function code SetAutoPowerSave writes with, and decodes the reply as
 * DecodedAutoPowerSave.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetAutoPowerSave : DataPackage
	{
		public GetAutoPowerSave(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 0xAA, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedAutoPowerSave);
		}

		public GetAutoPowerSave(AutoPowerSave autoPowerSave, int retry = 2, int send_id = 0)
			: this(
				autoPowerSave.DeviceAddr,
				retry, send_id)
		{ }
	}
}
