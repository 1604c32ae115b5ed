/*
 * Decodes a six-byte load impedance reply holding two channels, each given as two value bytes
 * followed by a validity byte. Impedances are divided by ten, and ToString prints "n/a" for a
 * channel whose validity byte is not 1. For any other payload length, dataType is not assigned
 * here and dataValid is not set.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedBitterAmpLoadImpedance : DecodedDataPackge
        {
            #region Constructor
            public DecodedBitterAmpLoadImpedance(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 6)
                {
                    // One WORD is reused for both channels: bytes 0 and 1 feed H and L for channel
                    // 1, then bytes 3 and 4 overwrite them for channel 2, so each Word read must
                    // come right after its own pair of assignments.
                    WORD w = new WORD();
                    w.H = pkg.Data[0];
                    w.L = pkg.Data[1];

                    // The value is scaled to tenths, so a Word of 83 gives 8.3.
                    double ch1_imp = (double)w.Word / 10d;

                    bool ch1_valid = false;
                    // Only a byte of exactly 1 marks the channel valid; 0, 2 or 0xFF all leave it
                    // not valid.
                    if (pkg.Data[2] == 1)
                    {
                        ch1_valid = true;
                    }

                    w.H = pkg.Data[3];
                    w.L = pkg.Data[4];

                    double ch2_imp = (double)w.Word / 10d;

                    bool ch2_valid = false;
                    if (pkg.Data[5] == 1)
                    {
                        ch2_valid = true;
                    }

                    this.dataType = new Calderix.Communication.Types.BitterAmpLoadImpedance(pkg.DeviceAddr, ch1_imp, ch1_valid, ch2_imp, ch2_valid);
                    this.dataValid = true;
                }
            }
            #endregion
            #region Public properties
            public Types.BitterAmpLoadImpedance LoadImpedance { get { return (Calderix.Communication.Types.BitterAmpLoadImpedance)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    Calderix.Communication.Types.BitterAmpLoadImpedance loadImpedance = (Calderix.Communication.Types.BitterAmpLoadImpedance)this.dataType;
                    // Each channel is printed on its own, so one can show a number while the other
                    // shows n/a.
                    string retValue = "Ch1 impedance: ";

                    if (loadImpedance.ValidCh1)
                    {
                        retValue = retValue + loadImpedance.ImpCh1.ToString();
                    }
                    else
                    {
                        retValue = retValue + "n/a";
                    }

                    retValue = retValue + " Ch2 impedance: ";
                    if (loadImpedance.ValidCh2)
                    {
                        retValue = retValue + loadImpedance.ImpCh2.ToString();
                    }
                    else
                    {
                        retValue = retValue + "n/a";
                    }

                    return retValue;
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
