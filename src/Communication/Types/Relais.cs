using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    /// <summary>
    /// Represents a Calderix Object relais
    /// </summary>
    public class Relais : DataType
    {

        /// <summary>
        /// Duration for the relais in pulse/no mode
        /// </summary>
        public ushort Time;

        /// <summary>
        /// Creates a new relais object
        /// </summary>
        /// <param name="deviceAddr"></param>
        /// <param name="relaisNumber"></param>
        public Relais(int deviceAddr, int relaisNumber)
            : base(typeof(SetRelais), null, deviceAddr, relaisNumber, 0, relaisNumber, 0, ChannelType.None)
        {

        }

        /// <summary>
        /// Relais function (any/ pulse / no  pulse)
        /// </summary>
        public int Function
        {
            // The function is kept in the base index field, which is also passed to the base
            // constructor as the relais number.
            get
            {

                return index;
            }
            // No read command is registered for this type, so a value set here is only ever sent
            // and never read back.
            set
            {
                lock (lockObject)
                {
                    index = value;
                    Changed = true;
                }
                emitNewData();
            }
        }

        public override event EventHandler NewData;

        /// <summary>
        /// This type has no Load override, so NewData fires only when Function is set.
        /// </summary>
        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }

    }
}
