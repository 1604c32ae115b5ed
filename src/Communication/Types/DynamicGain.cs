namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;

    /// <summary>
    /// Represents a dynamic gain capsule
    /// </summary>
    public class DynamicGain : DataType
    {
        /// <summary>
        /// Max value of gain
        /// </summary>
        public const double MaxGain = +12d;

        /// <summary>
        /// Default Gain value
        /// </summary>
        public const double DefaultGain = +0d;

        /// <summary>
        /// Min gain value
        /// </summary>
        public const double MinGain = -80d;

        /// <summary>
        /// Dynamic gain value
        /// </summary>
        private double gain;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">Dsp msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="gain">Dynamic gain capsule</param>
        public DynamicGain(int deviceAddr, int dspAddrMsb, int channel,
            double gain,
            ChannelType channelType = ChannelType.None)
            : base(typeof(SetDynamicGain), typeof(GetDynamicGain), deviceAddr,
                dspAddrMsb, 1, channel, 1, channelType)
        {
            Gain = gain;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dynamicGain">Copy data form this instance</param>
        public DynamicGain(DynamicGain dynamicGain)
            : base(typeof(SetDynamicGain), typeof(GetDynamicGain),
                dynamicGain.DeviceAddr,
                        dynamicGain.DspAddrMsb, dynamicGain.DspAddrLsb, dynamicGain.Channel,
                        dynamicGain.FunctionIndex, dynamicGain.ChannelType)
        {
            Gain = dynamicGain.Gain;
        }

        /// <summary>
        /// Dynamic Gain property
        /// </summary>
        public double Gain
        {
            get
            {
                return this.gain;
            }

            set
            {
                lock (this.lockObject)
                {
                    // This is the same -80 to +12 clamp written out by hand; for example +15 is
                    // stored as +12.
                    if (value > MaxGain)
                    {
                        this.gain = MaxGain;
                    }
                    else if (value < MinGain)
                    {
                        this.gain = MinGain;
                    }
                    else
                    {
                        this.gain = value;
                    }

                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// This only forwards to Gain, so it gets the same clamping, Changed flag and event.
        /// </summary>
        public void SetStackGain(double gain)
        {
            this.Gain = gain;
        }

        /// <summary>
        /// Event to new data available
        /// </summary>
        public override event EventHandler NewData;

        /// <summary>
        /// Emit new data
        /// </summary>
        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }

        /// <summary>
        /// Load data 
        /// </summary>
        /// <param name="data">Load data from this object</param>
        /// <param name="trigger">Data type trigger</param>
        public override void Load(DataType data,
                    DataTypeNewDataEventTrigger trigger)
        {
            DynamicGain dynGain = data as DynamicGain;
            if (dynGain == null)
            {
                return;
            }

            // Unlike the setter, Load does not take the lock and does not set Changed.
            this.gain = dynGain.Gain;
            this.emitNewData();
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            return this.ChannelType.ToString() + " " +
                        String.Format("dynamic gain channel {0}", this.Channel);
        }
    }
}
