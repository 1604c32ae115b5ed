/*
 * A ComNode with no connection that collects devices and periodically asks for them to be reached
 * again. Devices enter the base dictionary through the Add overloads; TryAdd leaves an existing
 * device for that address in place. After Run, a timer calls scan every second. scan raises
 * OfflineDeviceQuery for each device whose status control reports WaitForReconnect() as false,
 * then calls IncWaitForReconnect(10) on it.
 */
using System.Collections.Generic;
using System.Threading;

namespace Calderix.Communication
{
    class OfflineNode : ComNode
    {
        /// <summary>
        /// Kept in a field so the timer stays referenced for as long as the node lives.
        /// </summary>
        Timer scanDeviceTimer;
        /// <summary>
        /// Set while a scan is running, so a timer tick that arrives before the previous scan
        /// finishes returns at once.
        /// </summary>
        bool scanActive;


        public OfflineNode()
            : base(null, new OfflineComNodeInfo())
        {
        }


        public void Run()
        {
            if (scanDeviceTimer == null)
            {
                // The first tick comes after 1000 ms and then every 1000 ms; later Run calls do
                // nothing.
                scanDeviceTimer = new Timer(scan, null, 1000, 1000);
            }
        }


        private void scan(object o)
        {
            if (scanActive) return;
            if (devices.Count == 0) return;

            scanActive = true;


            foreach (ComDevice device in devices.Values)
            {

                 // we need a reference for access called "DeviceStatusControl"!
                // device.Status is "shared" so DeviceStatus is also a shared object
                ComDeviceStatusControl controlDs = device.Status as ComDeviceStatusControl;



                // Devices whose status is not a ComDeviceStatusControl are skipped entirely.
                if ( controlDs != null && controlDs.WaitForReconnect() == false )
                {
                    if (OfflineDeviceQuery != null)
                    {
                        OfflineDeviceQuery(this, new OfflineDeviceQueryEventArgs(device.DeviceAddr));
                    }

                    controlDs.IncWaitForReconnect(10);
                }
            }

            scanActive = false;
        }


        #region event OfflineDeviceQuery

        public event OfflineDeviceQueryEventHandler OfflineDeviceQuery;
        public delegate void OfflineDeviceQueryEventHandler(object sender, OfflineDeviceQueryEventArgs e);

        #endregion




        internal void Add(ComDevice device)
        {
            devices.TryAdd(device.DeviceAddr, device);
        }


        internal ComDevice GetDevice(int deviceAddr)
        {
            ComDevice device = null;

            devices.TryGetValue(deviceAddr, out device);

            return device;
        }
        
        /// <summary>
        /// Builds a device from the address and class with the other DeviceInfo fields at 0. It
        /// returns its status, or null if that address is already present. Only this overload
        /// subscribes to StatusChanged.
        /// </summary>
        internal ComDeviceStatus Add(int deviceAddr, int deviceClass)
        {
            ComDeviceStatus status = null;

             ComDevice device= new ComDevice( new Types.DeviceInfo(deviceAddr, deviceClass, 0, 0, 0),
                             comNodeInfo );

            if ( devices.TryAdd( device.DeviceAddr, device) )
            {
                status = device.Status;
                device.StatusChanged += device_StatusChanged;
            }

            return status;
        }

    }


    class OfflineComNodeInfo : ComNodeInfo
    {
        public OfflineComNodeInfo()
            : base("")
        {
            name = "...";
        }

        /// <summary>
        /// An offline node info never counts as equal to any other node info, including another
        /// offline one.
        /// </summary>
        public override bool IsEqualNode(ComNodeInfo comNodeInfo)
        {
            return false;
        }
    }
}
