/*
 * Builds a high-priority volume write fixed at address 3.2, the address GetXperienceSubLevel
 * reads. The payload is the sub level in tenths as a signed word, then a last byte fixed at 1.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set Xperience sub level
    /// </summary>
    public class SetXperienceSubLevel : DataPackage
    {
        public SetXperienceSubLevel(int deviceAddr, double subLevel, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_VOLUME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            data = new byte[3];

            SIGNED_WORD w = new SIGNED_WORD();

            // A sub level of -4 becomes -40.
            w.Word = (System.Int16)Math.Round(subLevel * 10);
            data[0] = w.H;
            data[1] = w.L;
            data[2] = (byte)1;

            this.addr_lsb = 2;
            this.addr_msb = 3;
        }

        /// <summary>
        /// Forwards the object's DeviceAddr and SubLevel.
        /// </summary>
        public SetXperienceSubLevel(Types.XperienceSubLevel subLevel, int retry = 2, int send_id = 0)
            : this(subLevel.DeviceAddr, subLevel.SubLevel, retry, send_id)
        {
        }
    }
}
