/*
 * Builds a low-priority amplifier temperature read with function 0xDE, decoded as
 * DecodedBitterTemperature. Its repeatTime of 30000 is three times the 10000 used by the status
 * and load impedance reads.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class JalsatiaReadAmpTemperature : DataPackage
    {
        public JalsatiaReadAmpTemperature(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xDE, retry, send_id)
        {
            Priority = CalteZaPriority.Low;
            decoder = typeof(DecodedBitterTemperature);
            repeatTime = 30000;
        }

        public JalsatiaReadAmpTemperature(JalsatiaAmpTemperature temperature, int retry = 2, int send_id = 0)
            : this(
                temperature.DeviceAddr,
                retry, send_id)
        { }
    }
}
