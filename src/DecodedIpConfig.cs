/*
 * Decodes a 16-byte IP configuration reply by passing the whole payload array to IpConfig; any
 * other length builds IpConfig from the device address alone, without setting dataValid.
 */
#region Using
#endregion

namespace Calderix
{
    namespace Communication
    {
        class DecodedIpConfig : DecodedDataPackge
        {
            #region Constructor
            public DecodedIpConfig(ReceivedDataPackage pkg)
                : base(pkg)
            {
                if (pkg.Data.Length == 16)
                {
                    this.dataType = new Calderix.Communication.Types.IpConfig(pkg.DeviceAddr, pkg.Data);
                    this.dataValid = true;

                }
                else
                {
                    this.dataType = new Calderix.Communication.Types.IpConfig(pkg.DeviceAddr);
                }
            }
            #endregion
        }
    }
}
