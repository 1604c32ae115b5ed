namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Command 0xF with the new address as one byte, so only 0-255 survive.
    /// </summary>
    public class DeviceSetNewAddress : DataPackage
    {
        /// <summary>
        /// Create a Set new address object that writes a new DSP address to EEprom
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="newDeviceAddr">New device address</param>
        /// <param name="retry">Number of retries</param>
        public DeviceSetNewAddress(int deviceAddr, int newDeviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, 0xF, (byte)newDeviceAddr, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
        }
    }


}
