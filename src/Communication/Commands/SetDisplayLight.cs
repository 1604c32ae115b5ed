/*
 * Builds a high-priority display light write with function 13 and one flag byte, where bit 0 is
 * lightOn and bit 1 is sign.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class SetDisplayLight : DataPackage
    {
        public SetDisplayLight(int deviceAddr, bool lightOn, bool sign, int retry = 2, int send_id = 0)
            : base(deviceAddr, 13, retry, send_id)
        {
            Priority = CalteZaPriority.High;
            data = new byte[1];
            data[0] = 0;
            if(lightOn)
                data[0] = 0x01;

            // Bit 1 is still clear at this point, so adding 0x02 sets it. Both flags true gives
            // 0x03; sign alone gives 0x02.
            if(sign)
                data[0] += 0x02;
        }

        public SetDisplayLight(DisplayLight light, int retry = 2, int send_id = 0)
            : this(
                light.DeviceAddr,
                light.On,
                light.Sign,
                retry, send_id)
        { }
    }
}
