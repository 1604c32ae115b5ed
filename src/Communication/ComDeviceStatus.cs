/*
 * Tracks the state of one device: its address and class word from DeviceInfo, an online flag
 * derived from statusId, and lock and preset-loading flags kept current by PasswordLockStatus
 * events. It also holds a hardware status id updated from Controls events and an optional minimum
 * firmware version that is compared with the reported one. Name, alias, version and readback
 * status live in a DeviceStatusDataTypeControl created in the constructor, and the setters reach
 * it by casting DataTypeEmulation. statusId, ping and comNodeInfo are protected, and this class
 * never changes them after initialization.
 */
using Calderix.Communication.Types;
using System;

namespace Calderix.Communication
{
    public class ComDeviceStatus
    {
        /// <summary>
        /// Created in the constructor as a DeviceStatusDataTypeControl. emitNewData and the Set
        /// methods cast DataTypeEmulation back to that type, so any other DeviceStatusDataType
        /// assigned here would make those casts throw.
        /// </summary>
        protected DeviceStatusDataType statusDataType;
        /// <summary>
        /// Starts at 2, so Online reads false until statusId becomes 0. emitNewData passes this
        /// value to the status data.
        /// </summary>
        protected int statusId = 2;
        private bool locked = false;
        private bool allowUserPresetLoading = false;
        protected int deviceAddr;
        protected int deviceClassWithHw;
        /// <summary>
        /// Stays -1 until an attached Controls raises NewData.
        /// </summary>
        protected int hwStatusId = -1;
        /// <summary>
        /// Ping returns this value unchanged, and nothing in this class assigns it after its
        /// initial -1.
        /// </summary>
        protected int ping = -1;
        protected ComNodeInfo comNodeInfo = null;
        private Controls controls;
        /// <summary>
        /// Null means no minimum is set. Otherwise it holds a private three-byte copy of major,
        /// minor and revision.
        /// </summary>
        private byte[] minVersion = null;

        public ComDeviceStatus(DeviceInfo info)
        {
            this.deviceAddr = info.DeviceAddr;
            this.deviceClassWithHw = info.DeviceClassWithHw;
            this.statusDataType = new DeviceStatusDataTypeControl(info);
        }

        public int GetStatusId()
        {
            return this.statusId;
        }

        public int GetHwStatusId()
        {
            return this.hwStatusId;
        }

        public bool Online
        {
            get
            {
                return this.statusId == 0;
            }
        }

        public bool Locked
        {
            get
            {
                return this.locked;
            }
        }

        public bool AllowUserPresetLoading
        {
            get
            {
                return this.allowUserPresetLoading;
            }
        }

        /// <summary>
        /// Device Id / Address
        /// </summary>
        public int DeviceAddr
        {
            get
            {
                return this.deviceAddr;
            }
        }

        public int DeviceClassWithHw
        {
            get
            {
                return this.deviceClassWithHw;
            }
        }

        public int DeviceClass
        {
            get
            {
                // Clears the low four bits of the class word, so 0x1234 becomes 0x1230.
                return this.deviceClassWithHw & 0xFFF0;
            }
        }
        
        public string VersionString
        {
            get
            {
                return this.statusDataType.VersionString;
            }
        }

        public string Node
        {
            get
            {
                // Node and NodeName both return an empty string rather than null when no node info
                // is attached.
                if (this.comNodeInfo == null)
                    return "";

                return this.comNodeInfo.ToString();
            }
        }

        public string NodeName
        {
            get
            {
                if (this.comNodeInfo == null)
                    return "";

                return this.comNodeInfo.Name;
            }
        }
        

        public int Ping
        {
            get
            {
                return this.ping;
            }
        }

        /// <summary>
        /// True if the version is available.
        /// </summary>
        public bool VersionIsSet
        {
            get
            {
                return this.statusDataType.VersionIsSet;
            }
        }

        /// <summary>
        /// Sets minimum firmware version. Used to decide if firmware update is required.
        /// </summary>
        /// <param name="version">Major, minor and revision</param>
        public void SetMinVersion(byte[] version)
        {
            // An array of any other length is ignored and leaves an earlier minimum in place. The
            // bytes are copied, so later changes to the caller's array have no effect.
            if (version.Length == 3)
            {
                this.minVersion = new byte[3];
                version.CopyTo(this.minVersion, 0);
            }

        }

        /// <summary>
        /// Compares version set with SetMinVersion() to current version.
        /// </summary>           
        /// <returns>True if current version is newer or MinVersion is not set. False if current version is older.</returns>
        public bool FirmwareVersionOk()
        {
            // A missing minimum and an unknown current version both count as acceptable, so the
            // check fails only on a known version that is older.
            if (this.minVersion == null)
                return true;

            if (!this.VersionIsSet)
                return true;

            byte[] current = this.statusDataType.Version;


            // Compares major, then minor, then revision, reading indices 0 to 2 of Version. With a
            // minimum of {1,4,2}, the current version {1,5,0} passes at the minor step, {1,4,2}
            // passes on an equal revision, and {1,4,1} falls through to false.
            if (current[0] > minVersion[0])
                return true;

            if (current[0] == minVersion[0] && current[1] > minVersion[1])
                return true;

            if (current[0] == minVersion[0] && current[1] == minVersion[1] && current[2] >= minVersion[2])
                return true;

            return false;
        }

        /// <summary>
        /// The handler is the only place hwStatusId changes, so it keeps its previous value until
        /// the first NewData event.
        /// </summary>
        public void AddControls(Controls controls)
        {
            this.controls = controls;
            this.controls.NewData += controls_NewData;
        }

        void controls_NewData(object sender, EventArgs e)
        {
            this.hwStatusId = this.controls.GetStatusId();
        }

        public void AddLockStatus(PasswordLockStatus passwordLockStatus)
        {
            // Only Locked is copied at this point. AllowUserPresetLoading keeps its false default
            // until the first NewData event.
            this.locked = passwordLockStatus.Locked;
            passwordLockStatus.NewData += passwordLockStatus_NewData;
        }

        void passwordLockStatus_NewData(object sender, EventArgs e)
        {
            // Events whose sender is not a PasswordLockStatus are ignored.
            if (sender is PasswordLockStatus)
            {
                this.locked = ((PasswordLockStatus)sender).Locked;
                this.allowUserPresetLoading = ((PasswordLockStatus)sender).AllowUserPresetLoading;
            }
        }

        public bool HwControlsAvailable
        {
            get
            {
                return this.controls != null;
            }
        }

        public ushort GetDeviceClassWithHw()
        {
            // The cast keeps only the low 16 bits, so 0x12345 becomes 0x2345.
            return (ushort)this.deviceClassWithHw;
        }

        /// <summary>
        /// Pushes the current statusId into the status data object.
        /// </summary>
        protected void emitNewData()
        {
            ((DeviceStatusDataTypeControl)this.DataTypeEmulation).SetStatus(this.statusId);
        }

        public string DeviceName
        {
            get
            {
                return this.DataTypeEmulation.DeviceName;
            }
        }

        public string DeviceAlias
        {
            get
            {
                return this.DataTypeEmulation.DeviceAlias;
            }
        }

        public void SetDeviceName(string name)
        {
            // A null name is ignored, whereas SetDeviceAlias passes a null alias on unchanged.
            if (name == null)
                return;
            ((DeviceStatusDataTypeControl)this.DataTypeEmulation).SetDeviceName(name);
        }

        public void SetDeviceAlias(string alias)
        {
            ((DeviceStatusDataTypeControl)this.DataTypeEmulation).SetDeviceAlias(alias);
        }

        /// <summary>
        /// Use this to access status data.
        /// </summary>
        public DeviceStatusDataType DataTypeEmulation
        {
            get
            {
                return this.statusDataType;
            }
        }

        public Controls Controls
        {
            get
            {
                return this.controls;
            }
        }

        public override string ToString()
        {
            // An address of 5 with the name "Amp" gives "Device Id 5 - Amp".
            return string.Format("Device Id {0} - {1}", this.deviceAddr, this.DeviceName );
        }

        public void SetDeviceReadbackStatus(int status)
        {
            ((DeviceStatusDataTypeControl)this.DataTypeEmulation).SetDeviceReadbackStatus(status);
        }
    }
}
