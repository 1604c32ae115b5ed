/*
 * Builds a high-priority write that turns the generator on or off at address dspAddrMsb.1. The
 * two-byte payload's first byte is always 85 and its second is 1 for on, 0 for off.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set Generator On/Off
    /// </summary>
    public class SetGeneratorSwitch : DataPackage
    {
        public SetGeneratorSwitch(int deviceAddr, int dspAddrMsb, bool on, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_GENERATOR_SWITCH, dspAddrMsb, 1, (byte)0, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            data = new byte[2];
            data[0] = 85;
            if (on)
            {
                data[1] = 1;
            }
            else
            {
                data[1] = 0;
            }
        }

        /// <summary>
        /// Forwards the object's DeviceAddr, DspAddrMsb and On.
        /// </summary>
        public SetGeneratorSwitch(Types.GeneratorSwitch generatorSwitch, int retry = 2, int send_id = 0)
            : this(generatorSwitch.DeviceAddr, generatorSwitch.DspAddrMsb, generatorSwitch.On, retry, send_id)
        {
        }
    }
}
