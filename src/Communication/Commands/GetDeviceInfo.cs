using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Requests device info with command 0x20 and sub 0x1; replies are decoded into
    /// DecodedDeviceInfo.
    /// </summary>
    public class GetDeviceInfo : DataPackage
    {
        /// <summary>
        /// Creates a new GetDeviceInfo object with specific device address and number of retries
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="retry">Number of retries</param>
        public GetDeviceInfo(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x20 /* Get Device Info*/, 0, 0, (byte)0x1 /* > Device Infos*/, retry, send_id)
        {
            this.decoder = typeof(DecodedDeviceInfo);
            this.timeout = 60;
        }

        /// <summary>
        /// Same request addressed through an existing DeviceInfo.
        /// </summary>
        public GetDeviceInfo(DeviceInfo deviceInfo, int retry = 2, int send_id = 0)
            : this(deviceInfo.DeviceAddr, retry, send_id)
        {

        }
    }
}
