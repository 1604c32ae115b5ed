/*
 * Decodes a mono reply into a Mono on/off state. Exactly four bytes are required, but only the
 * first is read, and it means on only when it equals 0x01; bytes 1 to 3 are ignored. Any other
 * length stores Mono off without setting dataValid.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedMono : DecodedDataPackge
        {
            #region Constructor
            public DecodedMono(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 4)
                {
                    bool mono;
                    // The whole byte is compared, so 0x03 or 0xFF reads as off.
                    if (pkg.Data[0] == 0x01)
                    {
                        mono = true;
                    }
                    else
                    {
                        mono = false;
                    }

                    this.dataType = new Calderix.Communication.Types.Mono(pkg.DeviceAddr, mono);
                    this.dataValid = true;
                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.Mono(pkg.DeviceAddr, false);
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.Mono Mono { get { return (Calderix.Communication.Types.Mono)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "Mono: " + ((Calderix.Communication.Types.Mono)this.dataType).On.ToString().ToLower();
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
