/*
 * Builds a high-priority mono write with function 36 and values 3, 1, 0, then a one-byte payload:
 * 1 for mono, 0 otherwise.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetMono : DataPackage
	{
		public SetMono(int deviceAddr, bool mono, int retry = 2, int send_id = 0)
			: base(deviceAddr, 36, 3, 1, 0, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			data = new byte[1];
			if(mono)
				data[0] = 1;
			else
				data[0] = 0;
		}

		public SetMono(Mono mono, int retry = 2, int send_id = 0)
			: this(
				mono.DeviceAddr,
				mono.On,
				retry, send_id)
		{ }
	}
}
