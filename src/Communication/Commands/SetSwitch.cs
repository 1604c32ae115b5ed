/*
 * Builds a high-priority switch write at address channel.function_index. The switch index is
 * passed as a byte to the base constructor rather than put in a payload.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Focus Switch
    /// </summary>
    public class SetSwitch : DataPackage
    {
        public SetSwitch(int deviceAddr, int channel, int function_index, int switch_index, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_SWITCH, (byte)switch_index, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            this.addr_msb = (byte)channel;
            this.addr_lsb = (byte)function_index;
        }
    }
}
