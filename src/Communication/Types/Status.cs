/*
 * Holds one status reading addressed by function and index, read through ReadStatus; a reading
 * carries either a flag word or a numeric value. The function doubles as the base channel, which
 * Function returns and IsFlags checks against the StatusType output range. Load copies flags and
 * value from a fresh reading and raises NewData, while target keeps its constructor value.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class Status : DataType
  {
    #region Declaration
    private int flags;
    private double value;
    private byte target;

    public double Value
    {
      get
      {
        return value;
      }
    }

    public int Flags
    {
      get
      {
        return flags;
      }
    }

    public int Function
    {
      get
      {
        return channel;
      }
    }

    public bool IsFlags
    {
      get
      {
        // Inclusive range from StatusType.FirstOutput to StatusType.SecondOutput.
        if (Function >= (int)StatusType.FirstOutput && Function <= (int)StatusType.SecondOutput)
        {
          return true;
        }
        return false;
      }
    }

    public int Index
    {
      get
      {
        return index;
      }
    }

    public int Target
    {
      get
      {
        return target;
      }
    }
    #endregion

    #region Ctor
    /// <summary>
    /// The two constructors differ only in their last parameter. An int argument picks this one and
    /// leaves value at 0.0; a double picks the next one and leaves flags at 0. target keeps only
    /// its low byte, e.g. 300 becomes 44.
    /// </summary>
    public Status(int deviceAddr, int function, int index, int target, int flags)
      : base(typeof(ReadStatus), typeof(ReadStatus), deviceAddr, function, index, function, index, ChannelType.None)
    {
      this.target = (byte)target;
      this.flags = flags;
      this.value = 0.0;
    }

    public Status(int deviceAddr, int function, int index, int target, double value)
      : base(typeof(ReadStatus), typeof(ReadStatus), deviceAddr, function, index, function, index, ChannelType.None)
    {
      this.target = (byte)target;
      this.flags = 0x00;
      this.value = value;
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
      Status s = data as Status;
      if (s == null)
      {
        return;
      }

      lock (this.lockObject)
      {
        this.flags = s.Flags;
        this.value = s.Value;
      }

      emitNewData();
    }
    #endregion
  }
}
