/*
 * Decodes a stack mate reply whose two payload bytes are passed unchanged to StackMate. An empty
 * payload yields StackMate with both values zero and is marked valid. Other lengths also store
 * zeros but leave dataValid unset, so only the valid flag tells an empty reply from a malformed
 * one.
 */
#region Using
using System;
#endregion

namespace Calderix
{
    namespace Communication
    {
        public class DecodedStackMate : DecodedDataPackge
        {
            #region Constructor
            public DecodedStackMate(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 2)
                {
                    this.dataType = new Calderix.Communication.Types.StackMate(pkg.DeviceAddr, pkg.Data[0], pkg.Data[1]);
                    this.dataValid = true;
                }
                else
                {
                    if (pkg.Data.Length == 0)
                    {
                        this.dataType = new Calderix.Communication.Types.StackMate(pkg.DeviceAddr, 0, 0);
                        this.dataValid = true;
                    }
                    else
                    {
                        this.dataType = new Calderix.Communication.Types.StackMate(pkg.DeviceAddr, 0, 0);
                    }
                }

            }
            #endregion
            #region Public properties
            public Calderix.Communication.Types.StackMate StackMate { get { return (Calderix.Communication.Types.StackMate)this.dataType; } }
            #endregion
            #region Override of Object
            public override string ToString()
            {
                if (this.dataValid)
                {
                    // The whole text StackMate returns is lowercased, including any labels it
                    // contains.
                    return "DecodedStackMate: " + ((Calderix.Communication.Types.StackMate)this.dataType).ToString().ToLower();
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
