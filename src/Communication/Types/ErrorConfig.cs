/*
 * Holds the enabled state of one error configuration entry, chosen by function_index, with
 * SetErrorConfig and GetErrorConfig as its commands. The setter marks it Changed and raises
 * NewData; Load copies the state from another ErrorConfig, raises NewData, and ignores input of
 * any other type.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class ErrorConfig : DataType
    {

        /// <summary>
        ///  0 ... disabled 
        ///  1 ... enabled
        /// </summary>
        bool on;

        /// <summary>
        /// The same pair, 1 and function_index, is passed to the base twice, so the write and read
        /// sides address the same entry.
        /// </summary>
        public ErrorConfig(int deviceAddr, int function_index, bool on)
            : base(typeof(SetErrorConfig), typeof(GetErrorConfig), deviceAddr, 1, function_index, 1, function_index, ChannelType.None)
        {
            this.on = on;
        }

        /// <summary>
        /// 0 ... disabled
        /// 1 ... enabled
        /// </summary>
        public bool On
        {
            get
            {
                return this.on;
            }
            set
            {
                lock (lockObject)
                {
                    this.on = value;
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
            ErrorConfig errorConfig = data as ErrorConfig;
            if (errorConfig == null)
                return;
            lock (lockObject)
            {
                this.on = errorConfig.On;
            }
            emitNewData();
        }

        public override string GetDescription()
        {
            // FunctionIndex comes from the base class; an index of 3 gives the text "error config
            // 3".
            return string.Format("error config {0}", this.FunctionIndex);
        }
    }


}
