namespace Calderix.SpeakerArray
{
    /// <summary>
    /// A speaker identified by device id and channel; the id can be changed later, the channel
    /// cannot.
    /// </summary>
    public class CombinedSpeaker
    {
        private int id;
        private int channel;

        /// <summary>
        /// Creates a new CombinedSpeaker.
        /// </summary>
        /// <param name="id">Assigned Device Id of the Device</param>
        /// <param name="channel">Channel / Address</param>
        public CombinedSpeaker(int id, int channel)
        {
            this.id = id;
            this.channel = channel;
        }

        /// <summary>
        /// Device Id of the Device
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }
        }
        /// <summary>
        /// Channel / Address
        /// </summary>
        public int Channel
        {
            get
            {
                return this.channel;
            }
        }

        /// <summary>
        /// Only the id is changeable; the channel is fixed at construction.
        /// </summary>
        public void ChangeId(int id)
        {
            this.id = id;
        }
    }
}
