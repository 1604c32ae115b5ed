/*
 * Decodes a six-byte MAC address reply by passing the whole payload to MacAddr; any other length
 * builds MacAddr from the device address only and leaves dataValid unset. Unlike most of the
 * decoders here, it has no typed property and no ToString override.
 */
#region Using
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedMacAddr : DecodedDataPackge
        {
            #region Constructor
            public DecodedMacAddr(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 6)
                {
                    this.dataType = new Calderix.Communication.Types.MacAddr(pkg.DeviceAddr, pkg.Data);
                    this.dataValid = true;

                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.MacAddr(pkg.DeviceAddr);
                }
            }
            #endregion
        }
    }
}
