/*
 * Builds a read of one channel's speaker position. Payload byte 161 is SetSpeakerPosition's
 * function code and the channel goes into addr_msb, as in that setter; addr_lsb is not set here.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetSpeakerPosition : DataPackage
	{
		public GetSpeakerPosition(int deviceAddr, int channel, int retry=2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
		{
			decoder = typeof(DecodedSpeakerPosition);
			data = new byte[1];
			data[0] = 161;
            addr_msb = (byte)channel;
        }

        public GetSpeakerPosition(SpeakerPosition pos, int retry = 2, int send_id = 0)
			: this(
                pos.DeviceAddr,
                pos.DspAddrMsb,
				retry, send_id)
		{ }
	}
}
