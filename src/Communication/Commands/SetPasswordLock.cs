/*
 * Builds a high-priority password-lock write whose high address byte is the password command. The
 * command value decides the low address byte and the payload.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set the password lock
    /// </summary>
    public class SetPasswordLock : DataPackage
    {
        public SetPasswordLock(int deviceAddr, int passwordCommand, string password, bool allowUserPresetLoading, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_PASSWORD_LOCK, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = (byte)passwordCommand;

            // When the command equals the password-lock code itself, the low address byte and the
            // single data byte are also that code, and the password is not used.
            if (passwordCommand == FunctionCodes.DA_PASSWORD_LOCK)
            {
                this.addr_lsb = FunctionCodes.DA_PASSWORD_LOCK;

                this.data = new byte[1];
                this.data[0] = FunctionCodes.DA_PASSWORD_LOCK;

                // Returning here skips the password payload.
                return;
            }
            else
            {
                this.addr_lsb = 0;

                // Other commands send 16 bytes: byte 0 is a mode byte and bytes 1 to 15 hold the
                // password, with unused bytes left zero.
                this.data = new byte[16];

                int passwordLength = password.Length;
                // A 20-character password is cut to its first 15, which fill bytes 1 to 15.
                if (passwordLength > 15)
                {
                    passwordLength = 15;
                }

                for (int i = 0; i < passwordLength; i++)
                {
                    // Each char keeps only its low eight bits.
                    data[i + 1] = (byte)password[i];
                }

                // Only command 1 sets the mode byte: 1 allows user preset loading and 3 does not.
                // Other commands leave it 0.
                if (passwordCommand == 1)
                {
                    if (allowUserPresetLoading)
                    {
                        data[0] = 1;
                    }
                    else
                    {
                        data[0] = 3;
                    }
                }
            }
        }

        /// <summary>
        /// The command is cast to int before forwarding, so it can be compared with the lock code.
        /// </summary>
        public SetPasswordLock(Types.PasswordLockControl passwordLock, int retry = 2, int send_id = 0)
            : this(passwordLock.DeviceAddr, (int)passwordLock.PasswordCommand, passwordLock.Password, passwordLock.AllowUserPresetLoading, retry, send_id)
        {
        }
    }
}
