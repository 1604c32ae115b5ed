using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Mute shares command 0x96 with relative volume; a zero step plus the mode byte only switches
    /// silence.
    /// </summary>
    public class SetMute : DataPackage
    {
        /// <summary>
        /// Creates a SetMute object that mutes/ unmutes specific channels
        /// </summary>
        /// <param name="deviceAddr">Device Address</param>
        /// <param name="channels">Channels</param>
        /// <param name="on">On/Off</param>
        /// <param name="retry">Number of retries</param>
        public SetMute(int deviceAddr, int channels, bool on, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x96/* set volume for channel command*/, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = (byte)channels;
            this.addr_lsb = (byte)0x1; //Argument: sets just the volume
            this.data = new byte[3];
            this.data[0] = (byte)0x00; //incrementation is not needed
            this.data[1] = (byte)0x00; //incrementation is not needed
            if (on)
                this.data[2] = (byte)0x5; //5 ... silence ... on
            else
                this.data[2] = (byte)0x0; // 0 ... reset silence ... off
        }
    }
}
