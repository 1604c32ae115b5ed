using System;
using System.Linq;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    /// <summary>
    /// Represents a Calderix Object slave sub (aux switch) in a specific device
    /// </summary>
    public class SlaveSub : DataType
    {


        /// <summary>
        /// On/ off
        /// </summary>
        private bool slaveSubOn;

        /// <summary>
        /// Creats a new slave sub switch for a Calderix Object
        /// </summary>
        /// <param name="deviceAddr"></param>
        /// <param name="on"></param>
        public SlaveSub(int deviceAddr, bool on)
            : base(typeof(SetSlaveSub), typeof(GetSlaveSub), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            // The initial state does not set Changed; only the On setter marks the switch to be
            // sent.
            slaveSubOn = on;
        }


        /// <summary>
        /// on/ off
        /// </summary>
        public bool On { get { return slaveSubOn; } set { lock (lockObject) { slaveSubOn = value; Changed = true; } emitNewData(); } }

        /// <summary>
        /// Triggered when new data is available
        /// </summary>
        public override event EventHandler NewData;

        /// <summary>
        /// The handler list is checked for null so raising the event with no subscribers does
        /// nothing.
        /// </summary>
        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }


        /// <summary>
        /// Loads data from the data object (not for external use)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="trigger"></param>
        public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
        {
            // Data of another type, or null, is ignored without raising NewData.
            SlaveSub slaveSub = data as SlaveSub;
            if (slaveSub == null)
                return;
            // Only the on/off state is copied, and Changed is left as it was.
            lock (lockObject)
            {
                this.slaveSubOn = slaveSub.On;
            }
            emitNewData();
        }

        public override string GetDescription()
        {
            return "aux switch";
        }

    }
}
