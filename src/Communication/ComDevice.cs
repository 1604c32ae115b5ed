/*
 * Schedules the outgoing packages for one device on a node and tracks whether that device answers.
 * Callers add packages with AddDataPackage: a positive repeat time puts a package in a polled
 * status list, and all others go to one of three priority queues. The node's send thread then
 * pulls one package at a time with GetNextData. Replies come back through Ack, which sets the
 * device online or offline, and missed replies come back through Timeout, which counts toward
 * going offline and can park the package in a one-slot retry per priority. The queues, the status
 * list and the retry slots are shared between these callers under lockObject.
 */
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using System;
using System.Collections.Generic;

namespace Calderix.Communication
{
    internal class ComDevice
    {
        /// <summary>
        /// When false, GetNextData neither sends reconnect scans for an offline device nor hands
        /// out repeating status packages; queued commands still go out.
        /// </summary>
        public bool MonitoringEnabled = true;

        private object lockObject = new object();

        private ComDeviceStatusControl status;

        private Queue<DataPackage> fifoLow = new Queue<DataPackage>();
        private Queue<DataPackage> fifoHigh = new Queue<DataPackage>();
        private Queue<DataPackage> fifoNormal = new Queue<DataPackage>();
        private List<DataPackage> statusPackages = new List<DataPackage>();
        /// <summary>
        /// Millisecond time before which GetNextData returns nothing; it is set from a sent
        /// package's SleepTime.
        /// </summary>
        private long sleepTimeStamp = 0;
        private bool sleeping = false;

        /// <summary>
        /// Round-robin position in statusPackages, kept between calls so every status package gets
        /// its turn.
        /// </summary>
        private int statusPackageLoopIndex = 0;
        /// <summary>
        /// Each retry slot holds at most one timed-out package; a later timeout at the same
        /// priority overwrites it.
        /// </summary>
        DataPackage retryLow;
        DataPackage retryNormal;
        DataPackage retryHigh;

        private bool alternate = true;//if we have GET-COMMANDS in queue, they should be requested with repeat time, so we alternate between fifoqueue and statuspackages getdata.

        public ComDevice(DeviceInfo info, ComNodeInfo nodeInfo)
        {
            this.status = new ComDeviceStatusControl(info, nodeInfo);

            // The first package queued is a device-info request sent with the scan send id, so the
            // node decodes its reply as device info and calls Ack with the reported class and
            // version.
            AddDataPackage(new GetDeviceInfoStatus(status.DeviceAddr, ComNode.SEND_ID_SCAN));
        }

        public Calderix.Communication.ComDeviceStatus Status
        {
            get { return status; }
        }

        public bool Online
        {
            get { return status.Online; }
        }

        public void AddDataPackage(DataPackage package)
        {
            lock (lockObject)
            {
                // Any package with a positive RepeatTime is polled from the status list and never
                // queued, whatever its priority.
                if (package.RepeatTime > 0)
                {
                    statusPackages.Add(package);
                }
                else
                {
                    switch (package.Priority)
                    {
                        case CalteZaPriority.High: fifoHigh.Enqueue(package); break;
                        case CalteZaPriority.Normal: fifoNormal.Enqueue(package); break;
                        case CalteZaPriority.Low: fifoLow.Enqueue(package); break;
                    }
                }
            }
        }

        public void NewPing(int ping)
        {
            status.NewPing(ping);
        }

        /// <summary>
        /// Read without the lock, so the answer is a snapshot. The device is ready only when no
        /// sleep is pending and no high-priority package is waiting, either queued or in retry.
        /// </summary>
        public bool IsDeviceFifoReadyForNewCommands()
        {
            if (sleeping || (fifoHigh.Count > 0) || (retryHigh != null))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the next package to transmit, or null when the device is sleeping, waiting out a
        /// reconnect backoff, or has nothing due. While online the order is: high retry, high
        /// queue, a due status package, normal retry, normal queue, low retry, low queue.
        /// </summary>
        public DataPackage GetNextData()
        {
            DataPackage ret = null;
            DataPackage statusRet = null;

            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds, the unit
            // compared against RepeatTime, Timestamp and SleepTime.
            long timeNow = DateTime.Now.Ticks / 10000;

            if (sleepTimeStamp > timeNow) //don't send
            {
                return null;
            }
            else
            {
                // sleeping is only cleared here, so IsDeviceFifoReadyForNewCommands reports not
                // ready until a call made after the sleep has passed.
                sleeping = false;
            }


            // Status packages are only looked at on every other call; on the other calls statusRet
            // stays null, so a due status poll cannot keep normal and low traffic out.
            if (alternate)
            {
                lock (lockObject)
                {
                    if (statusPackages.Count > 0)
                    {
                        // Scans at most one full lap from the saved index and takes the first
                        // package whose repeat time has elapsed. Example: RepeatTime 500 and
                        // Timestamp 1000 make it due once timeNow exceeds 1500; its Timestamp then
                        // becomes timeNow and the index moves past it, so the next search starts
                        // at the following entry.
                        int loopStart = statusPackageLoopIndex;

                        do
                        {
                            if (statusPackages[statusPackageLoopIndex].RepeatTime > 0)
                            {
                                if (timeNow > (statusPackages[statusPackageLoopIndex].Timestamp + statusPackages[statusPackageLoopIndex].RepeatTime))
                                {
                                    // The timestamp is advanced as soon as the package is picked,
                                    // even when a higher-priority package is returned below
                                    // instead.
                                    statusPackages[statusPackageLoopIndex].Timestamp = timeNow;
                                    statusRet = statusPackages[statusPackageLoopIndex];
                                    statusPackageLoopIndex++;
                                    if (statusPackageLoopIndex >= statusPackages.Count)
                                    {
                                        statusPackageLoopIndex = 0;
                                    }

                                    break;
                                }
                            }
                            statusPackageLoopIndex++;

                            if (statusPackageLoopIndex >= statusPackages.Count)
                            {
                                statusPackageLoopIndex = 0;
                            }
                        }
                        while (loopStart != statusPackageLoopIndex);

                    }
                }

                alternate = false;
            }
            else
            {
                alternate = true;
            }

            lock (lockObject)
            {
                // An offline device with monitoring on sends only Scan packages, and only when the
                // reconnect backoff lets one through; queued commands wait until the device is
                // online again.
                if (!status.Online && MonitoringEnabled)
                {
                    if (status.WaitForReconnect())
                    {
                        return null;
                    }

                    ret = new Calderix.Communication.Commands.Scan(status.DeviceAddr, ComNode.SEND_ID_SCAN);
                }
                else
                {
                    if (retryHigh != null)
                    {
                        ret = retryHigh;
                        retryHigh = null;

                    }
                    else if (fifoHigh.Count > 0)
                    {
                        ret = fifoHigh.Dequeue();
                    }
                    else if (statusRet != null && MonitoringEnabled)
                    {
                        ret = statusRet;
                    }
                    else if (retryNormal != null)
                    {
                        ret = retryNormal;
                        retryNormal = null;

                    }
                    else if (fifoNormal.Count > 0)
                    {
                        ret = fifoNormal.Dequeue();
                    }
                    else if (retryLow != null)
                    {
                        ret = retryLow;
                        retryLow = null;

                    }
                    else if (fifoLow.Count > 0)
                    {
                        ret = fifoLow.Dequeue();
                    }
                }

            }

            if (ret != null)
            {
                // A SleepTime blocks this device's GetNextData for that many milliseconds after
                // the package is handed out; for example, SleepTime 300 at timeNow 5000 yields
                // nothing until 5300.
                if (ret.SleepTime > 0)
                {
                    sleeping = true;
                    sleepTimeStamp = timeNow + ret.SleepTime;
                }

            }

            return ret;
        }

        public int DeviceAddr
        {
            get { return status.DeviceAddr; }
        }

        public event EventHandler StatusChanged;


        /// <summary>
        /// Marks the device online when the reply reports the expected class and offline otherwise;
        /// StatusChanged fires only when the online flag actually flips.
        /// </summary>
        public void Ack(int deviceClass)
        {
            bool onlineBeforeAck = status.Online;

            if (status.DeviceClass == deviceClass)
            {
                status.SetOnline();
            }
            else
            {
                status.SetOffline();

            }

            if (onlineBeforeAck != status.Online)
            {
                if (StatusChanged != null)
                {
                    StatusChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Stores the reported version on the status's data type before the class check;
        /// DataTypeEmulation must be a DeviceStatusDataTypeControl or the cast throws.
        /// </summary>
        public void Ack(DeviceInfo deviceInfo)
        {
            ((DeviceStatusDataTypeControl)status.DataTypeEmulation).SetDeviceVersion(deviceInfo);

            Ack((int)deviceInfo.DeviceClass);
        }

        /// <summary>
        /// Handles a missed reply for sentData and returns true only when the package will not be
        /// retried. An online device counts the timeout and may drop offline, and StatusChanged
        /// fires if the status id changed. An offline device lengthens its reconnect backoff,
        /// capped at 100.
        /// </summary>
        public bool Timeout(DataPackage sentData)
        {
            bool real_timeout = false;

            if (status.Online)
            {
                int statusSave = status.GetStatusId();

                status.Timeout();

                if (statusSave != status.GetStatusId())
                {
                    if (StatusChanged != null)
                    {
                        StatusChanged(this, new EventArgs());
                    }
                }
            }
            else
            {
                status.IncWaitForReconnect(100);

            }

            // CheckRetry decides whether sentData goes into its priority's retry slot, where
            // GetNextData picks it ahead of that priority's queue.
            if (sentData.CheckRetry())
            {
                lock (lockObject)
                {

                    switch (sentData.Priority)
                    {
                        case CalteZaPriority.High: retryHigh = sentData; break;
                        case CalteZaPriority.Normal: retryNormal = sentData; break;
                        case CalteZaPriority.Low: retryLow = sentData; break;
                    }
                }
            }
            else
            {
                real_timeout = true;
            }

            return real_timeout;
        }
    }

    /// <summary>
    /// Wraps a device address in a Predicate so a list of ComDevice can be searched by address;
    /// SetDeviceAddr lets one instance be reused for another search.
    /// </summary>
    internal class IsComDeviceFromDeviceAddr
    {
        int deviceAddr;


        public IsComDeviceFromDeviceAddr(int deviceAddr)
        {
            this.deviceAddr = deviceAddr;
        }

        public void SetDeviceAddr(int deviceAddr)
        {
            this.deviceAddr = deviceAddr;
        }

        public Predicate<ComDevice> Match
        {
            get { return new Predicate<ComDevice>(isMatch); }
        }


        /// <summary>
        /// Any exception while reading the address, such as from a null device, yields false
        /// instead of propagating.
        /// </summary>
        private bool isMatch(ComDevice device)
        {
            try
            {
                if (device.DeviceAddr == deviceAddr)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            catch
            {
                return false;
            }
        }
    }
}
