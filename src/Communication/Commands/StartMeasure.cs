/*
 * Sends function 0x26 for one channel with the character 'S' as its argument byte, and leaves
 * Priority unset.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class StartMeasure : DataPackage
    {
        public StartMeasure(int deviceAddr, int channel, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x26, channel, 0, (byte)('S'), retry, send_id)
        {
        }
    }
}
