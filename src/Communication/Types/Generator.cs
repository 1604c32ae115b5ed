/*
 * Holds a signal generator's frequency, gain and mode flags for one channel. Only a set command
 * type is given to the base, so changes go out through SetGenerator and there is no read-back
 * command. Each setter updates under the lock, marks Changed and raises NewData. Noise and Sine
 * are views over Flags rather than separate state.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class Generator : DataType
  {
    #region Declaration
    public const int MaxFreq = 20000;
    public const int MinFreq = 10;

    public const double MaxGain = 12;
    public const double MinGain = -80;

    protected int flags;
    protected int freq;
    protected double gain;
    #endregion

    #region Properties
    public int Flags
    {
      get
      {
        return this.flags;
      }
      set
      {
        lock (this.lockObject)
        {
          this.flags = value;
          this.Changed = true;
        }
        this.emitNewData();
      }
    }

    /// <summary>
    /// True only when Flags equals 0x02 exactly, so combined bits read as neither mode; setting
    /// false writes 0 whichever mode was active.
    /// </summary>
    public bool Noise
    {
      get
      {
        if (Flags == 0x02)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      set
      {
        if (value == true)
        {
          Flags = 0x02;
        }
        else
        {
          Flags = 0x00;
        }
      }
    }

    /// <summary>
    /// Mirrors Noise for value 0x01; assigning Sine true replaces any noise setting.
    /// </summary>
    public bool Sine
    {
      get
      {
        if (Flags == 0x01)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      set
      {
        if (value == true)
        {
          Flags = 0x01;
        }
        else
        {
          Flags = 0x00;
        }
      }
    }
    #endregion

    #region Ctor
    /// <summary>
    /// The three setters run in order, so the new object is already marked Changed; dspAddrLsb and
    /// index are fixed at 1.
    /// </summary>
    public Generator(int deviceAddr, int dspAddrMsb, int channel, int freq, double gain, int flags, ChannelType channelType = ChannelType.None)
      : base(typeof(SetGenerator), null, deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
    {
      this.Freq = freq;
      this.Gain = gain;
      this.Flags = flags;
    }
    #endregion

    #region Properties
    public int Freq
    {
      get
      {
        return this.freq;
      }
      set
      {
        lock (this.lockObject)
        {
          this.freq = RangeControl.MinMax(value, MinFreq, MaxFreq);
          this.Changed = true;
        }
        this.emitNewData();
      }
    }

    public double Gain
    {
      get
      {
        return this.gain;
      }
      set
      {
        lock (this.lockObject)
        {
          this.gain = RangeControl.MinMax(value, MinGain, MaxGain);
          this.Changed = true;
        }
        this.emitNewData();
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
  }
}
