/*
 * Decodes an auto power save reply into an AutoPowerSave value for the sending device. A four-byte
 * payload yields a time built from its first three bytes, or zero when bit 0 of the fourth byte is
 * clear. Any other length yields a time of 10 without setting dataValid, so the AutoPowerSave
 * property still returns an object.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedAutoPowerSave : DecodedDataPackge
        {
            #region Constructor
            public DecodedAutoPowerSave(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 4)
                {
                    // The first three payload bytes are placed into Byte2, Byte1 and Byte0 in that
                    // order, and the combined value is read back through DWord.
                    DWORD t = new DWORD();
                    t.Byte2 = pkg.Data[0];
                    t.Byte1 = pkg.Data[1];
                    t.Byte0 = pkg.Data[2];

                    int time;
                    // Only bit 0 of the fourth byte is tested, so 0x03 keeps the decoded time
                    // while 0x02 gives a time of zero.
                    if ((pkg.Data[3] & 0x01) == 0x01)
                    {
                        time = (int)t.DWord;
                    }
                    else
                    {
                        time = 0;
                    }

                    this.dataType = new Calderix.Communication.Types.AutoPowerSave(pkg.DeviceAddr, time);
                    this.dataValid = true;
                }
                else
                {
                    // default value for AutoPowerSave
                    this.dataType = new Calderix.Communication.Types.AutoPowerSave(pkg.DeviceAddr, 10);
                }
            }
            #endregion
            #region Public properties
            /// <summary>
            /// Both constructor paths assign dataType, so this cast always has a stored value to
            /// return.
            /// </summary>
            public Calderix.Communication.Types.AutoPowerSave AutoPowerSave { get { return (Calderix.Communication.Types.AutoPowerSave)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    return "AutoPowerSave: " + ((Calderix.Communication.Types.AutoPowerSave)this.dataType).Time.ToString();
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
