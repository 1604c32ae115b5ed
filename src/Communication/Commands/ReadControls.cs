/*
 * Builds a normal-priority controls read with function 7 and the values 1, 0, 0, decoded as
 * DecodedControls. Its repeatTime of 10000 matches the amplifier status and load impedance reads.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class ReadControls : DataPackage
    {
        public ReadControls(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 7, 1, 0, 0, retry, send_id)
        {
            Priority = CalteZaPriority.Normal;
            decoder = typeof(DecodedControls);
            repeatTime = 10000;
        }

        public ReadControls(Controls controls, int retry = 2, int send_id = 0)
            : this(
                controls.DeviceAddr,
                retry, send_id)
        { }
    }
}
