/*
 * Holds a display-lock flag written with SetLock and read with GetLock. Setting DisplayLock marks
 * the object Changed and raises NewData, while Load copies the flag from another Locks object and
 * raises NewData without marking a change.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class Locks : DataType
    {


        private bool displayLock;

        public Locks(int deviceAddr, bool displayLock)
            : base(typeof(SetLock), typeof(GetLock), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.displayLock = displayLock;
        }


        public bool DisplayLock
        {
            get
            {
                return displayLock;
            }
            set
            {
                lock (lockObject)
                {
                    this.displayLock = value;
                    Changed = true;
                }
                // The event is raised after the lock is released, and on every set, even when the
                // value is the same.
                emitNewData();
            }
        }


        public override event EventHandler NewData;

        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }


        public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
        {
            Locks locks = data as Locks;
            // Input that is not a Locks object, including null, is ignored.
            if (locks == null)
                return;
            lock (lockObject)
            {
                this.displayLock = locks.DisplayLock;
            }
            emitNewData();
        }

        public override string GetDescription()
        {
            return "locks";
        }

    }
}
