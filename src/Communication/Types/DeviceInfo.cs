/*
 * Stores a device's identity as read by GetDeviceInfo: a 16-bit word packing device class and PCB
 * revision, plus three version bytes. The properties split the word and combine the bytes, and
 * VersionString renders them for display, or as "n/a" when all three are zero. Nothing changes the
 * values locally. Load takes them from a freshly read instance and raises NewData only when at
 * least one field differs, so repeated reads of the same device raise no event. Read-back status
 * is ignored for this type.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class DeviceInfo : DataType
  {
    #region Declaration
    private ushort deviceClassWithHw;
    private byte versionH;
    private byte versionL;
    private byte versionM;
    #endregion

    #region Ctor
    /// <summary>
    /// Leaves every field zero, so VersionString reports "n/a" until a Load brings real values.
    /// </summary>
    public DeviceInfo(int deviceAddr)
      : base(typeof(GetDeviceInfo), typeof(GetDeviceInfo), deviceAddr, 0, 0, 0, 0, ChannelType.None)
    {
      this.ignoreReadBackStatus = true;
      this.deviceClassWithHw = 0;
      this.versionH = 0;
      this.versionL = 0;
      this.versionM = 0;
    }

    /// <summary>
    /// The casts keep only the low 16 bits of the class word and the low 8 bits of each version
    /// part.
    /// </summary>
    public DeviceInfo(int deviceAddr, int deviceClassWithHw, int deviceVersionH, int deviceVersionL, int deviceVersionM)
      : base(typeof(GetDeviceInfo), typeof(GetDeviceInfo), deviceAddr, 0, 0, 0, 0, ChannelType.None)
    {
      this.ignoreReadBackStatus = true;
      this.deviceClassWithHw = (ushort)deviceClassWithHw;
      this.versionH = (byte)deviceVersionH;
      this.versionL = (byte)deviceVersionL;
      this.versionM = (byte)deviceVersionM;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Low four bits of the packed word, e.g. 0x1234 gives 4.
    /// </summary>
    public byte HwVersion//pcb version
    {
      get
      {
        return (byte)((this.deviceClassWithHw & 0x000f));
      }
    }

    /// <summary>
    /// Upper twelve bits with the low nibble cleared, e.g. 0x1234 gives 0x1230.
    /// </summary>
    public ushort DeviceClass
    {
      get
      {
        return (ushort)((this.deviceClassWithHw & 0xfff0));
      }
    }

    public ushort DeviceClassWithHw
    {
      get
      {
        return this.deviceClassWithHw;
      }
    }

    public byte VersionH
    {
      get
      {
        return this.versionH;
      }
    }

    public byte VersionL
    {
      get
      {
        return this.versionL;
      }
    }

    public byte VersionM
    {
      get
      {
        return this.versionM;
      }
    }

    /// <summary>
    /// Zero only when all three bytes are zero, since each part is non-negative; VersionString here
    /// and VersionIsSet in DeviceStatusDataType use that as the not-yet-read test.
    /// </summary>
    public int VersionValue
    {
      get
      {
        return this.versionH * 1024 + this.versionL * 256 + this.versionM;
      }
    }
    #endregion

    #region Functions
    public override string ToString()
    {
      return " deviceClass=0x" + String.Format("{0:X4}", this.DeviceClass) + " hw" + this.HwVersion.ToString() + " version=" + VersionString();
    }

    public string VersionString()
    {
      if(VersionValue == 0)
      {
        return "n/a";
      }
      return Convert.ToString(versionH) + "." + Convert.ToString(versionL) + "." + Convert.ToString(versionM);
    }
    #endregion

    #region overrides
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {
      DeviceInfo s = data as DeviceInfo;
      if (s == null)
      {
        return;
      }

      bool hasChanges = false;

      if (this.deviceClassWithHw != s.deviceClassWithHw)
      {
        hasChanges = true;
      }

      if (this.VersionH != s.versionH)
      {
        hasChanges = true;
      }

      if (this.VersionL != s.versionL)
      {
        hasChanges = true;
      }

      if (this.VersionM != s.versionM)
      {
        hasChanges = true;
      }

      // Fields are copied and the event raised only on a difference; the event carries plain
      // EventArgs, so handlers receive no trigger.
      if (hasChanges == true)
      {
        lock (this.lockObject)
        {
          this.deviceClassWithHw = s.DeviceClassWithHw;
          this.versionH = s.VersionH;
          this.versionL = s.VersionL;
          this.versionM = s.VersionM;
        }
        this.emitNewData();
      }
    }
    #endregion

    #region Evets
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
