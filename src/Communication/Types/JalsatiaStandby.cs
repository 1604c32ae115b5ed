/*
 * Holds a write-only standby flag sent with JalsatiaSetStandby; no read command is given, and the
 * object starts with Readback and Changed both false.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class JalsatiaStandby : DataType
    {
        bool standby;

        public JalsatiaStandby(int deviceAddr) : base(typeof(JalsatiaSetStandby),null, deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            Readback = false;
            Changed = false;
        }

        public bool Standby
        {
            set
            {
                lock (lockObject)
                {
                    // Setting the flag marks it Changed and keeps Readback false; no event is
                    // raised, and NewData discards all subscriptions.
                    standby = value;
                    Readback = false;
                    Changed = true;
                }
            }
            get
            {
                return standby;
            }
        }

        public override event EventHandler NewData
        {
            add { }
            remove { }
        }

    }
}
