/*
 * Holds a delay value for one focus channel and function index, sent with SetFocusDelay; null is
 * passed for the read command, so it has none.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class FocusDelay : DataType
    {

        /// <summary>
        /// delay in m
        /// </summary>
        double delay;

        public FocusDelay(int deviceAddr, int focusChannel, int function_index, double delay)
            : base(typeof(SetFocusDelay), null, deviceAddr, focusChannel, function_index, focusChannel, function_index, ChannelType.Focus)
        {
            ignoreReadBackStatus = true;
            this.delay = delay;
        }

        public double Delay
        {
            get
            {
                return delay;
            }
            set
            {
                // The setter takes no lock and raises no event, and NewData discards every
                // subscription, so handlers are never called.
                delay = value;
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
