using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Relay command 0x9a: the relay number goes in the high address byte and the state in the low
    /// address byte.
    /// </summary>
    public class SetRelais : DataPackage
    {
        /// <summary>
        /// Create a SetRelais object that sets a specific relais function
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="relais_nr">Relais channel</param>
        /// <param name="relais_state">Relais state (0... OFF, 1... ON, 2... Pulse)</param>
        /// <param name="click_time">Click time for pulse mode</param>
        /// <param name="retry">Number of retries</param>
        public SetRelais(int deviceAddr, int relais_nr, int relais_state, int click_time, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x9a /* set relais command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = (byte)relais_nr;
            this.addr_lsb = (byte)relais_state;
            // Only pulse state 2 carries a payload, the click time as a big-endian word; other
            // states send no data.
            if (relais_state == 2)
            {
                //click_time == 0 is allowed!!!
                WORD m_click_time = new WORD();
                m_click_time.Word = (ushort)click_time;
                this.data = new byte[2];
                this.data[0] = m_click_time.H;
                this.data[1] = m_click_time.L;
            }
        }

        /// <summary>
        /// Takes the relay number from the high address byte and the state from Function.
        /// </summary>
        public SetRelais(Relais relais, int retry = 2, int send_id = 0)
            : this(relais.DeviceAddr, relais.DspAddrMsb, relais.Function, (int)relais.Time, retry, send_id)
        {

        }

    }
}
