/*
 * Decodes a lock reply whose single byte carries the display lock in bit 0 into a Locks value.
 * Other bits are ignored, so 0x01 and 0xFF both lock the display while 0x02 does not. Any other
 * length stores an unlocked Locks without setting dataValid, so the Locks property still returns
 * an object.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedLocks : DecodedDataPackge
        {
            #region Constructor
            public DecodedLocks(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 1)
                {
                    bool displaylock;
                    if ((pkg.Data[0] & 0x01) == 0x01)
                    {
                        displaylock = true;
                    }
                    else
                    {
                        displaylock = false;
                    }

                    this.dataType = new Calderix.Communication.Types.Locks(pkg.DeviceAddr, displaylock);
                    this.dataValid = true;
                }
                else
                {
                    // An unlocked state is stored, so a malformed reply never reads as locked
                    // through the property.
                    this.dataType = new Calderix.Communication.Types.Locks(pkg.DeviceAddr, false);
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.Locks Locks { get { return (Calderix.Communication.Types.Locks)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "Display Lock: " + ((Calderix.Communication.Types.Locks)this.dataType).DisplayLock.ToString().ToLower();
                }
                else
                {
                    return "No valid data";
                }
            }
            #endregion
        }
    }
}
