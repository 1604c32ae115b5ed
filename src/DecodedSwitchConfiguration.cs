/*
 * Decodes a four-byte switch configuration reply into a SwitchConfiguration that also carries
 * ADR_MSB, with the four payload bytes passed in order. Any other length stores the same ADR_MSB
 * with four zero bytes without setting dataValid, so the property stays non-null. ToString
 * lowercases whatever text SwitchConfiguration produces.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedSwitchConfiguration : DecodedDataPackge
        {
            #region Constructor
            public DecodedSwitchConfiguration(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 4)
                {
                    this.dataType = new Calderix.Communication.Types.SwitchConfiguration(pkg.DeviceAddr, pkg.ADR_MSB, pkg.Data[0], pkg.Data[1], pkg.Data[2], pkg.Data[3]);
                    this.dataValid = true;
                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.SwitchConfiguration(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, 0, 0);
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.SwitchConfiguration SwitchConfiguration { get { return (Calderix.Communication.Types.SwitchConfiguration)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "SwitchConfiguration: " + ((Calderix.Communication.Types.SwitchConfiguration)this.dataType).ToString().ToLower();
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
