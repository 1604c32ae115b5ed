/*
 * Holds a speaker's x, y and z position for one channel, written through SetSpeakerPosition and
 * read through GetSpeakerPosition. SetValues updates all three at once and raises a single NewData
 * only when something differs; the X, Y and Z setters mark Changed but raise no event. Load
 * accepts read-back values only when all three lie within MIN_SPEAKER_POS to MAX_SPEAKER_POS.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class SpeakerPosition : DataType
  {
    #region Declaration
    private int x;
    private int y;
    private int z;

    public const int MIN_SPEAKER_POS = 0;
    public const int MAX_SPEAKER_POS = 8000;
    #endregion

    #region Ctor
    /// <summary>
    /// The channel fills both dspAddrMsb and channel, with 0 for the low address and the index;
    /// coordinates are stored without the range check that Load applies.
    /// </summary>
    public SpeakerPosition(int deviceAddr,  int channel, int x, int y, int z)
      : base(typeof(SetSpeakerPosition), typeof(GetSpeakerPosition), deviceAddr, channel, 0, channel, 0, ChannelType.None)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }
    #endregion

    #region Functions
    public void SetValues(int x, int y, int z)
    {
      // The comparison runs before the lock is taken, and an unchanged triple leaves both Changed
      // and the event alone.
      if (this.x != x || this.y != y || this.z != z)
      {
        lock (this.lockObject)
        {
          this.x = x;
          this.y = y;
          this.z = z;
          this.Changed = true;
        }
        this.emitNewData();
      }
    }
    #endregion

    #region Properties
    public int X
    {
      get
      {
        return x;
      }
      set
      {
        if (this.x != value)
        {
          lock (this.lockObject)
          {
            this.x = value;
            this.Changed = true;
          }
        }
      }
    }

    public int Y
    {
      get
      {
        return this.y;
      }
      set
      {
        if (this.y != value)
        {
          lock (this.lockObject)
          {
            this.y = value;
            this.Changed = true;
          }
        }
      }
    }

    public int Z
    {
      get
      {
        return this.z;
      }
      set
      {
        if (this.z != value)
        {
          lock (this.lockObject)
          {
            this.z = value;
            this.Changed = true;
          }
        }
      }
    }
    #endregion

    #region Events
    public override event EventHandler NewData;

    private void emitNewData()
    {
      if (NewData != null)
      {
        NewData(this, new EventArgs());
      }
    }
    #endregion


    #region overrides
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {

      SpeakerPosition s = data as SpeakerPosition;
      if (s == null)
      {
        return;
      }

      // Bounds are inclusive: (0, 8000, 10) is accepted, while an X of 8001 discards the whole
      // reading and raises no event.
      if (s.X >= MIN_SPEAKER_POS && s.Y >= MIN_SPEAKER_POS && s.Z >= MIN_SPEAKER_POS && s.X <= MAX_SPEAKER_POS && s.Y <= MAX_SPEAKER_POS && s.Z <= MAX_SPEAKER_POS)
      {
        lock (this.lockObject)
        {
          x = s.X;
          y = s.Y;
          z = s.Z;
        }

        this.emitNewData();
      }
    }

    public override string GetDescription()
    {
      return String.Format("speaker position channel {0}", this.channel);
    }
    #endregion
  }
}
