namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;
    
    /// <summary>
    /// Represents a gate capsule
    /// </summary>
    public class Gate : DataType
    {
        /// <summary>
        /// Gate max threshold
        /// </summary>
        public const double MaxThreshold = +12d;

        /// <summary>
        /// Gate min threshold
        /// </summary>
        public const double MinThreshold = -80d;

        /// <summary>
        /// Gate default threshold
        /// </summary>
        public const double DefaultThreshold = -80d;

        /// <summary>
        /// Gate threshold
        /// </summary>
        private double threshold;

        /// <summary>
        /// Gate on/off state
        /// </summary>
        private bool on;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="threshold">Gate threshold</param>
        /// <param name="flags">Gate capsule flags (On/Off)</param>
        public Gate(int deviceAddr, int dspAddrMsb, int channel,
            double threshold, int flags,
            ChannelType channelType = ChannelType.None)
            : base(typeof(SetGate), typeof(GetGate), deviceAddr,
                dspAddrMsb, 1, channel, 1, channelType)
        {
            // Threshold is clamped to -80 through +12, and Flags then sets On from bit 0; each
            // assignment raises NewData.
            Threshold = threshold;
            Flags = flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gate">Copy data from this instance</param>
        public Gate(Gate gate)
            : base(typeof(SetGate), typeof(GetGate), gate.DeviceAddr,
                gate.DspAddrMsb, gate.DspAddrLsb, gate.Channel, 1, gate.ChannelType)
        {
            // The function index is fixed at 1 here rather than copied from the source object.
            Threshold = gate.Threshold;
            Flags = gate.Flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="threshold">Gate threshold</param>
        /// <param name="on">Status of gate capsule On/Off</param>
        public Gate(int deviceAddr, int dspAddrMsb, int channel,
            double threshold, bool on,
            ChannelType channelType = ChannelType.None)
            : base(typeof(SetGate), typeof(GetGate), deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            Threshold = threshold;
            On = on;
        }

        /// <summary>
        /// Get/Sets the on/off flags
        /// </summary>
        public int Flags
        {
            get
            {
                if (this.On)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                // Only bit 0 is read; higher bits are dropped.
                if ((value & 1) == 1)
                {
                    this.On = true;
                }
                else
                {
                    this.On = false;
                }
            }
        }

        /// <summary>
        /// Gate threshold
        /// </summary>
        public double Threshold
        {
            get
            {
                return this.threshold;
            }

            set
            {
                lock (this.lockObject)
                {
                    // The threshold is clamped, so -90 is stored as -80, which is also the
                    // default.
                    this.threshold = RangeControl.MinMax(
                            value, MinThreshold, MaxThreshold);
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Gates on/off state
        /// </summary>
        public bool On
        {
            get
            {
                return this.on;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.on = value;
                    this.Changed = true;
                }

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
        /// Load data 
        /// </summary>
        /// <param name="data">Load data from this object</param>
        /// <param name="trigger">Data type trigger</param>
        public override void Load(
                DataType data,
                DataTypeNewDataEventTrigger trigger)
        {
            Gate gate = data as Gate;
            if (gate == null)
            {
                return;
            }

            // The loaded values bypass clamping and Changed; only NewData is raised.
            this.threshold = gate.Threshold;
            this.on = gate.On;
            this.emitNewData();
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            return this.ChannelType.ToString() + " " +
                    String.Format("gate channel {0}", this.Channel);
        }
    }
}
