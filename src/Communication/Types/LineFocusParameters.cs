/*
 * Holds one numeric parameter of a line focus channel together with a flag byte. Which parameter
 * it is comes from the base index, set from function_index, and the index picks the bounds, the
 * formatting and any flag side effect. Value passes input through RangeControl.MinMax with the
 * bounds for that index, and Flags masks input with ValidFlags; both mark Changed and raise
 * NewData with the Change trigger. Load copies read-back or pasted values straight into the
 * fields, and only a paste marks the object as changed. ToString uses a fixed '.' decimal
 * separator for the formats that pass the provider.
 */
using System;
using Calderix.Communication.Commands;
using System.Globalization;

namespace Calderix.Communication.Types
{
  public class LineFocusParameters : DataType
  {
    #region Declaration
    public int VirtualId;

    public const double MaxPos = 320;
    public const double MinPos = -320;

    public const double MaxGain = 0;
    public const double MinGain = -100;

    public const double MaxFreq = 20000;
    public const double MinFreq = 10;

    public const double MaxBeam = 90;
    public const double MinBeam = -90;

    public const double MaxAngle = 40;
    public const double MinAngle = -40;

    public const double MinPercent = 0;
    public const double MaxPercent = 100;

    public const double MinDelayOffset = 0;
    public const double MaxDelayOffset = 90;

    public const double MaxPreAngle = 360;
    public const double MinPreAngle = -360;

    public const double MinSimZoom = 5;
    public const double MaxSimZoom = 500;

    public const double MinSimFreq = 10;
    public const double MaxSimFreq = 20000;

    private double lineFocusValue = 0;
    private byte flags = 0;
    /// <summary>
    /// Starts at 0xff, so all eight bits pass the Flags setter unless a constructor narrows the
    /// mask.
    /// </summary>
    private byte validFlags = 0xff;

    /// <summary>
    /// Index values that select which parameter this object carries; 12 has no bounds case in
    /// MinValue, MaxValue or Value.
    /// </summary>
    public const int VAL_X = 1;
    public const int VAL_Y = 2;
    public const int VAL_Z = 3;
    public const int VAL_ANGLE = 4;
    public const int VAL_BEAM = 5;
    public const int VAL_HIGHPASS = 6;
    public const int VAL_GAIN = 7;
    public const int VAL_CENTER = 8;
    public const int VAL_DELAY_OFFSET = 9;
    public const int VAL_PREANGLE = 10;

    public const int VAL_SIM_FREQ = 11;
    public const int VAL_SIM_DISTANCE = 12;

    /// <summary>
    /// Filled in by initProvider. Only ToString reads it, so setting it after Value and Flags in
    /// the constructors has no effect on them.
    /// </summary>
    private NumberFormatInfo provider = new NumberFormatInfo();
    #endregion

    #region CTor
    /// <summary>
    /// Value runs before Flags, so for index 10 the 0x02 bit set by the Value setter is replaced by
    /// the masked flags; e.g. flags 0 leaves the byte at 0.
    /// </summary>
    public LineFocusParameters(int deviceAddr, int focusChannel, int function_index, double value, int flags)
      : base(typeof(SetLineFocusParameters), typeof(GetLineFocusParameters), deviceAddr, focusChannel, function_index, focusChannel, function_index, ChannelType.Focus)
    {
      this.Value = value;
      this.Flags = flags;

      this.initProvider();
    }

    /// <summary>
    /// For example, validFlags 0x01 with flags 0x03 stores 0x01.
    /// </summary>
    public LineFocusParameters(int deviceAddr, int focusChannel, int function_index, int validFlags, double value, int flags)
      : base(typeof(SetLineFocusParameters), typeof(GetLineFocusParameters), deviceAddr, focusChannel, function_index, focusChannel, function_index, ChannelType.Focus)
    {
      // The mask is assigned before Flags, so the constructor's flags are masked with it.
      this.validFlags = (byte)validFlags;
      this.Value = value;
      this.Flags = flags;

      this.initProvider();
    }

    /// <summary>
    /// The channel and index fill both address pairs, the same way the first constructor uses
    /// focusChannel and function_index.
    /// </summary>
    public LineFocusParameters(LineFocusParameters parameters)
      : base(typeof(SetLineFocusParameters), typeof(GetLineFocusParameters), parameters.DeviceAddr, parameters.Channel, parameters.FunctionIndex, parameters.Channel, parameters.FunctionIndex, ChannelType.Focus)
    {
      this.Value = parameters.Value;
      this.Flags = parameters.Flags;

      this.initProvider();
    }
    #endregion

    #region Functions
    private void initProvider()
    {
      provider.NumberDecimalSeparator = ".";
      provider.PositiveSign = "+";
      provider.NegativeSign = "-";
    }
    #endregion

    #region Properties
    public byte ValidFlags
    {
      get
      {
        return validFlags;
      }
    }

    /// <summary>
    /// Unlisted indices, including 12, report 0.0 for both MinValue and MaxValue; X, Y and Z share
    /// the position range of -320 to 320.
    /// </summary>
    public double MinValue
    {
      get
      {
        switch (index)
        {
          case VAL_X:
            return MinPos;
          case VAL_Y:
            return MinPos;
          case VAL_Z:
            return MinPos;
          case VAL_ANGLE:
            return MinAngle;
          case VAL_BEAM:
            return MinBeam;
          case VAL_HIGHPASS:
            return MinFreq;
          case VAL_GAIN:
            return MinGain;
          case VAL_CENTER:
            return MinPercent;
          case VAL_DELAY_OFFSET:
            return MinDelayOffset;
          case VAL_PREANGLE:
            return MinPreAngle;

          case VAL_SIM_FREQ:
            return MinSimFreq;
          default:
            return 0.0;
        }
      }
    }

    public double MaxValue
    {
      get
      {
        switch (index)
        {
          case VAL_X:
            return MaxPos;
          case VAL_Y:
            return MaxPos;
          case VAL_Z:
            return MaxPos;
          case VAL_ANGLE:
            return MaxAngle;
          case VAL_BEAM:
            return MaxBeam;
          case VAL_HIGHPASS:
            return MaxFreq;
          case VAL_GAIN:
            return MaxGain;
          case VAL_CENTER:
            return MaxPercent;
          case VAL_DELAY_OFFSET:
            return MaxDelayOffset;
          case VAL_PREANGLE:
            return MaxPreAngle;

          case VAL_SIM_FREQ:
            return MaxSimFreq;
          default:
            return 0.0;
        }
      }
    }

    public double Value
    {
      get
      {
        return this.lineFocusValue;
      }
      set
      {
        lock (this.lockObject)
        {
          // Special treatment of incorrect values: List of valid FL values here.
          double valueToSet = 0;
          // Each listed index has its own bounds; any other index, such as 12, stores the input
          // unchanged.
          switch (index)
          {
            case VAL_X:
              valueToSet = RangeControl.MinMax(value, MinPos, MaxPos);
              break;

            case VAL_Y:
              valueToSet = RangeControl.MinMax(value, MinPos, MaxPos);
              break;

            case VAL_Z:
              valueToSet = RangeControl.MinMax(value, MinPos, MaxPos);
              break;

            case VAL_ANGLE:
              valueToSet = RangeControl.MinMax(value, MinAngle, MaxAngle);
              break;

            case VAL_BEAM:
              valueToSet = RangeControl.MinMax(value, MinBeam, MaxBeam);
              break;

            case VAL_HIGHPASS:
              valueToSet = RangeControl.MinMax(value, MinFreq, MaxFreq);
              break;

            case VAL_GAIN:
              valueToSet = RangeControl.MinMax(value, MinGain, MaxGain);
              break;

            case VAL_CENTER:
              valueToSet = RangeControl.MinMax(value, MinPercent, MaxPercent);
              break;

            case VAL_DELAY_OFFSET:
              valueToSet = RangeControl.MinMax(value, MinDelayOffset, MaxDelayOffset);
              break;

            case VAL_PREANGLE:
              valueToSet = RangeControl.MinMax(value, MinPreAngle, MaxPreAngle);
              // ORs bit 0x02 into flags directly, outside the ValidFlags mask that the Flags
              // setter applies, and raises no event beyond the single one below.
              this.flags |= 0x02;
              break;

            case VAL_SIM_FREQ:
              valueToSet = RangeControl.MinMax(value, MinSimFreq, MaxSimFreq);
              break;

            default:
              valueToSet = value;
              break;
          }

          this.lineFocusValue = valueToSet;
          this.Changed = true;
        }

        this.emitNewData(DataTypeNewDataEventTrigger.Change);
      }
    }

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
          // The int is cut to its low byte before masking, so only bits 0 to 7 can survive; e.g.
          // 0x1FF with the default mask stores 0xFF.
          this.flags = (byte)(((byte)value) & this.validFlags);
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
      LineFocusParameters p = data as LineFocusParameters;
      if (p == null)
      {
        return;
      }


      // Copied without bounds or mask and without marking Changed, so a read-back value is taken
      // as the device's state.
      lock (this.lockObject)
      {
        this.lineFocusValue = p.Value;
        this.flags = (byte)p.Flags;
      }

      // A paste is handled like a local edit: Readback is cleared and Changed set, so the value is
      // flagged the way a setter change is rather than as a read-back.
      if(trigger == DataTypeNewDataEventTrigger.Paste)
      {
        this.Readback = false;
        this.Changed = true;
      }

      this.emitNewData(trigger);
      // Logs the device address, both DSP address bytes and the trigger on every Load that accepts
      // its input.
      SystemLog.Instance.WriteLine(String.Format("LineFocusParameters {0} Load {1}.{2} Trigger: {3}", DeviceAddr, DspAddrMsb, DspAddrLsb, trigger));
    }

    /// <summary>
    /// Positions use two decimals; angle, gain, delay offset and pre-angle use one. Beam,
    /// high-pass, center and simulated frequency are rounded to whole numbers with Math.Round,
    /// which rounds halves to even (12.5 gives "12"), and are formatted without the provider.
    /// </summary>
    public override string ToString()
    {
      switch (this.index)
      {
        case VAL_X:
          return lineFocusValue.ToString("0.00", provider);
        case VAL_Y:
          return lineFocusValue.ToString("0.00", provider);
        case VAL_Z:
          return lineFocusValue.ToString("0.00", provider);
        case VAL_ANGLE:
          return lineFocusValue.ToString("0.0", provider);
        case VAL_BEAM:
          return Math.Round(lineFocusValue).ToString("0");
        case VAL_HIGHPASS:
          return Math.Round(lineFocusValue).ToString("0");
        case VAL_GAIN:
          return lineFocusValue.ToString("0.0", provider);
        case VAL_CENTER:
          return Math.Round(lineFocusValue).ToString("0");
        case VAL_DELAY_OFFSET:
          return lineFocusValue.ToString("0.0", provider);
        case VAL_PREANGLE:
          return lineFocusValue.ToString("0.0", provider);
        case VAL_SIM_FREQ:
          return Math.Round(lineFocusValue).ToString("0");
        default:
          return lineFocusValue.ToString("0.0", provider);
      }
    }

    /// <summary>
    /// Produces e.g. "focusparameters 2.7" for the gain parameter of channel 2.
    /// </summary>
    public override string GetDescription()
    {
      return String.Format("focusparameters {0}.{1}", this.channel, this.index);
    }
    #endregion
  }
}
