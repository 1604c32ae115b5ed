/*
 * Builds a normal-priority read of the cardioid switch. It sends DA_READ_FUNCTION_DATA with 0, 0
 * and 36, the function code SetCardioidSwitch writes with, and decodes the reply as
 * DecodedCardioidSwitch.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetCardioidSwitch : DataPackage
	{
		public GetCardioidSwitch(int deviceAddr, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 36, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedCardioidSwitch);
		}

		public GetCardioidSwitch(CardioidSwitch cardioidSwitch, int retry = 2, int send_id = 0)
			: this(
                cardioidSwitch.DeviceAddr,
				retry, send_id)
		{ }
	}
}
