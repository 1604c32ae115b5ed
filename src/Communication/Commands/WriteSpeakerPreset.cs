using Calderix.Communication.Types;
using System;

namespace Calderix.Communication.Commands
{
    public class WriteSpeakerPreset : DataPackage
    {
        public WriteSpeakerPreset(int deviceAddr, int index, byte[] speaker_data, int retry = 2, int send_id = 0)
            : base(deviceAddr, 51, retry, send_id)
        {
            Priority = CalteZaPriority.High;
            sleepTime = 1000;
            timeout = 1000;
            // The payload is accepted only if it is 256 bytes long and byte 20 equals the index;
            // otherwise no package is built.
            if (speaker_data.Length == 256 && speaker_data[20] == (byte)index)
            {
                data = speaker_data;
                addr_msb = 0;
                addr_lsb = (byte)index;
            }
            else
            {
                throw new Exception("Speaker preset data must be 256 bytes with the index at byte 20");
            }
        }
    }
}
