/*
 * Builds a high-priority auto power save write with function 0xAA. The payload is the time's low
 * three bytes, most significant first, then a flag that is 0 only when time is 0.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class SetAutoPowerSave : DataPackage
    {
        public SetAutoPowerSave(int deviceAddr, int time, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xAA, retry, send_id)
        {
            Priority = CalteZaPriority.High;
            if (time < 0)
                time = 0;

            DWORD DW = default(DWORD);
            DW.DWord = (uint)time;
            data = new byte[4];
            // On a little-endian host, time 70000 (0x011170) gives 01 11 70 01; negative times are
            // sent as 00 00 00 00.
            data[0] = DW.Byte2;
            data[1] = DW.Byte1;
            data[2] = DW.Byte0;
            if (time == 0)
                data[3] = 0;
            else
                data[3] = 1;
        }

        public SetAutoPowerSave(AutoPowerSave autoPowerSave, int retry = 2, int send_id = 0)
            : this(
                autoPowerSave.DeviceAddr,
                autoPowerSave.Time,
                retry, send_id)
        { }
    }
}
