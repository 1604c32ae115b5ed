/*
 * Builds a high-priority write of one error configuration entry with function 0xA8, 1 and the
 * function index. These match the addr_msb and addr_lsb that GetErrorConfig sets.
 */
using Calderix.Communication.Types;


namespace Calderix.Communication.Commands
{
    public class SetErrorConfig : DataPackage
    {
        public SetErrorConfig(int deviceAddr, int function_index, bool on, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xA8, 1, function_index, 0, retry, send_id)
        {
            Priority = CalteZaPriority.High;
            // data is written here but not allocated, so the array must already exist when the
            // base constructor returns.
            if (on)
                data[0] = 1;
            else
                data[0] = 0;
        }

        public SetErrorConfig(ErrorConfig config, int retry = 2, int send_id = 0)
            : this(
                config.DeviceAddr,
                config.DspAddrLsb,
                config.On,
                retry, send_id)
        { }
    }
}
