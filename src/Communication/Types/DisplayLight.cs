/*
 * Holds two flags, On and Sign, written with SetDisplayLight and read with GetDisplayLight. Each
 * setter changes one flag under lockObject, marks the object Changed and then raises NewData,
 * while Load copies both flags from another DisplayLight and raises NewData without touching
 * Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class DisplayLight : DataType
    {


        private bool on;
        private bool sign;

        public DisplayLight(int deviceAddr, bool on, bool sign)
            : base(typeof(SetDisplayLight), typeof(GetDisplayLight), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.ignoreReadBackStatus = true;
            this.on = on;
            this.sign = sign;
        }


        public bool On
        {
            get
            {
                return on;
            }
            set
            {
                lock (lockObject)
                {
                    this.on = value;
                    Changed = true;
                }
                // NewData is raised on every set, even when the new value equals the old one,
                // because there is no equality check.
                emitNewData();
            }
        }

        public bool Sign
        {
            get
            {
                return sign;
            }
            set
            {
                lock (lockObject)
                {
                    this.sign = value;
                    Changed = true;
                }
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
            DisplayLight displayLight = data as DisplayLight;
            if (displayLight == null)
                return;
            lock (lockObject)
            {
                // Both flags are copied inside one lock, so they change together.
                this.on = displayLight.On;
                this.sign = displayLight.Sign;
            }
            emitNewData();
        }
    }
}
