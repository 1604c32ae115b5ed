/*
 * Decodes a link reply into a Link value for the device. Only a single-byte payload addressed with
 * ADR_MSB and ADR_LSB both equal to 1 is decoded, and its byte is passed to Link as the flags.
 * Anything else falls back to LinkFlag.Disabled, which is marked valid only when the payload is
 * empty.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedLink : DecodedDataPackge
        {
            #region Constructor
            public DecodedLink(ReceivedDataPackage pkg)
                : base(pkg)
            {
                // Check if the received data contains valid data
                if (pkg.Data.Length == 1 && pkg.ADR_MSB == 1 && pkg.ADR_LSB == 1)
                {
                    this.dataType = new Calderix.Communication.Types.Link(pkg.DeviceAddr, pkg.Data[0]);
                    this.dataValid = true;
                }

                // Check if there are data by the device. (NIO devices)
                if (this.dataType == null)
                {
                    this.dataType = new Calderix.Communication.Types.Link(pkg.DeviceAddr, LinkFlag.Disabled);
                    if (pkg.Data.Length == 0)
                    {
                        this.dataValid = true;
                    }
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.Link Link { get { return (Calderix.Communication.Types.Link)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // Only the flags' own text is returned, with no label in front.
                    return (this.Link.LinkFlags).ToString();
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
