/*
 * Holds one device's auto power save timeout in seconds, paired with the SetAutoPowerSave and
 * GetAutoPowerSave commands and with no channel or DSP address. Local edits go through Time, which
 * marks the object Changed and raises NewData with the Change trigger. Values read back from the
 * device arrive through Load, which copies the time and forwards the caller's trigger without
 * touching Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class AutoPowerSave : DataType
  {
    #region Declaration
    // timeout in seconds
    private int time;

    /// <summary>
    /// Not applied by the constructor, which stores whatever time it is given.
    /// </summary>
    public const int DEFAULT_TIME = 10;
    #endregion

    #region Ctor
    public AutoPowerSave(int deviceAddr, int time)
      : base(typeof(SetAutoPowerSave), typeof(GetAutoPowerSave), deviceAddr, 0, 0, 0, 0, ChannelType.None)
    {
      this.time = time;
    }
    #endregion

    #region Functions
    public int Time
    {
      get
      {
        return this.time;
      }
      set
      {
        lock (this.lockObject)
        {
          this.time = value;
          this.Changed = true;
        }
        this.emitNewData(DataTypeNewDataEventTrigger.Change);
      }
    }
    #endregion

    #region Events
    public override event EventHandler NewData;
    private void emitNewData(DataTypeNewDataEventTrigger trigger)
    {
      if (NewData != null)
      {
        NewData(this, new DataTypeNewDataEventArgs(trigger));
      }
    }
    #endregion

    #region overrides
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {
      AutoPowerSave s = data as AutoPowerSave;
      if (s == null)
      {
        // A different type leaves this object untouched and raises nothing.
        return;
      }

      lock (this.lockObject)
      {
        this.time = s.Time;
      }

      this.emitNewData(trigger);
    }

    public override string GetDescription()
    {
      return "auto power save";
    }

    public override string ToString()
    {
      return String.Format("{0} seconds", this.time);
    }
    #endregion
  }
}
