namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;

    /// <summary>
    /// Represents a Xperience sub level mixer
    /// </summary>
    public class XperienceSubLevel : DataType
    {
        /// <summary>
        /// Maximum sub level value
        /// </summary>
        public const double MaxSubLevel = +12d;

        /// <summary>
        /// Minimum sub level value
        /// </summary>
        public const double MinSubLevel = -80d;

        /// <summary>
        /// Sub level value
        /// </summary>
        private double subLevel;

        /// <summary>
        /// Constructor          
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="subLevel">Sub Level of the Xperience capsule</param>
        public XperienceSubLevel(int deviceAddr, double subLevel)
            : base(typeof(SetXperienceSubLevel), typeof(GetXperienceSubLevel),
                        deviceAddr, 1, 2, 0, 0, ChannelType.Special)
        {
            // The address values 1 and 2, channel 0 and ChannelType.Special are fixed, so only the
            // device address identifies an instance.
            this.SubLevel = subLevel;
        }

        /// <summary>
        /// Sub Level property
        /// </summary>
        public double SubLevel
        {
            get
            {
                return this.subLevel;
            }

            set
            {
                lock (this.lockObject)
                {
                    // The sub level is kept between -80 and +12; -100 is stored as -80.
                    if (value > MaxSubLevel)
                    {
                        subLevel = MaxSubLevel;
                    }
                    else if (value < MinSubLevel)
                    {
                        subLevel = MinSubLevel;
                    }
                    else
                    {
                        subLevel = value;
                    }

                    this.Changed = true;
                }

                this.emitNewData();
            }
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
        public override void Load(
                DataType data,
                DataTypeNewDataEventTrigger trigger)
        {
            XperienceSubLevel xperience = data as XperienceSubLevel;
            if (xperience == null)
            {
                return;
            }

            // The field is written under the lock but Changed is not set, so a value read back
            // from the device is not sent again.
            lock (this.lockObject)
            {
                this.subLevel = xperience.SubLevel;
            }
            this.emitNewData();
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            // The text is fixed and gives no channel, because there is only one sub level per
            // device.
            return "sublevel";
        }
    }
}
