/*
 * Holds an on/off state for the cardioid switch, written with SetCardioidSwitch and read with
 * GetCardioidSwitch. Setting On marks the value Changed and raises NewData, while Load copies the
 * state from another instance without marking it Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class CardioidSwitch : DataType
    {


        /// <summary>
        /// On/ off
        /// </summary>
        private bool on;

        /// <summary>
        /// Creats a new cardioid switch for a Calderix Object
        /// </summary>
        /// <param name="deviceAddr"></param>
        /// <param name="on"></param>
        public CardioidSwitch(int deviceAddr, bool on)
            : base(typeof(SetCardioidSwitch), typeof(GetCardioidSwitch), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.on = on;
        }


        /// <summary>
        /// on/ off
        /// </summary>
        public bool On { get { return on; } set { lock (lockObject) { on = value; Changed = true; } emitNewData(); } }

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
            CardioidSwitch cardioidSwitch = data as CardioidSwitch;
            // Anything that is not a CardioidSwitch, including null, is ignored and no event
            // fires.
            if (cardioidSwitch == null)
                return;
            lock (lockObject)
            {
                this.on = cardioidSwitch.On;
            }
            // The event is raised outside the lock, so handlers can read or set On without already
            // holding lockObject.
            emitNewData();
        }

        public override string GetDescription()
        {
            return "cardioid switch";
        }

    }
}
