/*
 * Decodes a display light reply whose single byte carries two flags: bit 0 for On and bit 1 for
 * Sign. Any other length stores the fallback of On true and Sign false. An empty payload, which
 * the code's own comment ties to NIO devices, also counts as valid, while other lengths leave
 * dataValid unset.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedDisplayLight : DecodedDataPackge
        {
            #region Constructor
            public DecodedDisplayLight(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 1)
                {
                    bool on;
                    // For example, 0x03 gives On true and Sign true, and 0x02 gives On false and
                    // Sign true; bits above bit 1 are ignored.
                    if ((pkg.Data[0] & 0x01) == 0x01)
                    {
                        on = true;
                    }
                    else
                    {
                        on = false;
                    }

                    bool sign;
                    if ((pkg.Data[0] & 0x02) == 0x02)
                    {
                        sign = true;
                    }
                    else
                    {
                        sign = false;
                    }

                    this.dataType = new Calderix.Communication.Types.DisplayLight(pkg.DeviceAddr, on, sign);
                    this.dataValid = true;
                }
                else
                {
                    // The fallback is assigned before the length check, so both the empty case and
                    // the malformed case end with a non-null Light value.
                    this.dataType = new Calderix.Communication.Types.DisplayLight(pkg.DeviceAddr, true, false);

                    // Check if there are data (NIO devices)
                    if (pkg.Data.Length == 0)
                    {
                        // Because the fallback is marked valid here, ToString prints On true and
                        // Sign false as if they had been received.
                        this.dataValid = true;
                    }
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.DisplayLight Light { get { return (Calderix.Communication.Types.DisplayLight)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "Light On: " + ((Calderix.Communication.Types.DisplayLight)this.dataType).On.ToString().ToLower() + " Sign: " + ((Calderix.Communication.Types.DisplayLight)this.dataType).Sign.ToString().ToLower();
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
