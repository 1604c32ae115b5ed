/*
 * Builds a low-priority amplifier status read with function 0xDD, decoded as
 * DecodedBitterAmpStatus, with repeatTime 10000. 0xDD sits beside 0xDE for temperature and 0xDF
 * for load impedance.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class JalsatiaReadAmpStatus : DataPackage
    {
        public JalsatiaReadAmpStatus(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xDD, retry, send_id)
        {
            Priority = CalteZaPriority.Low;
            decoder = typeof(DecodedBitterAmpStatus);
            repeatTime = 10000;
        }

        public JalsatiaReadAmpStatus(JalsatiaAmpStatus status, int retry = 2, int send_id = 0)
            : this(
                status.DeviceAddr,
                retry, send_id)
        { }
    }
}
