/*
 * Decodes status replies whose data format is chosen by ADR_MSB, the function. Functions from
 * StatusType.FirstOutput to SecondOutput, and function 5, take a one-byte flags value. Functions 3
 * and 4 take two bytes as a signed word scaled to hundredths, and function 6 takes the same scaled
 * to tenths. Combinations that match none of these assign no dataType.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        /// <summary>
        /// Status reply decoder. ADR_MSB selects the data format, and the first byte of the sent
        /// request is kept as the target.
        /// </summary>
        public class DecodedStatus : DecodedDataPackge
        {
            public DecodedStatus(ReceivedDataPackage pkg)
                : base(pkg)
            {
                int function = pkg.ADR_MSB;
                int index = pkg.ADR_LSB;
                // SentData[0] is read before any length check, so the sent request must hold at
                // least one byte for construction to succeed.
                int target = (int)pkg.SentData[0];

                // The flags branch needs both a one-byte payload and a matching function; a
                // one-byte reply for any other function goes through no branch.
                if (pkg.Data.Length == 1 && ((function >= (int)Types.StatusType.FirstOutput && function <= (int)Types.StatusType.SecondOutput) || (function == 5)))
                {
                    int flags = (int)pkg.Data[0];
                    this.dataType = new Calderix.Communication.Types.Status(pkg.DeviceAddr, function, index, target, flags);
                    this.dataValid = true;
                }
                else if (pkg.Data.Length == 2)
                {
                    if (function >= 3 && function <= 4)
                    {
                        SIGNED_WORD s = new SIGNED_WORD();
                        s.H = pkg.Data[0];
                        s.L = pkg.Data[1];

                        // Hundredths, so a Word of -1234 gives -12.34.
                        double data = ((double)s.Word / 100d);
                        this.dataType = new Calderix.Communication.Types.Status(pkg.DeviceAddr, function, index, target, data);
                        this.dataValid = true;
                    }
                    else if(function == 6)
                    {
                        SIGNED_WORD s = new SIGNED_WORD();
                        s.H = pkg.Data[0];
                        s.L = pkg.Data[1];

                        // Tenths, so a Word of 255 gives 25.5.
                        double data = ((double)s.Word / 10d);
                        this.dataType = new Calderix.Communication.Types.Status(pkg.DeviceAddr, function, index, target, data);
                        this.dataValid = true;
                    }
                }
            }
            #region Public properties
            public Calderix.Communication.Types.Status Status { get { return (Calderix.Communication.Types.Status)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                Calderix.Communication.Types.Status _Status = (Calderix.Communication.Types.Status)this.dataType;

                if (this.dataValid)
                {
                    // The same function values as in the constructor choose the output format, so
                    // a change to one set of ranges must be made in the other as well.
                    if ((_Status.Function >= (int)Types.StatusType.FirstOutput && _Status.Function <= (int)Types.StatusType.SecondOutput) || (_Status.Function == 5))
                    {
                        // Flags print as two uppercase hex digits, so 10 shows as 0x0A.
                        return "Flags: 0x" + string.Format("{0:X2}", _Status.Flags);
                    }
                    else if ((_Status.Function >= 3 && _Status.Function <= 4) || (_Status.Function == 6))
                    {
                        // Values always print with two decimals, so function 6's 25.5 shows as
                        // 25.50.
                        return "Value: " + _Status.Value.ToString("0.00");
                    }
                    else
                    {
                        return "Unknown function";
                    }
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
