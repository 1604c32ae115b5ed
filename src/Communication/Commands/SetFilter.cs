using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Filter command 0x80: the channel mask goes in the high address byte and the filter number in
    /// the low one.
    /// </summary>
    public class SetFilter : DataPackage
    {
        /// <summary>
        /// Create a SetFilter object that changes the filter settings for a specific channel and filter class
        /// </summary>
        /// <param name="deviceAddr">Device Address</param>
        /// <param name="channels">Channels</param>
        /// <param name="filterNr">Filter number</param>
        /// <param name="frequency">Frequency</param>
        /// <param name="q">Q-factor</param>
        /// <param name="gain">Gain in dB</param>
        /// <param name="flags">Class Mask</param>
        /// <param name="retry">Number of retries</param>
        public SetFilter(int deviceAddr, int channels, int filterNr, int frequency, Double q, Double gain, int flags, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_FILTER /* Set filter command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.data = new byte[7];
            WORD m_filter_freq = new WORD();
            // Frequency is sent as a whole-number big-endian word, so values above 65535 are cut
            // down.
            m_filter_freq.Word = (ushort)frequency;
            this.data[0] = m_filter_freq.H;
            this.data[1] = m_filter_freq.L;
            WORD m_filter_q = new WORD();
            // Q is in tenths: 0.7 is sent as 7 and 4.35 as 43 or 44 depending on rounding.
            m_filter_q.Word = (ushort)(System.Math.Round(q * 10));
            this.data[2] = m_filter_q.H;
            this.data[3] = m_filter_q.L;
            WORD m_filter_gain = new WORD();
            // Gain is in tenths and a negative value goes through short to two's complement: -6.0
            // dB gives 0xFFC4.
            m_filter_gain.Word = (ushort)(short)(System.Math.Round(gain * 10));
            this.data[4] = m_filter_gain.H;
            this.data[5] = m_filter_gain.L;
            // The class mask is the last payload byte.
            this.data[6] = (byte)flags;
            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)filterNr;
        }

        public SetFilter(Filter filter, int retry = 2, int send_id = 0)
            : this(filter.DeviceAddr, filter.DspAddrMsb, filter.DspAddrLsb, filter.Freq, filter.Q, filter.Gain, filter.Flags, retry, send_id)
        {

        }
    }
}
