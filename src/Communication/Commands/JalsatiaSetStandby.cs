/*
 * Builds a two-byte standby command with function 0xC9: byte 0 is 1 for standby or 0 otherwise,
 * and byte 1 is always 0.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class JalsatiaSetStandby : DataPackage
    {
        public JalsatiaSetStandby(int deviceAddr, bool standby, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xC9, retry, send_id)
        {
            data = new byte[2];
            // Leaving standby is sent at High priority and entering it at Low, so standby false
            // gives payload 00 00 at High.
            if(standby)
            {
                Priority = CalteZaPriority.Low;
                data[0] = 1;
            }
            else
            {
                Priority = CalteZaPriority.High;
                data[0] = 0;
            }
            data[1] = 0;
        }

        public JalsatiaSetStandby(JalsatiaStandby standby, int retry = 2, int send_id = 0)
            : this(
                standby.DeviceAddr,
                standby.Standby,
                retry, send_id)
        { }
    }
}
