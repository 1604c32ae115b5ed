namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;

    /// <summary>
    /// Volume represents a volume mixer on the Calderix device
    /// </summary>
    public class Volume : DataType
    {
        /// <summary>
        /// Max gain value
        /// </summary>
        public const double MaxGain = +12d;

        /// <summary>
        /// Default gain value
        /// </summary>
        public const double DefaultGain = +0d;

        /// <summary>
        /// Min gain value
        /// </summary>
        public const double MinGain = -80d;

        /// <summary>
        /// Volume gain
        /// </summary>
        private double gain;

        /// <summary>
        /// Volume on/off flag
        /// </summary>
        private bool on;

        /// <summary>
        /// Volume inv flag
        /// </summary>
        private bool inv;

        /// <summary>
        /// Flag to indicate the existence of Mic/AmpD Channels
        /// </summary>
        private bool hasMicPreAmp;

        /// <summary>
        /// +48V phantom feeding
        /// </summary>
        private bool phantom;

        /// <summary>
        /// +24dB pre amplifier for mic
        /// </summary>
        private bool plus24dBMic;

        /// <summary>
        /// +12dB pre amplifier
        /// </summary>
        private bool plus12dB;

        /// <summary>
        /// Last difference made to the gain
        /// </summary>
        private double delta;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="gain">Volume gain</param>
        /// <param name="flags">Volume bit flags</param>
        public Volume(
                int deviceAddr, int dspAddrMsb, int channel,
                double gain, int flags,
                ChannelType channelType = ChannelType.None)
            : base(typeof(SetVolume), typeof(GetVolume),
                deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            // Gain is applied before Flags; both go through their setters and each raises NewData.
            Gain = gain;
            Flags = flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="volume">Copy data from this instance</param>
        public Volume(Volume volume)
            : base(typeof(SetVolume), typeof(GetVolume), volume.DeviceAddr,
                volume.DspAddrMsb, volume.DspAddrLsb, volume.Channel,
                volume.FunctionIndex, volume.ChannelType)
        {
            Gain = volume.Gain;
            Flags = volume.Flags;
            this.hasMicPreAmp = volume.ChannelHasMicPreAmp;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="gain">Volume gain</param>
        /// <param name="on">Volume on/off flag</param>
        /// <param name="inv">Volume inv flag</param>
        public Volume(
                int deviceAddr, int dspAddrMsb, int channel,
                double gain, bool on, bool inv,
                ChannelType channelType = ChannelType.None)
            : base(typeof(SetVolume), typeof(GetVolume),
                deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            Gain = gain;
            On = on;
            Inv = inv;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="gain">Volume gain</param>
        /// <param name="on">Volume on/off flag</param>
        public Volume(int deviceAddr, int dspAddrMsb, int channel,
            double gain, bool on,
            ChannelType channelType = ChannelType.None)
            : base(typeof(SetVolume), typeof(GetVolume),
                deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            Gain = gain;
            On = on;
            Inv = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="gain">Volume gain</param>
        /// <param name="on">Volume on/off flag</param>
        /// <param name="inv">Volume inv flag</param>
        /// <param name="hasMicPreAmp">Flag to indicate the existence of Mic/AmpD Channels</param>
        public Volume(
            int deviceAddr, int dspAddrMsb, int channel,
            double gain, bool on, bool inv, bool hasMicPreAmp,
            ChannelType channelType = ChannelType.None)
            : base(typeof(SetVolume), typeof(GetVolume),
                deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
        {
            Gain = gain;
            On = on;
            Inv = inv;
            // The mic preamp flag is only set here and has no setter; it decides whether Load
            // takes the preamp bits.
            this.hasMicPreAmp = hasMicPreAmp;
        }

        /// <summary>
        /// Flag property
        /// </summary>
        public int Flags
        {
            get
            {
                int retval = 0;
                // Bit layout: 1 On, 2 Inv, 32 +12 dB, 64 +24 dB mic, 128 phantom; for example On
                // plus phantom gives 129.
                if (this.on)
                {
                    retval = retval + 1;
                }

                if (this.Inv)
                {
                    retval = retval + 2;
                }

                if (this.plus12dB)
                {
                    retval += 32;
                }

                if (this.plus24dBMic)
                {
                    retval += 64;
                }

                if (this.phantom)
                {
                    retval += 128;
                }

                return retval;
            }

            set
            {
                // All flags are written under one lock and raise a single NewData, unlike the
                // separate setters.
                lock (this.lockObject)
                {
                    if ((value & 1) == 1)
                    {
                        this.on = true;
                    }
                    else
                    {
                        this.on = false;
                    }

                    if ((value & 2) == 2)
                    {
                        this.inv = true;
                    }
                    else
                    {
                        this.inv = false;
                    }

                    // Bits 4, 8 and 16 are not stored and are read back as zero.
                    this.plus12dB = (value & 32) == 32;
                    this.plus24dBMic = (value & 64) == 64;
                    this.phantom = (value & 128) == 128;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Gets/Sets the volume status
        /// </summary>
        public bool On
        {
            get
            {
                return this.on;
            }

            set
            {
                // Only this setter skips work when the value is unchanged, so setting the same On
                // state sets no Changed flag and raises no event.
                if (this.on != value)
                {
                    lock (this.lockObject)
                    {
                        this.on = value;
                        this.Changed = true;
                    }

                    this.emitNewData();
                }
            }
        }

        /// <summary>
        /// Gets/Sets the inverted variable
        /// </summary>
        public bool Inv
        {
            get
            {
                return this.inv;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.inv = value;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Gets/Sets the +48V phantom feeding
        /// </summary>
        public bool Phantom
        {
            get
            {
                return this.phantom;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.phantom = value;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Gets/Sets the +24dB pre amplifier for mic
        /// </summary>
        public bool Plus24dBMic
        {
            get
            {
                return this.plus24dBMic;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.plus24dBMic = value;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Gets/Sets the +12dB pre amplifier
        /// </summary>
        public bool Plus12dB
        {
            get
            {
                return this.plus12dB;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.plus12dB = value;
                    this.Changed = true;
                }

                this.emitNewData();
            }
        }

        /// <summary>
        /// Read only flag to see if AmpD channels are populated
        /// </summary>
        public bool ChannelHasMicPreAmp
        {
            get
            {
                return this.hasMicPreAmp;
            }
        }

        /// <summary>
        /// The last difference made to the gain
        /// </summary>
        public double GainDelta
        {
            get
            {
                return this.delta;
            }
        }

        /// <summary>
        /// Reset the gain difference
        /// </summary>
        public void ResetDelta()
        {
            lock (this.lockObject)
            {
                // Only the delta is cleared; the gain and the Changed flag are untouched.
                this.delta = 0;
            }
        }

        /// <summary>
        /// Gets/Sets the volume gain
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
                    // delta records the change that was actually applied after clamping; from 10
                    // dB, a request of 20 dB stores 12 and a delta of 2.
                    double old = this.gain;
                    this.gain = RangeControl.MinMax(value, MinGain, MaxGain);
                    this.delta = this.gain - old;
                }
                // Changed is set outside the lock here, unlike the other setters.
                this.Changed = true;
                this.emitNewData();
            }
        }

        /// <summary>
        /// Occurs when new data is available
        /// </summary>
        public override event EventHandler NewData;

        /// <summary>
        /// Occurs when the gain will change
        /// </summary>
        public event EventHandler WillEdit;

        /// <summary>
        /// Emit the willEdit event
        /// </summary>
        public void EmitWillEdit()
        {
            if (WillEdit != null)
            {
                WillEdit(this, new EventArgs());
            }
        }

        /// <summary>
        /// Emit newData event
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
            Volume volume = data as Volume;
            if (volume == null)
            {
                return;
            }

            // The link handlers are told to stand down before the fields change, so this load is
            // not repeated to linked channels; they are re-enabled after NewData.
            this.DisableLinks();

            this.gain = volume.Gain;
            this.on = volume.On;
            this.inv = volume.Inv;

            // The preamp bits are taken only when this channel has a mic preamp, so other channels
            // keep their local values.
            if (this.ChannelHasMicPreAmp)
            {
                this.phantom = volume.Phantom;
                this.plus24dBMic = volume.Plus24dBMic;
                this.plus12dB = volume.Plus12dB;
            }

            this.emitNewData();

            // EnableLinks runs only on the normal path; if a NewData handler throws, the links
            // stay disabled.
            this.EnableLinks();
        }

        /// <summary>
        /// Occurs when LinkEvent is fired
        /// </summary>
        public event LinkEventHandler LinkControl;

        /// <summary>
        /// Disable links
        /// </summary>
        public void DisableLinks()
        {
            if (LinkControl != null)
            {
                LinkControl(this, new LinkEventArgs(false));
            }
        }

        /// <summary>
        /// Enable links
        /// </summary>
        public void EnableLinks()
        {
            if (LinkControl != null)
            {
                LinkControl(this, new LinkEventArgs(true));
            }
        }

        /// <summary>
        /// Text description of the class
        /// </summary>
        /// <returns>Description</returns>
        public override string ToString()
        {
            string onInfo = "Off";
            if (this.On)
            {
                onInfo = "On";
            }

            string invInfo = "";
            if (this.Inv)
            {
                invInfo = ",Inv";
            }

            if (this.Gain > 0)
            {
                return String.Format(
                    "{0}{1} +{2:0.0} dB", onInfo, invInfo, this.Gain);
            }
            else
            {
                return String.Format(
                    "{0}{1} {2:0.0} dB", onInfo, invInfo, this.Gain);
            }
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description each item</returns>
        public override string GetDescription()
        {
            return this.ChannelType.ToString() + " " +
                String.Format("volume channel {0}", this.Channel);
        }
    }
}
