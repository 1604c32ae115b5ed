/*
 * Builds an EEPROM read request (function 0x4) whose count byte is dataCount and whose 16-bit
 * address is split over the two address bytes.
 */
namespace Calderix.Communication.Commands
{
    public class ReadEEProm : DataPackage
    {
        public ReadEEProm(int deviceAddr, int addr, int dataCount, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x4, (byte)dataCount, retry, send_id)
        {
            this.timeout = 1000;
            WORD m_addr = new WORD();
            // The ushort cast keeps only the low 16 bits, so an address of 0x12345 is sent as
            // 0x2345.
            m_addr.Word = (ushort)addr;
            this.addr_lsb = m_addr.L;
            this.addr_msb = m_addr.H;
        }
    }
}
