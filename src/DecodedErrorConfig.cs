/*
 * Decodes a one-byte error configuration reply into an ErrorConfig. Its function index comes from
 * the package's ADR_LSB, and On is set only when the byte is exactly 1. Other lengths assign
 * nothing here, and the class has no typed property, so callers reach the result only through
 * ToString or the base class.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedErrorConfig : DecodedDataPackge
        {
            #region Constructor
            public DecodedErrorConfig(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 1)
                {
                    bool on = false;
                    if (pkg.Data[0] == 1)
                        on = true;

                    this.dataType = new Calderix.Communication.Types.ErrorConfig(pkg.DeviceAddr, pkg.ADR_LSB, on);
                    this.dataValid = true;
                }
            }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // On is printed with default casing (True or False), unlike the decoders here
                    // that lowercase it.
                    return "Error config " + ((Calderix.Communication.Types.ErrorConfig)this.dataType).FunctionIndex.ToString() + ": " + ((Calderix.Communication.Types.ErrorConfig)this.dataType).On.ToString();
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
