/*
 * Holds a device's accumulated operating time as hours and minutes, read through ReadOperatingTime
 * and never set locally. The address-only constructor stores -1 in both fields as a not-yet-read
 * marker. TimeValid rejects that marker, so GetOperatingTimeString shows "n/a" until Load copies
 * real values in.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class OperatingTime : DataType
  {
    #region Declaration
    private int hours = 0;
    private int minutes = 0;
    #endregion

    #region Ctor
    public OperatingTime(int deviceAddr, int hours, int minutes)
      : base(typeof(ReadOperatingTime), typeof(ReadOperatingTime), deviceAddr, 1, 1, 0, 0, ChannelType.None)
    {
      this.hours = hours;
      this.minutes = minutes;
      this.ignoreReadBackStatus = true;
    }

    public OperatingTime(int deviceAddr)
      : base(typeof(ReadOperatingTime), typeof(ReadOperatingTime), deviceAddr, 1, 1, 0, 0, ChannelType.None)
    {
      this.hours = -1;
      this.minutes = -1;
      this.ignoreReadBackStatus = true;
    }
    #endregion

    #region Properties
    public int Hours
    {
      get
      {
        return this.hours;
      }
    }

    public int Minutes
    {
      get
      {
        return this.minutes;
      }
    }

    /// <summary>
    /// Also rejects minutes of 60 or more, e.g. 3 h 75 min is invalid while 3 h 59 min is valid.
    /// </summary>
    public bool TimeValid
    {
      get
      {
        if (hours >= 0 && minutes >= 0 && minutes < 60)
        {
          return true;
        }

        return false;
      }
    }
    #endregion

    #region Functions
    /// <summary>
    /// For example, 12 hours and 5 minutes give "12 h 5 min".
    /// </summary>
    public string GetOperatingTimeString()
    {

      if (TimeValid == true)
      {
        return hours.ToString() + " h " + minutes.ToString() + " min";
      }
      else
      {
        return "n/a";
      }
    }
    #endregion

    #region Overrides
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {
      OperatingTime s = data as OperatingTime;
      if (s == null)
      {
        return;
      }

      // Copies the other instance's private fields under the lock and raises NewData without the
      // trigger; Changed is not touched.
      lock (this.lockObject)
      {
        this.hours = s.hours;
        this.minutes = s.minutes;
      }

      this.emitNewData();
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
