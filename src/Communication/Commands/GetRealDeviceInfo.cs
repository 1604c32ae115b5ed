using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Uses command 0x1f where GetDeviceInfo uses 0x20; the send id is always 1 and the timeout is
    /// longer, 100.
    /// </summary>
    public class GetRealDeviceInfo : DataPackage
    {
        /// <summary>
        /// Creates a new GetRealDeviceInfo object with specific device address and number of retries and a fixed command format
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="retry">Number of retries</param>
        public GetRealDeviceInfo(int deviceAddr, int retry = 2)
            : base(deviceAddr, 0x1f, 0 , 0, (byte)0x1, retry, 1)
        {
            this.decoder = typeof(DecodedDeviceInfo);
            this.timeout = 100;
        }
    }
}
