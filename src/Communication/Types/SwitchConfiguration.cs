/*
 * Holds the actions of one switch: a command and value for closing, and another pair for opening,
 * written through SetSwitchConfiguration and read through GetSwitchConfiguration. The switch
 * number fills both dspAddrMsb and channel, and the descriptions report it through DspAddrMsb.
 * SetCommands replaces all four at once, marks Changed and raises NewData with the Change trigger.
 * Load copies read-back values and forwards the caller's trigger without marking Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class SwitchConfiguration : DataType
  {
    #region Declaration
    private int closeCommand;
    private int openCommand;
    private int closeValue;
    private int openValue;

    /// <summary>
    /// Named codes for closeCommand and openCommand; other values pass through unchecked.
    /// </summary>
    public const int COMMAND_LOAD_PRESET             = 0x05;
    public const int COMMAND_STANDBY                 = 0x0C;
    public const int COMMAND_DISABLED                = 0x00;
    #endregion

    #region Ctor
    public SwitchConfiguration(int deviceAddr, int number, int closeCommand, int closeValue, int openCommand, int openValue)
      : base(typeof(SetSwitchConfiguration), typeof(GetSwitchConfiguration), deviceAddr, number, 0, number, 0, ChannelType.None)
    {
      this.closeCommand = closeCommand;
      this.openCommand = openCommand;
      this.closeValue = closeValue;
      this.openValue = openValue;
    }
    #endregion

    #region Properties
    public int CloseCommand
    {
      get
      {
        return closeCommand;
      }
    }

    public int OpenCommand
    {
      get
      {
        return openCommand;
      }
    }

    public int CloseValue
    {
      get
      {
        return closeValue;
      }
    }

    public int OpenValue
    {
      get
      {
        return openValue;
      }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Parameter order is close command, close value, open command, open value, the same as the
    /// constructor's last four.
    /// </summary>
    public void SetCommands(int closeCommand, int closeValue, int openCommand, int openValue)
    {
      lock (this.lockObject)
      {
        this.closeCommand = closeCommand;
        this.openCommand = openCommand;
        this.closeValue = closeValue;
        this.openValue = openValue;
        this.Changed = true;
      }
     
      this.emitNewData(DataTypeNewDataEventTrigger.Change);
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
      SwitchConfiguration s = data as SwitchConfiguration;
      if (s == null)
      {
        return;
      }

      lock (this.lockObject)
      {
        this.closeCommand = s.CloseCommand;
        this.openCommand = s.OpenCommand;
        this.closeValue = s.CloseValue;
        this.openValue = s.OpenValue;
      }

      this.emitNewData(trigger);
    }

    public override string GetDescription()
    {
      return String.Format("switch {0} configuration", this.DspAddrMsb);
    }

    /// <summary>
    /// Returns the same text as GetDescription, e.g. "switch 2 configuration".
    /// </summary>
    public override string ToString()
    {
      return String.Format("switch {0} configuration", this.DspAddrMsb);
    }
    #endregion
  }
}
