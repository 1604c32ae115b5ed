/*
 * Reuses GetVolume's read with a channels value of 3, then swaps the decoder and changes the low
 * address byte from 1 to 2. This gives address 3.2, the one SetXperienceSubLevel writes.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Xperience sub level
    /// </summary>
    public class GetXperienceSubLevel : Commands.GetVolume
    {
        public GetXperienceSubLevel(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 3, retry, send_id)
        {
            this.decoder = typeof(DecodedXperienceSubLevel);
            this.addr_lsb = 2;
        }

        /// <summary>
        /// Only DeviceAddr is taken from the object.
        /// </summary>
        public GetXperienceSubLevel(Types.XperienceSubLevel subLevel, int retry = 2, int send_id = 0)
            : this(subLevel.DeviceAddr, retry, send_id)
        {
        }
    }
}
