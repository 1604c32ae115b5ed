/*
 * Sends a single device-info request (0x20) with no retries and a timeout of 60, and decodes any
 * reply as DecodedDeviceInfo.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class Scan : DataPackage
    {
        public Scan(int deviceAddr, int send_id = 0)
            : base(deviceAddr, (byte)0x20, 0, 0, (byte)0x1, 0, send_id)
        {
            this.decoder = typeof(DecodedDeviceInfo);
            this.timeout = 60;
        }
    }
}
