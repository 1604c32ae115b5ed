/*
 * Builds a high-priority cardioid switch write, passing function 36 and 0, 0, 0 to the base, then
 * a one-byte payload: 1 for on, 0 for off.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetCardioidSwitch : DataPackage
	{
		public SetCardioidSwitch(int deviceAddr, bool on, int retry = 2, int send_id = 0)
			: base(deviceAddr, 36, 0, 0, 0, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			data = new byte[1];
			if(on)
				data[0] = 1;
			else
				data[0] = 0;
		}

		public SetCardioidSwitch(CardioidSwitch cardioidSwitch, int retry = 2, int send_id = 0)
			: this(
                cardioidSwitch.DeviceAddr,
				cardioidSwitch.On,
				retry, send_id)
		{ }
	}
}
