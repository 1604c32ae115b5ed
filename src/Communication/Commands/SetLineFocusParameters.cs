/*
 * Builds a high-priority write of one line focus parameter with function 159. The payload is the
 * scaled value as a signed word, H then L, followed by the flags byte.
 */
using Calderix.Communication.Types;
using System;


namespace Calderix.Communication.Commands
{
	public class SetLineFocusParameters : DataPackage
	{
		public SetLineFocusParameters(int deviceAddr, int channel, int function_index, double value, int flags, int retry = 2, int send_id = 0)
			: base(deviceAddr, 159, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			addr_lsb = (byte)function_index;
			addr_msb = (byte)channel;
			// Indexes 1 to 3 are scaled by 100, and 4, 5, 7 and 10 by 10; others stay unscaled.
			// Index 1 with value 1.25 gives 125, sent as 00 7D. The rounded result must fit a
			// short.
			switch(function_index)
			{
				case 1:
					value *= 100;
					break;
				case 2:
					value *= 100;
					break;
				case 3:
					value *= 100;
					break;
				case 4:
					value *= 10;
					break;
				case 5:
					value *= 10;
					break;
				case 7:
					value *= 10;
					break;
				case 10:
					value *= 10;
					break;
			}
			data = new byte[3];
			SIGNED_WORD SW = default(SIGNED_WORD);
			SW.Word = (short)Math.Round(value);
			data[0] = SW.H;
			data[1] = SW.L;
			data[2] = (byte)flags;
		}

		public SetLineFocusParameters(LineFocusParameters parameters, int retry = 2, int send_id = 0)
			: this(
				parameters.DeviceAddr,
				parameters.DspAddrMsb,
				parameters.DspAddrLsb,
				parameters.Value,
				parameters.Flags,
				retry, send_id)
		{ }
	}
}
