/*
 * Builds a low-priority status read with function 100 + 4 * 16 = 164, decoded as DecodedStatus. It
 * passes function, index and target, with target cast to byte, so target 300 is sent as 44.
 */
using Calderix.Communication.Types;
using System;
using System.Linq;

namespace Calderix.Communication.Commands
{
	public class ReadStatus : DataPackage
	{
		public ReadStatus(int deviceAddr, int function, int index, int target, int retry = 2, int send_id = 0)
			: base(deviceAddr, 100 + 4 * 16, function, index, (byte)target, retry, send_id)
		{
			Priority = CalteZaPriority.Low;
			decoder = typeof(DecodedStatus);
		}

		public ReadStatus(Status status, int retry = 2, int send_id = 0)
			: this(
                status.DeviceAddr,
                status.Function,
                status.Index,
                status.Target,
				retry, send_id)
		{ }
	}
}
