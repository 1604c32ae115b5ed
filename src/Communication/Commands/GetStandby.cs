/*
 * Builds a normal-priority function-data read of the standby state, decoded as DecodedStandby. It
 * passes zeros for both address bytes and the standby code as the function.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get Standby
    /// </summary>
    public class GetStandby : DataPackage
    {
        public GetStandby(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 0, 0, FunctionCodes.DA_STANDBY, retry, send_id)
        {
            this.Priority = CalteZaPriority.Normal;
            this.decoder = typeof(DecodedStandby);
        }

        /// <summary>
        /// Only DeviceAddr is taken from the object.
        /// </summary>
        public GetStandby(Calderix.Communication.Types.Standby standby, int retry = 2, int send_id = 0)
            : this(standby.DeviceAddr, retry, send_id)
        {
        }
    }
}
