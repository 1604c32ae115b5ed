/*
 * Decodes a one-byte SlaveSub reply, taking bit 0 as the on state and ignoring the other bits, so
 * 0x01 and 0x81 both read as on. Other lengths store an off SlaveSub without setting dataValid,
 * which keeps the SlaveSub property non-null.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedSlaveSub : DecodedDataPackge
        {
            #region Constructor
            public DecodedSlaveSub(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 1)
                {
                    bool slavesub;
                    if ((pkg.Data[0] & 0x01) == 0x01)
                    {
                        slavesub = true;
                    }
                    else
                    {
                        slavesub = false;
                    }

                    this.dataType = new Calderix.Communication.Types.SlaveSub(pkg.DeviceAddr, slavesub);
                    this.dataValid = true;
                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.SlaveSub(pkg.DeviceAddr, false);
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.SlaveSub SlaveSub { get { return (Calderix.Communication.Types.SlaveSub)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // On is lowercased, so the text reads "SlaveSub: true" or "SlaveSub: false".
                    return "SlaveSub: " + ((Calderix.Communication.Types.SlaveSub)this.dataType).On.ToString().ToLower();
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
