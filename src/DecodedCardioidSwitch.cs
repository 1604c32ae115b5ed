/*
 * Decodes a one-byte cardioid switch reply into a CardioidSwitch state. The switch is on only when
 * the byte is exactly 0x01. Any other length stores an off state without setting dataValid, so the
 * CardioidSwitch property still returns an object.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedCardioidSwitch : DecodedDataPackge
        {
            #region Constructor
            public DecodedCardioidSwitch(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 1)
                {
                    bool cardioid;
                    // The whole byte is compared, not one bit, so 0x03 counts as off, unlike the
                    // bit 0 tests used for DisplayLight and Locks.
                    if (pkg.Data[0] == 0x01)
                    {
                        cardioid = true;
                    }
                    else
                    {
                        cardioid = false;
                    }

                    this.dataType = new Calderix.Communication.Types.CardioidSwitch(pkg.DeviceAddr, cardioid);
                    this.dataValid = true;
                }
                else
                {
                    // This fallback keeps dataType non-null for a malformed reply while dataValid
                    // stays unset.
                    this.dataType = new Calderix.Communication.Types.CardioidSwitch(pkg.DeviceAddr, false);
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.CardioidSwitch CardioidSwitch { get { return (Calderix.Communication.Types.CardioidSwitch)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "CardioidSwitch: " + ((Calderix.Communication.Types.CardioidSwitch)this.dataType).On.ToString().ToLower();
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
