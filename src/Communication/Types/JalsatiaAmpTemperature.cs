/*
 * Holds one temperature reading per channel for a two-channel amplifier, with
 * JalsatiaReadAmpTemperature as both its write and read command type. The readings are read-only;
 * Load copies both from another instance under lockObject and then raises NewData, and it ignores
 * input of any other type.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class JalsatiaAmpTemperature : DataType
    {
        int tempCh1;
        int tempCh2;

        public JalsatiaAmpTemperature(int deviceAddr, int tempCh1, int tempCh2)
            : base(typeof(JalsatiaReadAmpTemperature), typeof(JalsatiaReadAmpTemperature), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.tempCh1 = tempCh1;
            this.tempCh2 = tempCh2;
        }

        public int TempCh1
        {
            get
            {
                return tempCh1;
            }
        }

        public int TempCh2
        {
            get
            {
                return tempCh2;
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
            JalsatiaAmpTemperature ampTemperature = data as JalsatiaAmpTemperature;
            if (ampTemperature == null)
                return;

            // Both readings are replaced inside one lock, so the pair changes together for any
            // code that takes the same lock.
            lock (lockObject)
            {
                this.tempCh1 = ampTemperature.TempCh1;
                this.tempCh2 = ampTemperature.TempCh2;
            }


            emitNewData();
        }

    }
}
