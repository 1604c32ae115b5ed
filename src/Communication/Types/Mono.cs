/*
 * Holds a mono on/off flag written with SetMono and read with GetMono. Setting On marks the object
 * Changed and raises NewData. Load copies the flag from another Mono and raises NewData without
 * setting Changed, and it ignores any other type.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class Mono : DataType
    {


        /// <summary>
        /// On/ off
        /// </summary>
        private bool monoOn;

        /// <summary>
        /// Creats a new mono switch for a Calderix Object
        /// </summary>
        /// <param name="deviceAddr"></param>
        /// <param name="on"></param>
        public Mono(int deviceAddr, bool on)
            : base(typeof(SetMono), typeof(GetMono), deviceAddr, 0, 0, 0, 0,  ChannelType.None)
        {
            monoOn = on;
        }


        /// <summary>
        /// on/ off
        /// </summary>
        public bool On { get { return monoOn; } set { lock (lockObject) { monoOn = value; Changed = true; } emitNewData(); } }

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
            Mono mono = data as Mono;
            if (mono == null)
                return;
            lock (lockObject)
            {
                this.monoOn = mono.On;
            }
            // The event is raised after the lock is released, so handlers run without holding
            // lockObject.
            emitNewData();
        }

        public override string GetDescription()
        {
            return "mono switch";
        }
    }
}
