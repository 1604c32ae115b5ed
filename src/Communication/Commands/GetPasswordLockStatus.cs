/*
 * Builds a password-lock request with zeros for both address bytes and the function, decoded as
 * DecodedPasswordLockStatus. SetPasswordLock uses the same function code to change the lock.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Get the password lock status
    /// </summary>
    public class GetPasswordLockStatus : DataPackage
    {
        public GetPasswordLockStatus(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_PASSWORD_LOCK, 0, 0, 0, retry, send_id)
        {
            this.decoder = typeof(DecodedPasswordLockStatus);
        }

        /// <summary>
        /// Only DeviceAddr is read from the object.
        /// </summary>
        public GetPasswordLockStatus(Types.PasswordLockStatus passwordLock, int retry = 2, int send_id = 0)
            : this(passwordLock.DeviceAddr, retry, send_id)
        {
        }
    }
}
