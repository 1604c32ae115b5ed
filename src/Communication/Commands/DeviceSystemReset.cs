namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Command 25 (19 + 6) with a fixed four-byte payload that the device checks before resetting.
    /// </summary>
    public class DeviceSystemReset : DataPackage
    {
        /// <summary>
        /// Create a Device System Reset object that resets DSP data and IP Settings
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="retry">Number of retries</param>
        public DeviceSystemReset(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)19 + 6, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.data = new byte[4];
            this.data[0] = 0x7;
            this.data[1] = 0x53;
            this.data[2] = 0x4A;
            this.data[3] = 0x80;
        }
    }

}
