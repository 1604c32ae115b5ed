/*
 * Decodes a two-byte temperature reply into a JalsatiaAmpTemperature that takes byte 0 for channel
 * 1 and byte 1 for channel 2, passed as received. Only a payload of exactly two bytes assigns
 * dataType and sets dataValid.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedBitterTemperature : DecodedDataPackge
        {
            #region Constructor
            public DecodedBitterTemperature(ReceivedDataPackage pkg)
                : base(pkg)
            {
                // Any other length, an empty payload included, skips both assignments, so no
                // temperature object is created here.
                if (pkg.Data.Length == 2)
                {
                    this.dataType = new Calderix.Communication.Types.JalsatiaAmpTemperature(pkg.DeviceAddr, pkg.Data[0], pkg.Data[1]);
                    this.dataValid = true;
                }
            }
            #endregion
            #region Public properties
            public Types.JalsatiaAmpTemperature Temperature { get { return (Calderix.Communication.Types.JalsatiaAmpTemperature)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // Both channels are printed on one line, separated by a space.
                    Calderix.Communication.Types.JalsatiaAmpTemperature _Temp = (Calderix.Communication.Types.JalsatiaAmpTemperature)this.dataType;
                    return "Ch1Temp: " + _Temp.TempCh1.ToString() + " " +
                           "Ch2Temp: " + _Temp.TempCh2.ToString();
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
