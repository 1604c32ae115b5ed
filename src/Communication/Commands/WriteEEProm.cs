namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Command 0x3 that writes data starting at a 16-bit EEPROM address, sent in two bytes.
    /// </summary>
    public class WriteEEProm : DataPackage
    {
        /// <summary>
        /// Creates a Write EEProm object that writes a specific EEprom address with data
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="addr">EEProm address</param>
        /// <param name="data">Data to be written</param>
        /// <param name="retry">Number of retries</param>
        public WriteEEProm(int deviceAddr, ushort addr, byte[] data, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x3, 0, 0, data, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            WORD m_addr = new WORD();
            m_addr.Word = addr;
            // The address is split into low and high bytes: 0x1234 gives msb 0x12, lsb 0x34.
            this.addr_lsb = m_addr.L;
            this.addr_msb = m_addr.H;
        }
    }
}
