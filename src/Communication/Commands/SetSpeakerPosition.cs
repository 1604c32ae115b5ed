/*
 * Builds a high-priority speaker position write with function 161. The channel goes in addr_msb,
 * and x, y and z follow as three signed words, each H then L.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetSpeakerPosition : DataPackage
	{
		public SetSpeakerPosition(int deviceAddr, int channel, int x, int y, int z, int retry = 2, int send_id = 0)
			: base(deviceAddr, 161, retry, send_id)
		{
			Priority = CalteZaPriority.High;
            addr_msb = (byte)channel;
			data = new byte[6];
			// One SIGNED_WORD is reused, and each assignment replaces both bytes. x = 300 becomes
			// 01 2C; values outside the short range lose their upper bits.
			SIGNED_WORD SW = default(SIGNED_WORD);
			SW.Word = (short)x;
			data[0] = SW.H;
			data[1] = SW.L;
			SW.Word = (short)y;
			data[2] = SW.H;
			data[3] = SW.L;
			SW.Word = (short)z;
			data[4] = SW.H;
			data[5] = SW.L;
		}

		public SetSpeakerPosition(SpeakerPosition pos, int retry = 2, int send_id = 0)
			: this(
                pos.DeviceAddr,
                pos.DspAddrMsb,
                pos.X, 
				pos.Y, 
				pos.Z,
				retry, send_id)
		{ }
	}
}
