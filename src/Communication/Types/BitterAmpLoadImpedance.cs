/*
 * Holds the load impedance and a validity flag for each of two amplifier channels, with
 * JalsatiaReadAmpLoadImpedance as both its write and read command type. Outside code can only read
 * the values: the constructor sets them, and later Load copies them from another instance of this
 * type and then raises NewData.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class BitterAmpLoadImpedance : DataType
    {
        double impCh1;
        double impCh2;
        bool validCh1;
        bool validCh2;

        public BitterAmpLoadImpedance(int deviceAddr, double impCh1, bool validCh1, double impCh2, bool validCh2)
            : base(typeof(JalsatiaReadAmpLoadImpedance), typeof(JalsatiaReadAmpLoadImpedance), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.validCh1 = validCh1;
            this.validCh2 = validCh2;
            this.impCh1 = impCh1;
            this.impCh2 = impCh2;
        }

        public double ImpCh1
        {
            get
            {
                return impCh1;
            }
        }

        public double ImpCh2
        {
            get
            {
                return impCh2;
            }
        }

        public bool ValidCh1
        {
            get
            {
                return validCh1;
            }
        }

        public bool ValidCh2
        {
            get
            {
                return validCh2;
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
            BitterAmpLoadImpedance impedance = data as BitterAmpLoadImpedance;
            // Data of any other type, including null, is ignored and no event is raised.
            if (impedance == null)
                return;

            // The four fields are copied under lockObject so the copy does not interleave with
            // other code that takes the same lock; the event fires after the lock is released, so
            // handlers do not run while holding it.
            lock (lockObject)
            {
                this.impCh1 = impedance.ImpCh1;
                this.validCh1 = impedance.ValidCh1;
                this.impCh2 = impedance.ImpCh2;
                this.validCh2 = impedance.ValidCh2;

            }


            emitNewData();
        }

    }
}
