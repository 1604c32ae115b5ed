/*
 * Models one parametric filter band at a DSP address. Frequency, Q and gain are each passed
 * through RangeControl.MinMax with the class limits, and the band's on switch is gated by a
 * separate master switch. Every setter updates under the lock, marks the object Changed and raises
 * NewData after releasing the lock. Flags exposes the effective on state as bit 0, which is also
 * how the int-flags constructor reads it. Load takes read-back values without marking Changed.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class Filter : DataType
  {
    #region Declaration
    public const int MaxFreq = 20000;
    public const int DefaultFreq = 1000;
    public const int MinFreq = 10;

    public const double MaxQ = 100;
    public const double DefaultQ = 2;
    public const double MinQ = 0.1f;

    public const double MaxGain = 12;
    public const double DefaultGain = 0;
    public const double MinGain = -12;

    protected int freq;
    protected double q;
    protected double gain;
    protected bool on;

    /// <summary>
    /// Starts on, so a band is effectively on as soon as its own switch is.
    /// </summary>
    private bool masterOn = true;
    #endregion

    #region Properties
    public bool On
    {
      get
      {
        return this.on && this.masterOn;
      }
      set
      {
        // Compares against the combined state, so setting true while the master is off still goes
        // through and turns the master back on, and against the band's own switch, so setting false
        // while the master is off still switches the band off.
        if(this.On != value || this.on != value)
        {
          lock (this.lockObject)
          {
            this.on = value;
            this.Changed = true;
            if(this.on == true)
            {
              this.masterOn = true;
            }
          }
          this.emitNewData();
        }
      }
    }

    /// <summary>
    /// Turning the master off does not clear the band's own switch, so switching the master back on
    /// restores the band's previous state.
    /// </summary>
    public bool MasterOn
    {
      get
      {
        return this.masterOn;
      }
      set
      {
        lock (this.lockObject)
        {
          this.masterOn = value;
          this.Changed = true;
        }
        this.emitNewData();
      }
    }

    /// <summary>
    /// 1 only when both the band and the master are on.
    /// </summary>
    public int Flags
    {
      get
      {
        if(this.On)
        {
          return 1;
        }

        return 0;
      }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Only bit 0 of flags is read. The constructors go through the setters, so a new filter starts
    /// with Changed set.
    /// </summary>
    public Filter(int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel, int filterNr, int freq, double q, double gain, int flags, ChannelType channelType = ChannelType.None)
      : base(typeof(SetFilter), typeof(GetFilter), deviceAddr, dspAddrMsb, dspAddrLsb, channel, filterNr, channelType)
    {
      this.Freq = freq;
      this.Gain = gain;
      this.Q = q;

      if((flags & 0x01) == 0x01)
      {
        this.On = true;
      }
      else
      {
        this.On = false;
      }
    }

    public Filter(int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel, int filterNr, int freq, double q, double gain, bool on, ChannelType channelType = ChannelType.None)
      : base(typeof(SetFilter), typeof(GetFilter), deviceAddr, dspAddrMsb, dspAddrLsb, channel, filterNr, channelType)
    {
      this.Freq = freq;
      this.Gain = gain;
      this.Q = q;
      this.On = on;
    }

    /// <summary>
    /// Copies the combined On value, so a source band that is on but whose master is off produces a
    /// copy with its own switch off and its master on.
    /// </summary>
    public Filter(Filter filter)
      : base(typeof(SetFilter), typeof(GetFilter), filter.DeviceAddr, filter.DspAddrMsb, filter.DspAddrLsb, filter.Channel, filter.FunctionIndex, filter.ChannelType)
    {
      this.Freq = filter.Freq;
      this.Gain = filter.Gain;
      this.Q = filter.Q;
      this.On = filter.On;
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
        return gain;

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

    /// <summary>
    /// Unlike the Gain setter, this also forces band and master on, under one lock and with a
    /// single event.
    /// </summary>
    public void SetGain(double value)
    {
      lock (this.lockObject)
      {
        this.gain = RangeControl.MinMax(value, MinGain, MaxGain);
        this.on = true;
        this.masterOn = true;
        this.Changed = true;
      }
      this.emitNewData();
    }

    public double Q
    {
      get
      {
        return this.q;
      }
      set
      {
        lock (this.lockObject)
        {
          this.q = RangeControl.MinMax(value, MinQ, MaxQ);
          this.Changed = true;
        }
        this.emitNewData();
      }
    }
    #endregion

    #region overrides
    /// <summary>
    /// Writes the fields directly, without the lock, without range limits and without setting
    /// Changed. on receives the source's combined state, and masterOn is left as it was.
    /// </summary>
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {
      Filter f = data as Filter;
      if (f == null)
      {
        return;
      }

      this.freq = f.Freq;
      this.gain = f.Gain;
      this.q = f.Q;
      this.on = f.On;

      this.emitNewData();
    }

    public override event EventHandler NewData;
    private void emitNewData()
    {
      if (NewData != null)
      {
        NewData(this, new EventArgs());
      }
    }
    #endregion

    #region Public Fuctions
    /// <summary>
    /// Produces e.g. "&lt;channel type&gt; filter 3 channel 1" for index 3 on channel 1.
    /// </summary>
    public override string GetDescription()
    {
      return this.ChannelType.ToString() + " " + String.Format("filter {0} channel {1}", this.FunctionIndex, this.Channel);
    }
    #endregion
  }
}
