/*
 * Gives write access to the status data type that listeners read. Each setter stores its value and
 * calls emitNewData; status and readback status do so only when the value actually changes.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication
{
    internal class DeviceStatusDataTypeControl : DeviceStatusDataType
    {
        public DeviceStatusDataTypeControl(DeviceInfo info) : base(info)
        {
        }

        public void SetDeviceName(string name)
        {
            deviceName = name;
            emitNewData();
        }

        public void SetDeviceAlias(string alias)
        {
            deviceAlias = alias;
            emitNewData();
        }

        /// <summary>
        /// Does not call emitNewData itself; the info object is reloaded with the Other trigger
        /// instead.
        /// </summary>
        public void SetDeviceVersion(DeviceInfo info)
        {
            this.info.Load(info, DataTypeNewDataEventTrigger.Other);
        }

        public void SetStatus(int statusId)
        {
            if (this.statusId != statusId)
            {
                this.statusId = statusId;
                emitNewData();
            }
        }

        public void SetDeviceReadbackStatus(int status)
        {
            if (readBackStatus != status)
            {
                readBackStatus = status;
                emitNewData();
            }
        }
    }
}
