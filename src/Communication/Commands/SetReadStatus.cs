/*
 * Builds a status write with function 169, decoded as DecodedStatus. Min and max are multiplied by
 * 10, rounded, and sent as signed words H then L, then the flags byte; min -2.5 becomes -25, sent
 * as FF E7.
 */
using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
	public class SetReadStatus : DataPackage
	{
		public SetReadStatus(int deviceAddr, int function, int index, double min, double max, int flags, int retry = 2, int send_id = 0)
			: base(deviceAddr, 169, function, index, 0, retry, send_id)
		{
			decoder = typeof(DecodedStatus);
			SIGNED_WORD SWmin = default(SIGNED_WORD);
			SWmin.Word = (short)Math.Round(min * 10, 0);
			SIGNED_WORD SWmax = default(SIGNED_WORD);
			SWmax.Word = (short)Math.Round(max * 10, 0);
			data = new byte[5];
			data[0] = SWmin.H;
			data[1] = SWmin.L;
			data[2] = SWmax.H;
			data[3] = SWmax.L;
			data[4] = (byte)flags;
		}
	}
}
