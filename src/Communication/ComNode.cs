/*
 * Runs one communication channel. A background thread walks device addresses 1 to 254 in turn,
 * sending at most one package and then waiting for its answer or its timeout before sending again.
 * Derived classes supply transmit and call acknowledge when a reply arrives. acknowledge registers
 * devices found by scans, raises DataReceived for other replies and updates ping. checkTimeout
 * hands missed replies to the owning ComDevice, which decides on retry, offline state and cancel
 * events. Address queries set flags that make the loop send Scan packages to addresses with no
 * registered device.
 */
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;


namespace Calderix.Communication
{
    public abstract class ComNode
    {
        private Thread nodeThread;

        protected ComNodeInfo comNodeInfo;
        private IComProvider com;

        /// <summary>
        /// Registered devices keyed by bus address; read by the send thread and changed by
        /// acknowledge, Remove and GetAllDevices.
        /// </summary>
        internal ConcurrentDictionary<int, ComDevice> devices = new ConcurrentDictionary<int, ComDevice>();

        /// <summary>
        /// Milliseconds the current package may stay unanswered: its own Timeout plus the node's
        /// TimeoutOffset.
        /// </summary>
        protected int timeoutTime = 0;

        protected Stopwatch time = new Stopwatch();

        /// <summary>
        /// Send id that marks scan and device-info requests; acknowledge decodes any reply to such
        /// a package as device info.
        /// </summary>
        public const int SEND_ID_SCAN = 1024;

        /// <summary>
        /// True while a package is in flight, so the loop waits for its reply or timeout instead of
        /// sending.
        /// </summary>
        protected bool idle = false;
        private bool run = true;
        protected DataPackage currentPackage;
        /// <summary>
        /// One pending-scan flag per address 1 to 254, filled in the constructor; no other address
        /// ever becomes a key.
        /// </summary>
        private ConcurrentDictionary<int, bool> query = new ConcurrentDictionary<int, bool>();
        /// <summary>
        /// Address the send loop tries next; kept between rounds so sending rotates across
        /// addresses.
        /// </summary>
        private int sendLoopId = 1;


        public event DataReceivedEventHandler DataReceived;
        public event DataTimeoutEventHandler DataTimeout;
        public event DataCanceledEventHandler DataCanceled;
        public event CollisionEventHandler Collision;
        public event NewDeviceEventHandler NewDevice;
        internal event NewDeviceCheckEventHandler NewDeviceCheck;
        internal event System.EventHandler DeviceStatusChanged;

        protected object lockObject = new object();

        public bool SuspendDeviceMonitoring(int deviceAddr)
        {
            ComDevice d = deviceFromDeviceAddr(deviceAddr);
            if (d != null)
            {
                d.MonitoringEnabled = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool ResumeDeviceMonitoring(int deviceAddr)
        {
            ComDevice d = deviceFromDeviceAddr(deviceAddr);
            if (d != null)
            {
                d.MonitoringEnabled = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Derived nodes override this to put the package on the wire; sendPackage ignores the
        /// result and arms the timeout regardless.
        /// </summary>
        protected virtual bool transmit(DataPackage package)
        {
            return false;

        }

        protected void emitCollision(int deviceAddr)
        {
            if (Collision != null)
            {
                Collision(this, new CollisionEventArgs(deviceAddr));
            }
        }

        /// <summary>
        /// For a scan reply, a known address just gets Ack. A new address creates a ComDevice that
        /// NewDeviceCheck handlers may accept, or reject while offering a replacement instance to
        /// register instead. Other replies go to DataReceived with the node info as sender. The
        /// ping is recorded only when a positive address came out of this, so a non-scan reply with
        /// no DataReceived handler updates no ping.
        /// </summary>
        protected void acknowledge(DataPackage sentData, byte[] receivedData, int ping)
        {
            int deviceAddr = 0;

            if (sentData.SendId == SEND_ID_SCAN)
            {
                DecodedDeviceInfo deviceInfo = new DecodedDeviceInfo(new ReceivedDataPackage(sentData, receivedData));
                if (deviceInfo.DataValid)
                {
                    ComDevice device = deviceFromDeviceAddr(deviceInfo.DataType.DeviceAddr);
                    if (device != null)
                    {
                        device.Ack(deviceInfo.DeviceInfo);
                    }
                    else
                    {
                        SystemLog.Instance.WriteLine("New device found " + deviceInfo.DataType.ToString());

                        device = new ComDevice(deviceInfo.DeviceInfo, this.comNodeInfo);
                        device.Ack((int)deviceInfo.DeviceInfo.DeviceClass);

                        NewDeviceCheckEventArgs checkArgs = new NewDeviceCheckEventArgs(device.Status);
                        if (NewDeviceCheck != null)
                        {
                            NewDeviceCheck(this, checkArgs);
                        }

                        if (checkArgs.OK)
                        {
                            // TryAdd fails if the address was registered in the meantime; then no
                            // handler is wired and NewDevice is not raised.
                            if (devices.TryAdd(device.DeviceAddr, device))
                            {
                                device.StatusChanged += device_StatusChanged;
                                if (NewDevice != null)
                                {
                                    NewDevice(this, new NewDeviceEventArgs(device.Status));
                                }
                            }
                        }
                        else
                        {
                            if (checkArgs.ReplaceDevice != null)
                            {
                                // The replacement is added and acknowledged without its
                                // StatusChanged being hooked here.
                                devices.TryAdd(checkArgs.ReplaceDevice.DeviceAddr, checkArgs.ReplaceDevice);
                                checkArgs.ReplaceDevice.Ack((int)deviceInfo.DeviceInfo.DeviceClass);
                            }
                        }
                    }
                    deviceAddr = deviceInfo.DataType.DeviceAddr;

                }
            }
            else
            {

                if (DataReceived != null)
                {
                    DataReceivedEventArgs receivedArgs = new DataReceivedEventArgs(new ReceivedDataPackage(sentData, receivedData));
                    DataReceived(comNodeInfo, receivedArgs);
                    deviceAddr = receivedArgs.Data.DeviceAddr;
                }
            }

            if (deviceAddr > 0)
            {
                setPing(deviceAddr, ping);
            }
        }

        /// <summary>
        /// Hands a device's online/offline change on, with the device's status as sender. A device
        /// stays wired to the node that registered it wherever it is moved later.
        /// </summary>
        protected void device_StatusChanged(object sender, System.EventArgs e)
        {
            if (DeviceStatusChanged != null)
            {
                DeviceStatusChanged(((ComDevice)sender).Status, e);
            }
        }

        private void setPing(int deviceAddr, int ping)
        {
            ComDevice d = deviceFromDeviceAddr(deviceAddr);
            if (d != null)
            {
                d.NewPing(ping);
            }
        }

        private void timeout(DataPackage sentData)
        {
            ComDevice d = deviceFromDeviceAddr(sentData.DeviceAddr);
            if (d != null)
            {
                bool real_timeout = d.Timeout(sentData);

                if (DataTimeout != null)
                {
                    DataTimeout(comNodeInfo, new DataTimeoutEventArgs(sentData));
                }

                if (real_timeout)
                {
                    SystemLog.Instance.WriteLine(string.Format("{0} {1} DataPackage Canceled for id {2})", Info.Plugin, Info.Name, sentData.DeviceAddr));

                    if (DataCanceled != null)
                    {
                        DataCanceled(this.comNodeInfo, new DataCanceledEventArgs(sentData));
                    }
                }


            }
        }

        public ComNode(IComProvider provider, ComNodeInfo info)
        {
            this.com = provider;
            this.comNodeInfo = info;

            // Scan flags exist for addresses 1 to 254 only, matching the range the send loop
            // walks.
            for (int i = 1; i < 255; i++)
            {
                query.TryAdd(i, false);
            }

        }

        /// <summary>
        /// Starts the send thread once; later calls do nothing. The thread is a background thread,
        /// so it does not keep the process alive.
        /// </summary>
        protected void startThread()
        {
            if (nodeThread == null)
            {
                nodeThread = new Thread(new ThreadStart(sendLoop));
                nodeThread.IsBackground = true;
                nodeThread.Name = this.comNodeInfo.ToString();
                nodeThread.Start();
            }
        }

        public ComNodeInfo Info { get { return this.comNodeInfo; } }

        private ComDevice deviceFromDeviceAddr(int deviceAddr)
        {
            ComDevice d = null;
            devices.TryGetValue(deviceAddr, out d);
            return d;
        }

        /// <summary>
        /// Flags the address for one Scan if it is in range and not yet registered; the send loop
        /// clears the flag when it sends the Scan.
        /// </summary>
        public void QueryForOffLineDevice(int deviceAddr)
        {
            if (query.ContainsKey(deviceAddr))
            {
                if (!deviceExists(deviceAddr))
                {
                    query[deviceAddr] = true;
                }
            }
        }

        /// <summary>
        /// The range is inclusive; addresses outside 1 to 254 and registered addresses are skipped.
        /// </summary>
        public void Query(int startAddr, int endAddr)
        {
            for (int i = startAddr; i <= endAddr; i++)
            {
                if (query.ContainsKey(i))
                {
                    if (!deviceExists(i))
                    {
                        query[i] = true;
                    }
                }
            }
        }

        public void CancelQuery()
        {
            for (int i = 1; i < 255; i++)
            {
                query[i] = false;
            }
        }

        internal int GetQueryCount()
        {
            int count = 0;

            for (int i = 1; i < 255; i++)
            {
                if (query[i])
                {
                    count++;
                }
            }

            return count;
        }

        private bool deviceExists(int deviceAddr)
        {
            return devices.ContainsKey(deviceAddr);
        }

        public void AddDataPackage(DataPackage package)
        {
            ComDevice d = deviceFromDeviceAddr(package.DeviceAddr);

            if (d != null)
            {
                d.AddDataPackage(package);
            }
        }

        public virtual void Open() { }

        public virtual void Close() { }

        /// <summary>
        /// Ends the send loop after its current pass and lets GetAllDevices hand the devices over.
        /// </summary>
        internal void Shutdown()
        {
            run = false;
        }

        /// <summary>
        /// Returns null while the node runs; after Shutdown it removes every device from this node
        /// and returns them, so a caller can move them elsewhere.
        /// </summary>
        internal List<ComDevice> GetAllDevices()
        {
            if (!run)
            {
                List<ComDevice> allDevices = new List<ComDevice>(devices.Values);
                devices.Clear();
                return allDevices;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fires once the in-flight package has waited longer than timeoutTime; for example,
        /// Timeout 200 with TimeoutOffset 50 times out after more than 250 ms. Clearing idle lets
        /// the next loop pass send again.
        /// </summary>
        private void checkTimeout()
        {

            if (idle && time.ElapsedMilliseconds > timeoutTime)
            {
                DataPackage timeoutpackage = currentPackage;
                idle = false;
                time.Stop();
                // The stopwatch is already stopped here, so the logged milliseconds are the full
                // wait.
                SystemLog.Instance.WriteLine(string.Format("{4} {0} {1} Timeout for id {2} ({3}ms)", Info.Plugin, Info.Name, timeoutpackage.DeviceAddr, time.ElapsedMilliseconds, timeoutpackage.SendId));

                lock (lockObject)
                {
                    Monitor.Pulse(lockObject);
                }

                timeout(timeoutpackage); //Timeout nicht im lock behandeln,
            }

        }

        internal bool IsDeviceFifoReadyForNewCommands(int deviceAddr)
        {
            bool ready = false;

            ComDevice d = deviceFromDeviceAddr(deviceAddr);

            if (d != null)
            {
                ready = d.IsDeviceFifoReadyForNewCommands();
            }

            return ready;
        }

        /// <summary>
        /// Each pass waits up to 20 ms on lockObject, and a Pulse ends the wait early. It then
        /// either checks the in-flight package for timeout or walks at most one lap of addresses
        /// from sendLoopId. The first address whose device returns a package, or else that has a
        /// pending scan flag, gets one send. The index then moves past it, so the next pass starts
        /// at the following address.
        /// </summary>
        private void sendLoop()
        {
            int startLoopId;
            ComDevice device = null;

            while (run)
            {
                lock (lockObject)
                {
                    Monitor.Wait(lockObject, 20);
                }

                if (idle)
                {
                    checkTimeout();
                }
                else
                {
                    startLoopId = sendLoopId;

                    do
                    {
                        device = deviceFromDeviceAddr(sendLoopId);

                        if (device != null)
                        {
                            DataPackage package = device.GetNextData();
                            if (package != null)
                            {
                                sendPackage(package);
                                incSendLoopId();
                                break;
                            }
                        }

                        device = null;

                        if (!idle && query[sendLoopId])
                        {
                            sendQuery(sendLoopId);
                            incSendLoopId();
                            break;
                        }

                        incSendLoopId();
                    }
                    while (sendLoopId != startLoopId);
                }



            }

        }

        /// <summary>
        /// Wraps 254 back to 1, so address 0 and addresses above 254 are never polled.
        /// </summary>
        private void incSendLoopId()
        {
            sendLoopId++;

            if (sendLoopId > 254)
            {
                sendLoopId = 1;
            }
        }

        /// <summary>
        /// Marks the node busy, remembers the package for timeout handling, transmits it, and
        /// starts timing after transmit returns.
        /// </summary>
        private void sendPackage(DataPackage package)
        {
            idle = true;

            time.Stop();
            time.Reset();

            currentPackage = package;

            transmit(currentPackage);

            timeoutTime = currentPackage.Timeout + comNodeInfo.TimeoutOffset;

            time.Start();
        }

        private void sendQuery(int deviceAddr)
        {
            // At its only call site in sendLoop, sendLoopId equals deviceAddr, so this clears the
            // flag of the address being scanned.
            query[sendLoopId] = false;
            sendPackage(new Scan(deviceAddr, SEND_ID_SCAN));
        }

        /// <summary>
        /// Returns the removed device, or null when none was registered at that address.
        /// </summary>
        internal ComDevice Remove(int deviceAddr)
        {
            ComDevice d = null;
            devices.TryRemove(deviceAddr, out d);
            return d;
        }
    }
}
