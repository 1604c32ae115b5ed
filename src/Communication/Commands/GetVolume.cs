/*
 * Builds a function-data read of volume, decoded as DecodedVolume, with the volume code as the
 * single data byte. The channels value goes in the high address byte and 1 in the low byte;
 * GetXperienceSubLevel derives from this class.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Volume
    /// </summary>
    public class GetVolume : DataPackage
    {
        public GetVolume(int deviceAddr, int channels, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, retry, send_id)
        {
            this.data = new byte[1];
            this.data[0] = FunctionCodes.DA_VOLUME;

            this.decoder = typeof(DecodedVolume);

            this.addr_msb = (byte)channels;
            this.addr_lsb = 1;
        }

        /// <summary>
        /// Forwards the object's DeviceAddr and DspAddrMsb.
        /// </summary>
        public GetVolume(Types.Volume volume, int retry = 2, int send_id = 0)
            : this(volume.DeviceAddr, volume.DspAddrMsb, retry, send_id)
        {
        }
    }
}
