namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;

    /// <summary>
    /// Represents a dynamic capsule
    /// </summary>
    public class Dynamic : DataType
    {
        /// <summary>
        /// Max limit for dynamic capsule
        /// </summary>
        public const double MaxLimit = +24d;

        /// <summary>
        /// Default limit
        /// </summary>
        public const double DefaultLimit = +24d;

        /// <summary>
        /// Min limit for dynamic capsule
        /// </summary>
        public const double MinLimit = -50d;

        /// <summary>
        /// Max compress level for dynamic capsule
        /// </summary>
        public const double MaxCompress = +24d;

        /// <summary>
        /// Compress level default
        /// </summary>
        public const double DefaultCompress = +24d;

        /// <summary>
        /// Min compress level for dynamic capsule
        /// </summary>
        public const double MinCompress = -50d;

        /// <summary>
        /// Max ratio gain for dynamic capsule
        /// </summary>
        public const double MaxRatio = +20d;

        /// <summary>
        /// Ratio gain default for dynamic capsule
        /// </summary>
        public const double DefaultRatio = +2d;

        /// <summary>
        /// Min ratio gain for dynamic capsule
        /// </summary>
        public const double MinRatio = +1d;

        /// <summary>
        /// Dynamic capsule limit
        /// </summary>
        private double limit;

        /// <summary>
        /// Dynamic capsule compress level
        /// </summary>
        private double compress;

        /// <summary>
        /// Dynamic capsule ratio gain
        /// </summary>
        private double ratio;

        /// <summary>
        /// Dynamic capsule On/Off status
        /// </summary>
        private bool on;

        /// <summary>
        /// Constructor          
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="limit">Dynamic capsule limit</param>
        /// <param name="compress">Dynamic capsule compress level</param>
        /// <param name="ratio">Dynamic capsule ratio gain</param>
        /// <param name="flags">Dynamic capsule flags (On/Off)</param>
        public Dynamic(
                int deviceAddr, int dspAddrMsb, int channel, double limit,
                double compress, double ratio, int flags,
                ChannelType channelType = ChannelType.None)
            : base(typeof(SetDynamic), typeof(GetDynamic),
                deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            // Each setter clamps its value, sets Changed and raises NewData, so one construction
            // fires four NewData events before any handler can be attached.
            Limit = limit;
            Compress = compress;
            Ratio = ratio;
            Flags = flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dynamic">Copy data from this object</param>
        public Dynamic(Dynamic dynamic)
            : base(typeof(SetDynamic), typeof(GetDynamic), dynamic.DeviceAddr,
                dynamic.DspAddrMsb, dynamic.DspAddrLsb, dynamic.Channel,
                dynamic.FunctionIndex, dynamic.ChannelType)
        {
            // Values go through the setters again, so a copy is re-clamped and marked Changed even
            // when the source was not.
            Limit = dynamic.Limit;
            Compress = dynamic.Compress;
            Ratio = dynamic.Ratio;
            Flags = dynamic.Flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="limit">Dynamic capsule limit</param>
        /// <param name="compress">Dynamic capsule compress level</param>
        /// <param name="ratio">Dynamic capsule ratio gain</param>
        /// <param name="on">Status of dynamic capsule On/Off</param>
        public Dynamic(
                int deviceAddr, int dspAddrMsb, int channel,
                double limit, double compress, double ratio, bool on,
                ChannelType channelType = ChannelType.None)
            : base(typeof(SetDynamic), typeof(GetDynamic), deviceAddr,
                dspAddrMsb, 1, channel, 1, channelType)
        {
            // On is assigned directly here instead of going through Flags; the result is the same
            // because Flags only maps bit 0 to On.
            Limit = limit;
            Compress = compress;
            Ratio = ratio;
            On = on;
        }

        /// <summary>
        /// Dynamic Capsule dynamic capsule status
        /// </summary>
        public bool On
        {
            get
            {
                return this.on;
            }

            set
            {
                // Changed is set inside the lock but NewData is raised after it is released, so
                // handlers never run while the lock is held.
                lock (this.lockObject)
                {
                    this.on = value;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Dynamic capsule limit property
        /// </summary>
        public double Limit
        {
            get
            {
                return this.limit;
            }

            set
            {
                lock (this.lockObject)
                {
                    // Values outside -50 to +24 are clamped rather than rejected; for example -60
                    // is stored as -50.
                    this.limit = RangeControl.MinMax(value, MinLimit, MaxLimit);
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Dynamic capsule compress property
        /// </summary>
        public double Compress
        {
            get
            {
                return this.compress;
            }

            set
            {
                lock (this.lockObject)
                {
                    // Compress uses the same -50 to +24 window as Limit, so +30 is stored as +24.
                    this.compress = RangeControl.MinMax(value, MinCompress, MaxCompress);
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Dynamic capsule ratio property
        /// </summary>
        public double Ratio
        {
            get
            {
                return this.ratio;
            }

            set
            {
                lock (this.lockObject)
                {
                    // Ratio is kept between 1 and 20; a value of 0.5 is stored as 1.
                    this.ratio = RangeControl.MinMax(value, MinRatio, MaxRatio);
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Dynamic capsule flags property
        /// </summary>
        public int Flags
        {
            get
            {
                // Only bit 0 is carried; any other bits of a received flags value are lost on the
                // way back out.
                if (this.On)
                {
                    return 1;
                }

                return 0;
            }

            set
            {
                // Only the lowest bit is tested, so 3 turns the capsule on and 2 turns it off.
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
        /// New data available trigger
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
        public override void Load(
                DataType data,
                DataTypeNewDataEventTrigger trigger)
        {
            // Any other DataType is ignored silently, with no event.
            Dynamic dyn = data as Dynamic;
            if (dyn == null)
            {
                return;
            }

            // Fields are written directly, so Changed is left untouched and a value loaded from
            // the device is not marked for sending back; only one NewData event follows.
            this.limit = dyn.Limit;
            this.compress = dyn.Compress;
            this.ratio = dyn.Ratio;
            this.on = dyn.On;

            this.emitNewData();
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            return this.ChannelType.ToString() + " " +
                    String.Format("dynamic channel {0}", this.Channel);
        }
    }
}
