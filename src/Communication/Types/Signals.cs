namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;
    
    /// <summary>
    /// Here are all signal value stored, that are send for the signal battery
    /// </summary>
    public class Signals : DataType
    {
        /// <summary>
        /// Represents integers signals
        /// </summary>
        private int[] signals;
        
        /// <summary>
        /// Outputs channels
        /// </summary>
        private int outputs;
        
        /// <summary>
        /// inputs channels
        /// </summary>
        private int inputs;
        
        /// <summary>
        /// input signal index
        /// </summary>
        private int inputSignalIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="signals">Signal values</param>
        /// <param name="outputs">Number of output channels</param>
        /// <param name="inputs">Number of input channels</param>
        /// <param name="inputSignalIndex">Index of the first input signal</param>
        public Signals(int deviceAddr, int[] signals, int outputs, int inputs, int inputSignalIndex)
            : base(typeof(ReadSignals), typeof(ReadSignals), deviceAddr,
                1, 1, 0, 0, ChannelType.None)
        {
            // Signal readings are read-only polled values, so the read-back status is ignored.
            ignoreReadBackStatus = true;
            this.signals = signals;
            this.outputs = outputs;
            this.inputs = inputs;
            this.inputSignalIndex = inputSignalIndex;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="signals">Signal values</param>
        public Signals(int deviceAddr, int[] signals)
            : base(typeof(ReadSignals), typeof(ReadSignals), deviceAddr,
                1, 1, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            // Outputs and inputs stay 0 with this constructor, so both getters always return -100.
            this.signals = signals;
        }

        

        /// <summary>
        /// Get a outPutSignal
        /// </summary>
        /// <param name="outputChannel">Output channel, starting at 1</param>
        /// <returns>Signal value, -100 if not available</returns>
        public int GetOutputSignal(int outputChannel)
        {
            // -100 stands for no signal available and is returned for channels out of range or
            // beyond the array.
            int retVal = -100;
            // Output channels start at 1 and map to the start of the array; for example channel 3
            // reads index 2.
            if (outputChannel > 0 && outputChannel <= outputs)
            {
                int index = outputChannel - 1;
                if (this.SignalArray != null && index < this.SignalArray.Length)
                {
                    retVal = this.SignalArray[index];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Get a inputChannelSignal
        /// </summary>
        /// <param name="inputChannel">Input channel, starting at 1</param>
        /// <returns>Signal value, -100 if not available</returns>
        public int GetInputSignal(int inputChannel)
        {
            int retVal = -100;
            if (inputChannel > 0 && inputChannel <= inputs)
            {
                // Inputs follow the outputs from inputSignalIndex; for example with index 8, input
                // 2 reads element 9.
                int index = inputSignalIndex + inputChannel - 1;
                if (this.SignalArray != null && index < this.SignalArray.Length)
                {
                    retVal = this.SignalArray[index];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Load data 
        /// </summary>
        /// <param name="data">Load data from this object</param>
        /// <param name="trigger">Data type trigger</param>
        public override void Load(
                DataType data, DataTypeNewDataEventTrigger trigger)
        {
            Signals signal = data as Signals;
            if (signal == null)
            {
                return;
            }

            bool changed = false;
            lock (lockObject)
            {
                // The compare only decides whether to raise NewData; an identical array is neither
                // replaced nor reported.
                if (signals != null)
                {
                    if (signals.Length == signal.SignalArray.Length)
                    {
                        for (int i = 0; i < signals.Length; i++)
                        {
                            if (signals[i] != signal.SignalArray[i])
                            {
                                changed = true;
                            }
                        }
                    }
                    else
                    {
                        changed = true;
                    }
                }
                else
                {
                    changed = true;
                }
            }

            if (changed)
            {
                // The incoming array is used by reference, not copied, and Changed is not set.
                this.signals = signal.SignalArray;
                this.emitNewData();
            }
        }


        /// <summary>
        /// New data available trigger
        /// </summary>
        public override event EventHandler NewData;

        /// <summary>
        /// Emit data
        /// </summary>
        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }

        /// <summary>
        /// signal Array
        /// </summary>
        public int[] SignalArray
        {
            get { return this.signals; }
        }
    }
}
