namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;
    
    /// <summary>
    /// Represents a routing matrix point
    /// </summary>
    public class Routing : DataType
    {
        /// <summary>
        /// Maximum gain
        /// </summary>
        public const double MaxGain = +12d;
        
        /// <summary>
        /// Minimum gain
        /// </summary>
        public const double MinGain = -80d;

        /// <summary>
        /// Routing gain
        /// </summary>
        private double gain;

        /// <summary>
        /// Routing On bit
        /// </summary>
        private bool on;

        /// <summary>
        /// Routing Inv bit
        /// </summary>
        private bool inv;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="dspAddrLsb">DSP lsb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="input">Routing input</param>
        /// <param name="gain">Routing gain</param>
        /// <param name="flags">Routing flags</param>
        public Routing(int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel,
                      int input, double gain, int flags)
            : base(typeof(SetRouting), typeof(GetRouting), deviceAddr,
                   dspAddrMsb, dspAddrLsb, channel, input, ChannelType.Routing)
        {
            // Input is passed as the function index, so each matrix point is identified by its
            // channel and input.
            Gain = gain;
            Flags = flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="dspAddrMsb">DSP msb address</param>
        /// <param name="dspAddrLsb">DSP lsb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="input">Routing input</param>
        /// <param name="gain">Routing gain</param>
        /// <param name="on">Routing On status</param>
        /// <param name="inv">Routing Inv status</param>
        public Routing(
                int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel,
                int input, double gain, bool on, bool inv)
            : base(typeof(SetRouting), typeof(GetRouting), deviceAddr,
                   dspAddrMsb, dspAddrLsb, channel, input, ChannelType.Routing)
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
        /// <param name="dspAddrLsb">DSP lsb address</param>
        /// <param name="channel">Current channel</param>
        /// <param name="input">Routing input</param>
        /// <param name="gain">Routing gain</param>
        /// <param name="on">Routing On status</param>
        public Routing(
                int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel,
                int input, double gain, bool on)
            : base(typeof(SetRouting), typeof(GetRouting), deviceAddr,
                   dspAddrMsb, dspAddrLsb, channel, input, ChannelType.Routing)
        {
            Gain = gain;
            On = on;
            // Inv is cleared explicitly so the object always raises a consistent event sequence
            // for every field.
            Inv = false;
        }

        /// <summary>
        /// Routing On bit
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
        /// Routing Inv bit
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
        /// Flags property
        /// </summary>
        public int Flags
        {
            get
            {
                int retVal = 0;
                if (this.On)
                {
                    // Bit 0 is On and bit 1 is Inv; for example On plus Inv gives 3.
                    retVal++;
                }

                if (this.Inv)
                {
                    retVal += 2;
                }

                return retVal;
            }

            set
            {
                // Setting On and then Inv raises two NewData events and leaves other bits ignored.
                if ((value & 1) == 1)
                {
                    this.On = true;
                }
                else
                {
                    this.On = false;
                }

                if ((value & 2) == 2)
                {
                    this.Inv = true;
                }
                else
                {
                    this.Inv = false;
                }
            }
        }

        /// <summary>
        /// Routing gain property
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
                    // Gain is clamped to -80 through +12 dB.
                    this.gain = RangeControl.MinMax(value, MinGain, MaxGain);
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
            Routing routing = data as Routing;
            if (routing == null)
            {
                return;
            }

            // All three fields are replaced under one lock so readers never see a mix of old and
            // new values; Changed is left unset.
            lock (this.lockObject)
            {
                this.gain = routing.Gain;
                this.on = routing.On;
                this.inv = routing.Inv;
            }
            this.emitNewData();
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

            // Only positive gains get an explicit plus sign; for example 3 gives "On +3.0 dB" and
            // -6 gives "On -6.0 dB".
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
            return String.Format("routing channel {0} input {1}",
                this.Channel, this.FunctionIndex);
        }
    }
}
