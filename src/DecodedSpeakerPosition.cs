/*
 * Decodes a speaker position reply holding three coordinates, each built from two payload bytes
 * through a SIGNED_WORD. The speaker index comes from the package's ADR_MSB rather than from the
 * payload. A payload that is not six bytes long stores the origin position for that index and
 * explicitly marks it not valid.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedSpeakerPosition : DecodedDataPackge
        {
            #region Constructor
            public DecodedSpeakerPosition(ReceivedDataPackage pkg)
                : base(pkg)
            {
                // Check if the received data contains valid data
                if (pkg.Data.Length == 6)
                {
                    // One SIGNED_WORD is reused for all three axes; each pair of bytes overwrites
                    // H and L before Word is read, so every read must follow its own pair of
                    // assignments.
                    SIGNED_WORD s = new SIGNED_WORD();

                    // X Position
                    s.H = pkg.Data[0];
                    s.L = pkg.Data[1];
                    int x = (int)s.Word;

                    // Y Position
                    s.H = pkg.Data[2];
                    s.L = pkg.Data[3];
                    int y = (int)s.Word;

                    // Z Position
                    s.H = pkg.Data[4];
                    s.L = pkg.Data[5];
                    int z = (int)s.Word;

                    // Speaker index
                    int speakerIndex = pkg.ADR_MSB;

                    // Save the speaker positions
                    this.dataType = new Calderix.Communication.Types.SpeakerPosition(pkg.DeviceAddr, speakerIndex, x, y, z);

                    // Set data valid flag
                    this.dataValid = true;
                }
                else
                {
                    // The speaker index from ADR_MSB is kept even on failure, so the invalid
                    // result still names the speaker it belongs to.
                    this.dataType = new Calderix.Communication.Types.SpeakerPosition(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, 0);
                    this.dataValid = false;
                }
            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.SpeakerPosition SpeakerPosition { get { return (Calderix.Communication.Types.SpeakerPosition)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // X, Y and Z are joined by string concatenation, which formats each number
                    // with its default text.
                    return "X: " + ((Calderix.Communication.Types.SpeakerPosition)this.dataType).X + " Y: " + ((Calderix.Communication.Types.SpeakerPosition)this.dataType).Y + " Z: " + ((Calderix.Communication.Types.SpeakerPosition)this.dataType).Z;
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
