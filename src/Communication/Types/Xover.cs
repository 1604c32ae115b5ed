namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;

    /// <summary>
    /// Represents a xover capsule
    /// </summary>
    public class Xover : DataType
    {
        /// <summary>
        /// Maximum frequency of xover capsule
        /// </summary>
        public const int MaxFrequency = 20000;

        /// <summary>
        /// Minimum frequency of xover capsule
        /// </summary>
        public const int MinFrequency = 10;

        /// <summary>
        /// Represents the xover capsule type (LowPass/HighPass)
        /// </summary>
        public XoverType Type;

        /// <summary>
        /// Xover On/Off status
        /// </summary>
        private bool on;

        /// <summary>
        /// Xover frequency
        /// </summary>
        private int frequency;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="dspAddrLsb">DSP lsb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="frequency">Xover Frequency</param>
        /// <param name="type">Xover type (LowPass/HighPass)</param>
        /// <param name="on">Xover On/Off</param>
        public Xover(
                int deviceAddr, int dspAddrMsb, int dspAddrLsb,
                int channel, int frequency, XoverType type, bool on,
                ChannelType channelType = ChannelType.None)
            : base(typeof(SetXover), typeof(GetXover), deviceAddr, dspAddrMsb,
                dspAddrLsb, channel, dspAddrLsb, channelType)
        {
            // Type is set before index is read from TypeInt, because TypeInt is derived from Type.
            Type = type;
            // Any Type other than HighPass gives an index of 2, so the index passed to the base
            // constructor as dspAddrLsb is replaced here.
            index = TypeInt;
            this.On = on;
            this.Frequency = frequency;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xover">Copy data from this object</param>
        public Xover(Xover xover)
            : base(typeof(SetXover), typeof(GetXover), xover.DeviceAddr,
                xover.DspAddrMsb, xover.DspAddrLsb, xover.Channel, 0, xover.ChannelType)
        {
            // This copy passes function index 0 to the base; the index is restored from TypeInt.
            Type = xover.Type;
            index = TypeInt;
            this.On = xover.On;
            this.Frequency = xover.Frequency;
        }

        /// <summary>
        /// Xover capsule On/Off status flag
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
        /// Xover frequency
        /// </summary>
        public int Frequency
        {
            get
            {
                return this.frequency;
            }

            set
            {
                lock (this.lockObject)
                {
                    // The frequency is clamped to 10 through 20000, so 5 is stored as 10 and 25000
                    // is stored as 20000.
                    this.frequency = RangeControl.MinMax(
                            value, MinFrequency, MaxFrequency);
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Xover status flag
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
                // Setting On already marks Changed and raises NewData, so this setter raises
                // NewData twice.
                if ((value & 1) == 1)
                {
                    this.On = true;
                }
                else
                {
                    this.On = false;
                }

                lock (this.lockObject)
                {
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// TypeInt property
        /// </summary>
        public int TypeInt
        {
            get
            {
                // HighPass maps to 1 and every other type maps to 2; this matches the values the
                // setter accepts.
                if (Type == XoverType.HighPass)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }

            set
            {
                lock (lockObject)
                {
                    // Values other than 1 or 2 leave Type unchanged. This setter neither sets
                    // Changed nor raises NewData.
                    if (value == 1)
                    {
                        this.Type = XoverType.HighPass;
                    }
                    else
                    {
                        if (value == 2)
                        {
                            this.Type = XoverType.LowPass;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New data available trigger
        /// </summary>
        public override event System.EventHandler NewData;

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
            Xover xover = data as Xover;
            if (xover != null)
            {
                // Data for the other filter type is ignored, so a low pass reply never overwrites
                // a high pass object of the same channel.
                if (this.Type == xover.Type)
                {
                    this.frequency = xover.Frequency;
                    this.on = xover.On;

                    this.emitNewData();
                }
            }
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            // The plain "xover" text is used only for a Type that is neither HighPass nor LowPass.
            if (Type == XoverType.HighPass)
            {
                return this.ChannelType.ToString() + " " +
                        String.Format("xover highpass channel {0}", this.Channel);
            }
            else
            {
                if (Type == XoverType.LowPass)
                {
                    return this.ChannelType.ToString() + " " +
                        String.Format("xover lowpass channel {0}", this.Channel);
                }
                else
                {
                    return this.ChannelType.ToString() + " " +
                            String.Format("xover channel {0}", this.Channel);
                }

            }
        }
    }
}
