/*
 * Decodes a standby reply of at most one byte. A single byte sets standby from bit 0, so 0x01
 * means standby while 0x00 and 0x02 do not. An empty payload means not in standby and still counts
 * as valid. Two or more bytes store not-in-standby without setting dataValid.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedStandby : DecodedDataPackge
        {
            #region Constructor
            public DecodedStandby(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length <= 1)
                {
                    bool standby;
                    if (pkg.Data.Length == 1)
                    {
                        if ((pkg.Data[0] & 0x01) == 0x01)
                        {
                            standby = true;
                        }
                        else
                        {
                            standby = false;
                        }
                    }
                    else
                    {
                        // An empty payload reaches this branch and is still marked valid below.
                        standby = false;
                    }

                    this.dataType = new Calderix.Communication.Types.Standby(pkg.DeviceAddr, standby);
                    this.dataValid = true;
                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.Standby(pkg.DeviceAddr, false);
                }

            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.Standby Standby { get { return (Calderix.Communication.Types.Standby)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // Only the lowercase true or false is returned, with no label, unlike the
                    // other decoders.
                    return ((Calderix.Communication.Types.Standby)this.dataType).IsStandby.ToString().ToLower();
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
