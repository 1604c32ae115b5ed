namespace Calderix.Communication.Types
{
    using System;
    using Calderix.Communication.Commands;
    
    /// <summary>
    /// Represent the controls object, that stores the statuses
    /// from channel amplifiers, temp ...
    /// </summary>
    public class Controls : DataType
    {
        /// <summary>
        /// Boolean array for amplifier status
        /// </summary>
        private bool[] ampstat;

        /// <summary>
        /// Boolean array for input status
        /// </summary>
        private bool[] inputstat;

        /// <summary>
        /// Represents the temperature of the device
        /// </summary>
        private float temperature;

        /// <summary>
        /// Represents the voltage (48V input)
        /// </summary>
        private int voltage;

        /// <summary>
        /// Only this many amplifier entries are checked by GetStatusId; it stays 0 until
        /// SetNumAmpChannels is called.
        /// </summary>
        private int ampChannels;

        /// <summary>
        /// Default supply thresholds in volts: below 30 is an error, below 40 a warning, and above
        /// 52 an error.
        /// </summary>
        public const int DEFAULT_VOLTAGE_MIN_RED = 30;
        public const int DEFAULT_VOLTAGE_MIN_ORANGE = 40;
        public const int DEFAULT_VOLTAGE_MAX_RED = 52;
        /// <summary>
        /// The supply check is off until Enable48VCheck turns it on.
        /// </summary>
        private bool check48V = false;
        /// <summary>
        /// This stays false until the first Load, so the status getters report -1 before any device
        /// data arrives.
        /// </summary>
        private bool loadedDataReady = false;

        /// <summary>
        /// Voltage property
        /// </summary>
        public int Voltage
        {
            get { return this.voltage; }
        }

        public void SetNumAmpChannels(int numChannels)
        {
            ampChannels = numChannels;
        }

        public void Enable48VCheck(
            bool checkVoltage,
            int voltage_min_red = DEFAULT_VOLTAGE_MIN_RED,
            int voltage_min_orange = DEFAULT_VOLTAGE_MIN_ORANGE,
            int voltage_max_red = DEFAULT_VOLTAGE_MAX_RED)
        {
            // The thresholds are taken even when the check is turned off, and are used once it is
            // turned on again.
            this.check48V = checkVoltage;
            this.voltage_min_red = voltage_min_red;
            this.voltage_min_orange = voltage_min_orange;
            this.voltage_max_red = voltage_max_red;
        }

        public bool Check48VEnabled
        {
            get { return check48V; }
        }

        private int voltage_min_red = DEFAULT_VOLTAGE_MIN_RED;
        private int voltage_min_orange = DEFAULT_VOLTAGE_MIN_ORANGE;
        private int voltage_max_red = DEFAULT_VOLTAGE_MAX_RED;

        public Controls(int deviceAddr, bool[] ampstat, float temperature)
            : base(typeof(ReadControls), typeof(ReadControls),
                deviceAddr, 1, 1, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.ampstat = ampstat;
            // Without input data, eight clear input entries are assumed.
            this.inputstat = new bool[8];
            this.temperature = temperature;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="ampstat">Amplifier status array</param>
        /// <param name="temperature">Temperature of the device</param>
        public Controls(int deviceAddr, bool[] ampstat, float temperature, bool[] inputstat)
            : base(typeof(ReadControls), typeof(ReadControls),
                deviceAddr, 1, 1, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.ampstat = ampstat;
            this.inputstat = inputstat;
            this.temperature = temperature;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="ampstat">Amplifier status array</param>
        /// <param name="temperature">Temperature of the device</param>
        /// <param name="inputstat">Input status array</param>
        /// <param name="voltage">Voltage</param>
        public Controls(int deviceAddr, bool[] ampstat, float temperature, bool[] inputstat, int voltage)
            : base(typeof(ReadControls), typeof(ReadControls),
                deviceAddr, 1, 1, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.ampstat = ampstat;
            this.inputstat = inputstat;
            this.temperature = temperature;
            this.voltage = voltage;
        }

        public Controls(int deviceAddr)
            : base(typeof(ReadControls), typeof(ReadControls),
                deviceAddr, 1, 1, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.ampstat = new bool[8];
            this.inputstat = new bool[8];
            // -200 is outside the -20 to 82.1 window, so the temperature counts as invalid until
            // real data is loaded.
            this.temperature = (float)-200;
        }

        /// <summary>
        /// Load data 
        /// </summary>
        /// <param name="data">Load data from this object</param>
        /// <param name="trigger">Data type trigger</param>
        public override void Load(
            DataType data, DataTypeNewDataEventTrigger trigger)
        {
            Controls controls = data as Controls;
            if (controls == null)
            {
                return;
            }

            lock (this.lockObject)
            {
                // The arrays are taken by reference from the loaded object.
                this.ampstat = controls.AmpStatArray;
                this.temperature = controls.Temperature;
                this.inputstat = controls.InputStatArray;
                voltage = controls.Voltage;
                loadedDataReady = true;
            }
            this.emitNewData();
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
        /// Amplifier status array
        /// </summary>
        public bool[] AmpStatArray
        {
            get { return this.ampstat; }
        }

        /// <summary>
        /// Input status array
        /// </summary>
        public bool[] InputStatArray
        {
            get { return this.inputstat; }
        }

        /// <summary>
        /// Temperature
        /// </summary>
        public float Temperature
        {
            get { return this.temperature; }
        }

        /// <summary>
        /// Gets the id (discribes a status)
        /// </summary>
        /// <returns>-1 = no data yet, 0 = ok, 1 = warning, 2 = error</returns>
        public int GetStatusId()
        {
            int retVal = 0;
            if (loadedDataReady == true)
            {
                // ampChannels must not exceed the length of ampstat, or the loop throws.
                for (int i = 0; i < ampChannels; i++)
                {
                    // A false entry means that amplifier failed; any failure makes the result an
                    // error.
                    if (!ampstat[i])  // failed
                    {
                        retVal = 2;

                    }
                }

                // Temperature only counts when it is within -20 to 82.1; above 70 is an error, and
                // above 60 a warning. Each check keeps the worst result found so far.
                if (TemperatureValid)
                {
                    if (temperature > 70)
                    {
                        retVal = 2;
                    }
                    else if (temperature > 60)
                    {
                        retVal = Math.Max(retVal, 1);
                    }
                }

                if (check48V == true)
                {
                    // Below voltage_min_red is an error, below voltage_min_orange a warning, and
                    // above voltage_max_red an error; values in between leave the earlier result
                    // alone.
                    if (voltage < voltage_min_red)
                    {
                        retVal = 2;
                    }
                    else if (voltage < voltage_min_orange)
                    {
                        retVal = Math.Max(retVal, 1);
                    }
                    else if (voltage > voltage_max_red)
                    {
                        retVal = 2;
                    }
                }
            }
            else
            {
                retVal = -1;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the AES input status for the given channel
        /// </summary>
        /// <param name="channel">Channel number</param>
        /// <returns>-1 = no input connected, 0 = signal self clocked, 1 =  clock from other device</returns>
        public int GetAesStatus(int channel)
        {
            if (!this.loadedDataReady)
            {
                return -1;
            }

            // check if we have status for the specified channel
            int arrayIndex = channel - 1;   // channel starts at 1, array starts at 0
            if (arrayIndex < 0 || arrayIndex >= this.inputstat.Length)
            {
                return -1;
            }

            // True means the input is self clocked and false means it takes its clock from another
            // device.
            if (inputstat[arrayIndex])
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// Property to see if the temperature is valid
        /// </summary>
        public bool TemperatureValid
        {
            get
            {
                // Outside -20 to 82.1 the reading is taken as invalid; this includes the -200 that
                // is used before any data.
                if (temperature < -20 || temperature > 82.1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
