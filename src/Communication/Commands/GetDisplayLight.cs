/*
 * Builds a low-priority read of the display light state. It passes 13, the function code
 * SetDisplayLight uses, and decodes the reply as DecodedDisplayLight. The overload copies only
 * DeviceAddr from a DisplayLight.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class GetDisplayLight : DataPackage
    {
        public GetDisplayLight(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, 13, retry, send_id)
        {
            Priority = CalteZaPriority.Low;
            decoder = typeof(DecodedDisplayLight);
        }

        public GetDisplayLight(DisplayLight light, int retry = 2, int send_id = 0)
            : this(
                light.DeviceAddr,
                retry, send_id)
        { }
    }
}
