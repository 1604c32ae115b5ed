/*
 * Builds a read of preset number index using 51, WriteSpeakerPreset's function code; decoder is
 * explicitly set to null.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
    public class ReadSpeakerPreset : DataPackage
    {
        public ReadSpeakerPreset(int deviceAddr, int index, int retry = 2, int send_id = 0 )
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, 1, index, 51, retry, send_id)
        {
            decoder = null;
        }
    }
}
