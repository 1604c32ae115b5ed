/*
 * Decodes a nine-byte amplifier status reply into nine flags and stores them in a
 * JalsatiaAmpStatus. Each payload byte becomes true only when it equals 1. ToString lists the
 * flags as lowercase true or false, each under its own label. For any other length, no dataType is
 * assigned and dataValid is not set here.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedBitterAmpStatus : DecodedDataPackge
        {
            #region Constructor
            public DecodedBitterAmpStatus(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 9)
                {
                    // Any byte other than exactly 1, such as 2 or 0xFF, becomes false.
                    bool[] stateArray = new bool[9];

                    // Convert status array to bool
                    for (int i = 0; i < 9; i++)
                    {
                        if (pkg.Data[i] == 1)
                            stateArray[i] = true;
                        else
                            stateArray[i] = false;
                    }

                    // The flags are passed by position, so payload bytes 0 to 8 must stay in this
                    // constructor's argument order.
                    this.dataType = new Calderix.Communication.Types.JalsatiaAmpStatus(pkg.DeviceAddr, stateArray[0], stateArray[1], stateArray[2], stateArray[3], stateArray[4], stateArray[5], stateArray[6], stateArray[7], stateArray[8]);
                    this.dataValid = true;
                }
            }
            #endregion
            #region Public properties
            public Types.JalsatiaAmpStatus Status { get { return (Calderix.Communication.Types.JalsatiaAmpStatus)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    Calderix.Communication.Types.JalsatiaAmpStatus _Status = (Calderix.Communication.Types.JalsatiaAmpStatus)this.dataType;
                    // Every label, the last one included, is followed by a space, so the returned
                    // string ends with a trailing space.
                    return "AmpAcStatus: " + _Status.AmpAcStatus.ToString().ToLower() + " " +
                           "Ch1 protect: " + _Status.ProtectCh1.ToString().ToLower() + " " +
                           "Ch2 protect: " + _Status.ProtectCh2.ToString().ToLower() + " " +
                           "Ch1 clip: " + _Status.ClipCh1.ToString().ToLower() + " " +
                           "Ch2 clip: " + _Status.ClipCh2.ToString().ToLower() + " " +
                           "Ch1 short: " + _Status.ShortCh1.ToString().ToLower() + " " +
                           "Ch2 short: " + _Status.ShortCh2.ToString().ToLower() + " " +
                           "Ch1 open: " + _Status.OpenCh1.ToString().ToLower() + " " +
                           "Ch2 open: " + _Status.OpenCh2.ToString().ToLower() + " ";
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
