/*
 * Builds a low-priority operating time read with function 11 and values 1, 0, 0. Its repeatTime is
 * 1000 * 60 = 60000, the longest in these commands and six times ReadControls' 10000.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class ReadOperatingTime : DataPackage
    {
        public ReadOperatingTime(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 11, 1, 0, 0, retry, send_id)
        {
            Priority = CalteZaPriority.Low;
            decoder = typeof(DecodedOperatingTime);
            repeatTime = 1000 * 60;
        }
        public ReadOperatingTime(OperatingTime time, int retry = 2, int send_id = 0)
            : this(
                   time.DeviceAddr,
                   retry, send_id)
        { }
    }
}
