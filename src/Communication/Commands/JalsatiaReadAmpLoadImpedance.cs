/*
 * Builds a low-priority amplifier load impedance read with function 0xDF, decoded as
 * DecodedBitterAmpLoadImpedance. Its repeatTime of 10000 matches the status read, while the
 * temperature read uses 30000, three times longer.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class JalsatiaReadAmpLoadImpedance : DataPackage
    {
        public JalsatiaReadAmpLoadImpedance(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xDF, retry, send_id)
        {
            Priority = CalteZaPriority.Low;
            decoder = typeof(DecodedBitterAmpLoadImpedance);
            repeatTime = 10000;
        }

        public JalsatiaReadAmpLoadImpedance(BitterAmpLoadImpedance imp, int retry = 2, int send_id = 0)
            : this(
                imp.DeviceAddr,
                retry, send_id)
        { }
    }
}
