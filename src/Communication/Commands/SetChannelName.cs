/*
 * Builds a high-priority write of a channel's name at address channel.1. It uses a 20-byte payload
 * whose bytes 2 to 19 hold the name, padded with spaces.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set channel name
    /// </summary>
    public class SetChannelName : DataPackage
    {
        public SetChannelName(int deviceAddr, int channel, string name, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_SET_CHANNEL_NAME, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = (byte)channel;
            this.addr_lsb = 1;

            this.data = new byte[20];

            // Bytes 0 and 1 stay zero; the rest start as spaces so a short name is space-padded.
            for (int i = 2; i < data.Length; i++)
            {
                data[i] = (byte)' ';
            }

            // Only the first 16 characters are sent, in bytes 2 to 17, so bytes 18 and 19 always
            // stay spaces.
            if (name.Length > 16)
            {
                name = name.Substring(0, 16);
            }

            for (int i = 0; i < name.Length; i++)
            {
                // Each char keeps only its low eight bits.
                data[i + 2] = (byte)name[i];
            }
        }

        public SetChannelName(Types.ChannelName channelName, int retry = 2, int send_id = 0)
            : this(channelName.DeviceAddr, channelName.DspAddrMsb, channelName.Name, retry, send_id)
        {
        }
    }
}
