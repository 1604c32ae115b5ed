/*
 * Builds a high-priority standby write whose one data byte is 1 to enter standby and 0 otherwise.
 * GetStandby reads this state with the same standby code.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set Standby
    /// </summary>
    public class SetStandby : DataPackage
    {
        public SetStandby(int deviceAddr, bool standby, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_STANDBY, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            data = new byte[1];
            if (standby)
            {
                data[0] = 1;
            }
            else
            {
                data[0] = 0;
            }
        }

        /// <summary>
        /// Reads DeviceAddr and IsStandby from the object.
        /// </summary>
        public SetStandby(Calderix.Communication.Types.Standby standby, int retry = 2, int send_id = 0)
            : this(standby.DeviceAddr, standby.IsStandby, retry, send_id)
        {
        }
    }
}
