/*
 * Adds a SystemDelay and a DynamicGain to CombinedSpeaker's id and channel; both are fixed at
 * construction and exposed read-only.
 */
using Calderix.Communication.Types;

namespace Calderix.SpeakerArray
{
    public class CombinedArraySpeaker : CombinedSpeaker
    {
        SystemDelay delay;
        DynamicGain gain;

        public CombinedArraySpeaker(int id, int channel, SystemDelay delay, DynamicGain gain) : base(id, channel)
        {
            this.delay = delay;
            this.gain = gain;
        }

        public SystemDelay Delay { get { return delay; } }
        public DynamicGain Gain { get { return gain; } }
    }
}
