/*
 * Builds a read of one line focus parameter. The payload byte 159 is SetLineFocusParameters'
 * function code, and channel and function index go into addr_msb and addr_lsb, where that setter
 * also places them.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetLineFocusParameters : DataPackage
	{
		public GetLineFocusParameters(int deviceAddr, int channel, int function_index, int retry = 2, int send_id = 0)
			: base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
		{
			data = new byte[1];
			data[0] = 159;
			decoder = typeof(DecodedLineFocusParameters);
			addr_msb = (byte) channel;
            addr_lsb = (byte) function_index;
        }

        public GetLineFocusParameters(LineFocusParameters parameters, int retry = 2, int send_id = 0)
			: this(
                parameters.DeviceAddr,
                parameters.DspAddrMsb,
                parameters.DspAddrLsb,
				retry, send_id)
		{ }
	}
}
