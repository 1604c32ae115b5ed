namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Command 0x9, the same one SetStoreMode sends, with the EEPROM address in the high address
    /// byte.
    /// </summary>
    public class SetEEProm : DataPackage
    {
        /// <summary>
        /// Create a set EEProm object that writes DSP data to EEProm and performs a soft reboot
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="eePromAddr">EEProm Address</param>
        /// <param name="retry">Number of retries</param>
        public SetEEProm(int deviceAddr, int eePromAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x9, eePromAddr, 0, (byte)0, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
        }
    }
}
