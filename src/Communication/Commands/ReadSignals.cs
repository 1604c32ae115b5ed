/*
 * Builds a low-priority signals read at address 1.1 with a zero function, decoded as
 * DecodedSignals, and sets repeatTime to 1000.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Read GetSignal Value
    /// </summary>
    public class ReadSignals : DataPackage
    {
        public ReadSignals(int deviceAddr, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GET_SIGNALS, 1, 1, 0, retry, send_id)
        {
            this.Priority = CalteZaPriority.Low;
            this.decoder = typeof(DecodedSignals);
            this.repeatTime = 1000;
        }

        /// <summary>
        /// Only DeviceAddr is taken from the Types.Signals object.
        /// </summary>
        public ReadSignals(Types.Signals signals, int retry = 2, int send_id = 0)
            : this(signals.DeviceAddr, retry, send_id)
        {
        }
    }
}
