/*
 * Builds a device-info request (function 0x20, argument 0x1) that is sent without retries, decodes
 * its reply as DecodedDeviceInfo and sets repeatTime so the request recurs.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class GetDeviceInfoStatus : DataPackage
    {
        public GetDeviceInfoStatus(int deviceAddr, int send_id = 0)
            : base(deviceAddr, (byte)0x20, 0, 0, (byte)0x1, 0, send_id)
        {
            this.decoder = typeof(DecodedDeviceInfo);
            this.timeout = 60;

            this.repeatTime = 5000;
        }
    }
}
