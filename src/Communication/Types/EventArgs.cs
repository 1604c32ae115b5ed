/*
 * Small immutable event argument classes: one carries a link's enabled state, the other the
 * trigger that caused a DataType's new-data event.
 */
using System;

namespace Calderix.Communication.Types
{
    public class LinkEventArgs : EventArgs
    {
        private bool enabled;

        public LinkEventArgs(bool enabled)
        {
            this.enabled = enabled;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
        }
    }


    public class DataTypeNewDataEventArgs : EventArgs
    {
        DataTypeNewDataEventTrigger trigger;
        public DataTypeNewDataEventArgs( DataTypeNewDataEventTrigger trigger)
        {
            this.trigger = trigger;
        }

        public DataTypeNewDataEventTrigger Trigger
        {
            get
            {
                return trigger;
            }
        }
    }
}
