/*
 * Holds a generator on/off switch for one channel, sent through SetGeneratorSwitch with no
 * read-back command, and raises NewData on every assignment.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class GeneratorSwitch : DataType
  {
    #region Declaration
    private bool on;
    #endregion

    #region Properties
    public bool On
    {
      get
      {
        return this.on;
      }
      // Written without the lock, and marked Changed even when the value is unchanged.
      set
      {
        this.on = value;
        this.Changed = true;
        this.emitNewData();
      }
    }
    #endregion

    #region Ctor
    public GeneratorSwitch(int deviceAddr, int dspAddrMsb, int channel, ChannelType channelType = ChannelType.None)
      : base(typeof(SetGeneratorSwitch), null, deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
    {
      // Marked Changed from construction, so the object counts as changed before On is ever
      // assigned.
      this.ignoreReadBackStatus = true;
      this.Changed = true;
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
