using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Crossover command 0x82: the frequency is sent as a whole-number word, then the type byte and
    /// the mask byte.
    /// </summary>
    public class SetXover : DataPackage
    {
        /// <summary>
        /// Create a SetXover object that sets a class to be enabled or disabled for a specific channel
        /// </summary>
        /// <param name="deviceAddr">Device address</param>
        /// <param name="channels">Channel</param>
        /// <param name="function_index">Function index</param>
        /// <param name="frequency">Frequency</param>
        /// <param name="type">Type of crossover filter</param>
        /// <param name="flags">Class mask</param>
        /// <param name="retry">Number of retries</param>
        public SetXover(int deviceAddr, int channels, int function_index, int frequency, int type, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_XOVER /* set xover command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.data = new byte[4];
            WORD m_frequency = new WORD();
            // Frequencies above 65535 do not fit in the word.
            m_frequency.Word = (ushort)frequency;
            this.data[0] = m_frequency.H;
            this.data[1] = m_frequency.L;
            this.data[2] = (byte)type;
            this.data[3] = (byte)flags;
            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)function_index;
        }

        public SetXover(Xover xover, int retry = 2, int send_id = 0)
            : this(xover.DeviceAddr, xover.DspAddrMsb, xover.DspAddrLsb, xover.Frequency, xover.TypeInt, xover.Flags, retry, send_id)
        {

        }
    }

}
