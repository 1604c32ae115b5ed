/*
 * Builds a read of one error configuration entry. The payload byte 0xA8 is SetErrorConfig's
 * function code, and addr_msb 1 with addr_lsb set to the function index match the values
 * SetErrorConfig passes.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class GetErrorConfig : DataPackage
    {
        public GetErrorConfig(int deviceAddr, int function_index, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            decoder = typeof(DecodedErrorConfig);
            data = new byte[1];
            data[0] = 0xA8;
            addr_msb = 1;
            addr_lsb = (byte)function_index;
        }

        public GetErrorConfig(ErrorConfig config, int retry = 2, int send_id = 0)
            : this(config.DeviceAddr, config.DspAddrLsb, retry, send_id)
        { }
    }
}
