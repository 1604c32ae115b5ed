/*
 * Presents a device's status entry built around a DeviceInfo object, with no command types of its
 * own. Class and version queries read through the stored DeviceInfo reference, so they follow
 * later Loads into that object, whereas the name is formatted once in the constructor. StatusId
 * defaults to 2, and the name, alias, status and read-back fields are protected so derived types
 * can set them.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class DeviceStatusDataType : DataType
  {
    #region Declaration
    protected DeviceInfo info;

    protected string deviceName = null;
    protected string deviceAlias = null;
    protected int statusId;

    protected int readBackStatus;
    #endregion

    #region Properties
    public string DeviceName
    {
      get
      {
        return this.deviceName;
      }
    }

    public string ReadbackStatusString
    {
      get
      {
        return String.Format("{0} %", this.readBackStatus);
      }
    }

    public int ReadbackStatus
    {
      get
      {
        return readBackStatus;
      }
    }

    /// <summary>
    /// Falls back to DeviceName while no alias is set.
    /// </summary>
    public string DeviceAlias
    {
      get
      {
        if(deviceAlias == null)
        {
          return this.deviceName;
        }
        else
        {
          return deviceAlias;
        }
      }
    }
    #endregion

    #region Functions
    public ushort GetDeviceClass()
    {
      return info.DeviceClass;
    }

    public ushort GetDeviceClassWithHw()
    {
      return info.DeviceClassWithHw;
    }

    public string VersionString
    {
      get
      {
        return info.VersionString();
      }
    }

    /// <summary>
    /// Uses the same zero test that makes DeviceInfo.VersionString return "n/a".
    /// </summary>
    public bool VersionIsSet
    {
      get
      {
        if(info.VersionValue == 0)
        {
          return false;
        }

        return true;
      }
    }

    public byte[] Version
    {
      get
      {
        return new byte[] { info.VersionH, info.VersionL, info.VersionM };
      }
    }
    #endregion

    #region Ctor
    /// <summary>
    /// info must be non-null because its DeviceAddr is read for the base call; e.g. a packed word
    /// of 0x1234 gives the name "1234".
    /// </summary>
    public DeviceStatusDataType(DeviceInfo info)
      : base(null, null, info.DeviceAddr, 1, 1, 1, 1, ChannelType.None)
    {
      this.info = info;
      this.deviceName = String.Format("{0:X4}", info.DeviceClassWithHw);
      this.ignoreReadBackStatus = true;
      this.Changed = false;
      this.statusId = 2;
    }
    #endregion

    #region
    public int GetStatusId()
    {
      return statusId;
    }
    #endregion

    #region Events
    public override event EventHandler NewData;
    protected void emitNewData()
    {
      if (NewData != null)
      {
        NewData(this, new EventArgs());
      }
    }
    #endregion
  }
}
