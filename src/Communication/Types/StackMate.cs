/*
 * Holds a lower and an upper value, written with SetStackMate and read with GetStackMate.
 * SetStackMates updates both together and raises NewData with the Change trigger, while Load
 * copies both from another StackMate and passes on the caller's trigger. In both cases the event
 * arguments are DataTypeNewDataEventArgs, not plain EventArgs.
 */
using Calderix.Communication.Commands;
using System;

namespace Calderix.Communication.Types
{
    public class StackMate : DataType
    {

        private int lower;
        private int upper;

        public StackMate(int deviceAddr, int lower, int upper)
            : base(typeof(SetStackMate), typeof(GetStackMate), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            this.lower = lower;
            this.upper = upper;
        }


        public int Lower
        {
            get
            {
                return this.lower;
            }
        }

        public int Upper
        {
            get
            {
                return this.upper;
            }
        }



        /// <summary>
        /// This is the only way to change the values from outside; both values are written and
        /// Changed is set under one lock.
        /// </summary>
        public void SetStackMates(int lower, int upper)
        {
            lock (lockObject)
            {
                this.lower = lower;
                this.upper = upper;
                Changed = true;
            }
            emitNewData(DataTypeNewDataEventTrigger.Change);
        }


        public override event EventHandler NewData;

        private void emitNewData(DataTypeNewDataEventTrigger trigger)
        {
            if (NewData != null)
            {
                NewData(this, new DataTypeNewDataEventArgs(trigger));
            }
        }



        public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
        {
            StackMate stackMate = data as StackMate;
            if (stackMate == null)
                return;

            lock (lockObject)
            {
                // This reads the other instance's private fields directly, which C# allows within
                // the same class.
                lower = stackMate.lower;
                upper = stackMate.upper;
            }
            emitNewData(trigger);
        }

        public override string GetDescription()
        {
            return "stack mate";
        }

        public override string ToString()
        {
            // A lower value of 2 and an upper value of 5 give "stack lower 2 upper 5".
            return string.Format("stack lower {0} upper {1}", lower, upper);
        }
    }
}
