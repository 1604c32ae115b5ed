namespace Calderix.Communication.Types
{
    using Calderix.Communication.Commands;
    using System;
    
    /// <summary>
    /// Representes a XComNet link
    /// </summary>
    public class Link : DataType
    {
        /// <summary>
        /// Link flags
        /// Four bits of this flag are used to indicate that
        /// which of the linnked devices are selected for link in this instance
        /// </summary>
        private byte linkflags;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceAddr">Address of the Calderix device</param>
        /// <param name="linkflags">Link flag</param>
        public Link(
                int deviceAddr, int linkflags)
            : base(typeof(SetLink), typeof(GetLink),
                deviceAddr, 1, 1, 0, 0, ChannelType.None)
        {
            // Only the low 8 bits of the value are kept by the cast.
            this.linkflags = (byte)linkflags;
        }

        /// <summary>
        /// Get Link
        /// </summary>
        /// <param name="id">Channel id between 1 and 4</param>
        /// <returns>If link is true, otherwise false</returns>
        public bool GetLink(int id)
        {
            // Bit id is tested, so id 1 checks the value 2 and id 4 checks the value 16; an id of
            // 0 tests bit 0.
            if ((linkflags & (byte)Math.Pow(2, id)) == (byte)Math.Pow(2, id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SetLink
        /// </summary>
        /// <param name="id">Channel id</param>
        /// <param name="value">Value to set</param>
        public void SetLink(int id, bool value)
        {
            // The old value is kept so that Changed and NewData happen only when the bit actually
            // flips.
            byte oldValue = this.linkflags;

            if (value == true)
            {
                lock (lockObject)
                {
                    this.linkflags |= (byte)Math.Pow(2, id);
                }
            }
            else
            {
                lock (lockObject)
                {
                    // Clearing xors the single bit with 0xff to build a mask; for id 2 the mask is
                    // 0xFB.
                    this.linkflags &= (byte)((byte)Math.Pow(2, id) ^ 0xff);
                }
            }

            // This comparison and the Changed write happen outside the lock.
            if (oldValue != this.linkflags)
            {
                this.Changed = true;
                this.emitNewData();
            }
        }

        /// <summary>
        /// Property for flags
        /// </summary>
        public byte LinkFlags
        {
            get
            {
                return this.linkflags;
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
        public override void Load(DataType data,
                     DataTypeNewDataEventTrigger trigger)
        {
            Link link = data as Link;
            if (link == null)
            {
                return;
            }

            // The flags are replaced without setting Changed, and NewData is raised even when
            // nothing differs.
            lock (lockObject)
            {
                this.linkflags = link.LinkFlags;
            }

            this.emitNewData();
        }

        /// <summary>
        /// Get Description
        /// </summary>
        /// <returns>Description string</returns>
        public override string GetDescription()
        {
            return "link flags";
        }
    }
}
