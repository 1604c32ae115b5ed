/*
 * Holds a gain value for one focus channel and function index, sent with SetGainLine; null is
 * passed for the read command, so it has none.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class FocusGainLine : DataType
    {

        /// <summary>
        /// gain in dB
        /// </summary>
        double gain;

        public FocusGainLine(int deviceAddr, int focusChannel, int function_index, double gain)
            : base(typeof(SetGainLine), null, deviceAddr, focusChannel, function_index, focusChannel, function_index, ChannelType.Focus)
        {
            ignoreReadBackStatus = true;
            this.gain = gain;
        }


        public double Gain
        {
            get
            {
                return gain;
            }
            set
            {
                // The setter takes no lock and raises no event, and NewData discards every
                // subscription, so handlers are never called.
                gain = value;
                Changed = true;
            }
        }

        public override event EventHandler NewData
        {
            add { }
            remove { }
        }


    }
}
