/*
 * Holds a device's standby state, written through SetStandby and read through GetStandby.
 * IsStandby marks Changed and raises NewData on every assignment, even an unchanged one. Load
 * copies the read-back state and raises NewData without marking Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class Standby : DataType
  {
    #region Declaration
    private bool standby;
    #endregion

    #region Ctor
    public Standby(int deviceAddr, bool standby)
      : base(typeof(SetStandby), typeof(GetStandby), deviceAddr, 0, 0, 0, 0, ChannelType.None)
    {
      this.standby = standby;
    }
    #endregion

    #region Functions
    public bool IsStandby
    {
      get
      {
        return this.standby;
      }
      set
      {
        lock (this.lockObject)
        {
          this.standby = value;
          this.Changed = true;
        }
        this.emitNewData();
      }
    }

    /// <summary>
    /// Maps the state to 1 for standby and 0 otherwise, alongside the 2 that DeviceStatusDataType
    /// uses as its default status id.
    /// </summary>
    public int GetStatusId()
    {
      if(this.standby)
      {
        return 1;
      }

      return 0;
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
      Standby s = data as Standby;
      if (s == null)
      {
        return;
      }

      lock (this.lockObject)
      {
        this.standby = s.IsStandby;
      }

      this.emitNewData();
    }

    public override string GetDescription()
    {
      return "standby";
    }
    #endregion
  }
}
