/*
 * Connects an application to a set of communication plugins. It loads provider assemblies, lets
 * each plugin report nodes, and keeps a 256-slot table that maps each device address to the node
 * that owns it. Plugins are loaded and initialised first, then nodes from the XML config are added
 * and the plugins are started; the config's discovery flag replaces the constructor argument. Node
 * events are raised again on this object, and devices of a removed node are parked in a shared
 * offline node until a node reports the same address and class again. Outgoing packages are routed
 * by device address through the table, and USB device messages go to the plugins or to an open USB
 * config dialog.
 */
using Calderix.UsbConfig;
using Calderix.Communication.Types;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.IO;

namespace Calderix.Communication
{
    /// <summary>
    /// Two pieces of shared state each guard themselves with their own lock: comList for live nodes
    /// and idLookUp for address ownership.
    /// </summary>
    public class CalderixCom
    {
        /// <summary>
        /// If a config file is read, its flag replaces this value. setDiscoverNodes applies the
        /// value to every plugin.
        /// </summary>
        private bool discoverNodes = true;
		public event CollisionEventHandler Collision;
		public event DataReceivedEventHandler DataReceived;
		public event DataTimeoutEventHandler DataTimeout;
        public event DataCanceledEventHandler DataCanceled;
        public event NewDeviceEventHandler NewDevice;
		public event EventHandler DeviceStatusChanged;
		public event EventHandler ComStatusUpdate;
        public event NotificationEventHandler Notification;

        /// <summary>
        /// Stays null when the constructor gets a null configFolder. Otherwise it joins
        /// ApplicationData, a fixed vendor folder, configFolder and calteza.xml with the platform
        /// separator.
        /// </summary>
        private string calteZaConfigFileName;

        // dictionary key is the plugin name (as defined in the assembly attribute)
        private Dictionary<string, ComPluginInfo> plugins;
        /// <summary>
        /// Holds devices whose node went away and devices added by address only. The idLookUp slots
        /// for these parked addresses point at this node.
        /// </summary>
        private OfflineNode offlineNode = new OfflineNode();
        /// <summary>
        /// Non-null only while the modal dialog from UsbConfig is shown. During that time USB
        /// arrival and removal go to the dialog instead of the plugins.
        /// </summary>
        private UsbConfigMainForm usbConfigForm = null;
        /// <summary>
        /// Close clears this flag and Open sets it. StatusOk reports false while it is cleared.
        /// </summary>
        private bool open = true;
        /// <summary>
        /// Indexed directly by device address. A null slot means the address is free, offlineNode
        /// means the device is parked, and any other node means that node owns the device. The
        /// public range checks accept addresses 1 to 254 only.
        /// </summary>
        private ComNode[] idLookUp = new ComNode[256];
        public const int START_SEND_ID = 8000;
        /// <summary>
        /// Next value handed out by GetNextSendId. It wraps back to START_SEND_ID instead of
        /// overflowing.
        /// </summary>
        private int sendId = START_SEND_ID;
        /// <summary>
        /// Nodes reported by plugins through NewNode. Additions, removals and iterations lock the
        /// list itself.
        /// </summary>
        private List<ComNode> comList = new List<ComNode>();

		public CalderixCom(string configFolder, bool discoverNodes)
		{
            this.discoverNodes = discoverNodes;
            if (configFolder != null)
                calteZaConfigFileName = String.Format("{1}{0}{2}{0}{3}{0}{4}", Path.DirectorySeparatorChar, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calderix Audio AG", configFolder, "calteza.xml");

            // Scans the entry assembly's folder and creates every provider found there; see
            // ComPluginLoader.
            ComPluginLoader pluginLoader = new ComPluginLoader();

            plugins = pluginLoader.Plugins;

            // The handlers are attached here, before loadNodes and runPlugins, so a NewNode raised
            // from AddNode or Run reaches Plugin_NewNode.
            initPlugins();

            CalteZaConfigXmlReader configReader = null;
            // Any exception while reading the config leaves configReader null. The constructor
            // then goes on with no stored nodes and with the discoverNodes argument unchanged.
            try
            {
                configReader = new CalteZaConfigXmlReader(calteZaConfigFileName, plugins);
            }
            catch
            {
                configReader = null;
            }

            if (configReader != null)
            {
                if (configReader.Nodes != null)
                    loadNodes(configReader.Nodes);
                // Whenever a config file was read, its stored flag wins over the constructor
                // argument.
                this.discoverNodes = configReader.DiscoverNodes;
            }

            // The offline node asks for its devices through this event, and the handler passes the
            // query to every live node.
            offlineNode.OfflineDeviceQuery += new OfflineNode.OfflineDeviceQueryEventHandler(offlineNode_OfflineDeviceQuery);
            offlineNode.DeviceStatusChanged += new EventHandler(node_DeviceStatusChanged);

            // Runs last, so discovery is set from the final flag before any plugin starts. The
            // status update then tells listeners the initial state.
            runPlugins();
            emitComStatusUpdate();
        }

        void offlineNode_OfflineDeviceQuery(object sender, OfflineDeviceQueryEventArgs e)
        {
            lock (comList)
                foreach (ComNode comNode in comList)
                    comNode.QueryForOffLineDevice(e.DeviceAddr);
        }

        /// <summary>
        /// Raises ComStatusUpdate with this object as sender, but only if something is subscribed.
        /// It is called after node, plugin status, open state and configuration changes.
        /// </summary>
        private void emitComStatusUpdate()
        {
            if (ComStatusUpdate != null)
                ComStatusUpdate(this, new EventArgs());
        }

        /// <summary>
        /// Records the node and subscribes to its events so they are raised again here.
        /// NewDeviceCheck is handled internally to keep idLookUp consistent; it is not forwarded.
        /// </summary>
        private void Plugin_NewNode(object sender, NodeChangedEventArgs e)
        {
            lock(comList)
                comList.Add(e.Node);

            e.Node.Collision += new CollisionEventHandler(node_Collision);
            e.Node.DataReceived += new DataReceivedEventHandler(node_DataReceived);
            e.Node.DataTimeout += new DataTimeoutEventHandler(node_DataTimeout);
            e.Node.DataCanceled += new DataCanceledEventHandler(node_DataCanceled);
            e.Node.NewDevice += new NewDeviceEventHandler(node_NewDevice);
            e.Node.NewDeviceCheck += new NewDeviceCheckEventHandler(node_NewDeviceCheck);
            e.Node.DeviceStatusChanged += new EventHandler(node_DeviceStatusChanged);

            emitComStatusUpdate();
        }

        /// <summary>
        /// Shuts the node down, detaches its handlers and drops it from comList. It then moves each
        /// of its devices into offlineNode, so their addresses stay reserved instead of becoming
        /// free.
        /// </summary>
        private void Plugin_ClearNode(object sender, NodeChangedEventArgs e)
        {
            e.Node.Shutdown();

            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            e.Node.Collision -= new CollisionEventHandler(node_Collision);
            e.Node.DataReceived -= new DataReceivedEventHandler(node_DataReceived);
            e.Node.DataCanceled -= new DataCanceledEventHandler(node_DataCanceled);
            e.Node.DataTimeout -= new DataTimeoutEventHandler(node_DataTimeout);
            e.Node.NewDevice -= new NewDeviceEventHandler(node_NewDevice);
            e.Node.NewDeviceCheck -= new NewDeviceCheckEventHandler(node_NewDeviceCheck);
            // DeviceStatusChanged stays subscribed: the node's devices still hand their changes on
            // through it once they are parked offline or moved to another node.

            lock (comList)
            {
                comList.Remove(e.Node);
            }

            // Devices whose Status is not a ComDeviceStatusControl are skipped, so their idLookUp
            // slots are left as they were.
            List<ComDevice> devices = e.Node.GetAllDevices();
            if (devices != null)
            {
                // The slot change and offlineNode.Add happen under the idLookUp lock.
                // node_NewDeviceCheck takes the same lock, so the two cannot interleave.
                lock (idLookUp)
                {
                    foreach (ComDevice d in devices)
                    {
                        ComDeviceStatusControl controlDs = d.Status as ComDeviceStatusControl;
                        if (controlDs != null)
                        {
                            controlDs.SetOffline();
                            idLookUp[controlDs.DeviceAddr] = offlineNode;
                            controlDs.SetNode(offlineNode.Info);
                            offlineNode.Add(d);
                        }
                    }
                }
            }
        }

        public bool DiscoverNodes
        {
            set 
            {
                // Setting the current value does nothing; a different value is pushed to all
                // plugins at once.
                if (value != discoverNodes)
                {
                    discoverNodes = value;
                    setDiscoverNodes();
                }
            }

            get 
            {
                return discoverNodes;
            }
        }

        /// <summary>
        /// Config entries that name a plugin which was not loaded are skipped without notice.
        /// </summary>
        private void loadNodes(List<ComNodeInfo> loadedNodeInfo)
        {
            foreach (ComNodeInfo info in loadedNodeInfo)
            {
                if (plugins.ContainsKey(info.Plugin))
                    plugins[info.Plugin].Plugin.AddNode(info);
            }
        }

        /// <summary>
        /// Calls Init on each plugin and subscribes to its node and status events. In the
        /// constructor this runs before loadNodes and runPlugins.
        /// </summary>
        private void initPlugins()
        {
            foreach(ComPluginInfo pluginInfo in plugins.Values)
            {
                pluginInfo.Plugin.Init();

                pluginInfo.Plugin.NewNode += new NodeChangedEventHandler(Plugin_NewNode);
                pluginInfo.Plugin.ClearNode += new NodeChangedEventHandler(Plugin_ClearNode);
                pluginInfo.Plugin.StatusChanged += new EventHandler(Plugin_StatusChanged);
            }
        }

        private void Plugin_StatusChanged(object sender, System.EventArgs e)
        {
            emitComStatusUpdate();
        }

        private void runPlugins()
        {
            // Discovery is set before each Run so plugins start in the configured mode. The
            // offline node starts last.
            setDiscoverNodes();

            foreach (ComPluginInfo pluginInfo in plugins.Values)
                pluginInfo.Plugin.Run();

            offlineNode.Run();
        }

        private void setDiscoverNodes()
        {
            foreach (ComPluginInfo pluginInfo in plugins.Values)
            {
                if (discoverNodes)
                    pluginInfo.Plugin.EnableDiscoverNodes();
                else
                    pluginInfo.Plugin.DisableDiscoverNodes();
            }
        }

        /// <summary>
        /// Decides whether a device that a node has just found may be registered at its address. If
        /// the slot is free, the reporting node claims it and e.OK is left as the node set it. If
        /// offlineNode holds the slot, e.OK becomes false; a parked device with the same
        /// DeviceClass is moved to the reporting node and handed back in e.ReplaceDevice so the
        /// existing object is reused, while a different class stays parked. If any node holds the
        /// slot, including the reporting one, the ID is a duplicate, so it is rejected and logged.
        /// </summary>
        private void node_NewDeviceCheck(object sender, NewDeviceCheckEventArgs e)
        {
            ComNode comNode = null;
            String logString = null;
            bool newNode = false;
            lock(idLookUp)
            {
                comNode = sender as ComNode;
                
                if (comNode != null)
                {
                    // device addr ist nicht registriert --> ok, addr mit zugehoerigem comNode fuellen
                    if (idLookUp[e.DeviceStatus.DeviceAddr] == null)
                    {
                        idLookUp[e.DeviceStatus.DeviceAddr] = comNode;
                        newNode = true;
                    }
                    // besetzt aber offline node und noch gleicher device class
                    else if (idLookUp[e.DeviceStatus.DeviceAddr] == offlineNode)
                    {
                        newNode = false;
                        e.OK = false;
                        // den device raus ziehen
                        ComDevice d = offlineNode.GetDevice(e.DeviceStatus.DeviceAddr);
                        if (d != null)
                        {
                            ComDeviceStatusControl controlDs = d.Status as ComDeviceStatusControl;
                            // und in den gefundenen platzieren
                            if (controlDs != null && e.DeviceStatus.DeviceClass == d.Status.DeviceClass)
                            {
                                controlDs.SetNode(comNode.Info);
                                offlineNode.Remove(e.DeviceStatus.DeviceAddr);
                                idLookUp[e.DeviceStatus.DeviceAddr] = comNode;
                                e.ReplaceDevice = d;
                            }
                        }
                    }
                    // gefuellt und vom node oder an anderem node
                    // id doppelt
                    else
                    {
                        e.OK = false;
                        newNode = false;
                        logString = String.Format("Device ID {0} found on {1} but already exists on {2}.", new object[] { e.DeviceStatus.DeviceAddr, comNode.Info.Name, idLookUp[e.DeviceStatus.DeviceAddr].Info.Name });
                        SystemLog.Instance.WriteLine(logString);
                    }
                }
            }
            // The warning is raised after the lock is released. logString is only set in the
            // duplicate branch, so only duplicates notify, with the reporting node's Info as
            // sender.
            if (!newNode && logString != null && this.Notification != null)
                this.Notification(comNode.Info, new NotificationEventArgs(logString, NotificationType.Warning));
        }

		private void node_NewDevice(object sender, NewDeviceEventArgs e)
		{
            // Forwards the event with the node's Info as sender rather than the node. Events from
            // senders that are not a ComNode are dropped.
            ComNode comNode = sender as ComNode;

            if(comNode != null && NewDevice != null)
                NewDevice(comNode.Info, e);
		}	
	
		private void node_Collision(object sender, CollisionEventArgs e)
		{
			// Collision, data and device status events are forwarded with the original node as
			// sender.
			if (Collision != null)
				Collision(sender, e);
		}

		private void node_DataReceived(object sender, DataReceivedEventArgs e)
		{
			if (DataReceived != null)
				DataReceived(sender, e);
		}

        private void node_DataTimeout(object sender, DataTimeoutEventArgs e)
		{
			if (DataTimeout != null)
                DataTimeout(sender, e);            
		}

        private void node_DataCanceled(object sender, DataCanceledEventArgs e)
        {
            if (DataCanceled != null)
                DataCanceled(sender, e);
        }

        private void node_DeviceStatusChanged(object sender, EventArgs e)
        {
            if (DeviceStatusChanged != null)
                DeviceStatusChanged(sender, e);
        }

        /// <summary>
        /// Returns a new list holding the nodes' Info references. Callers can change the list
        /// without touching comList.
        /// </summary>
        public List<ComNodeInfo> GetNodeInfoList()
        {
            List<ComNodeInfo> nodeInfo = new List<ComNodeInfo>();

            lock (comList)
                foreach (ComNode node in comList)
                    nodeInfo.Add(node.Info);

            return nodeInfo;
        }

		public void Send(DataPackage package)
		{
            // Routed by DeviceAddr through idLookUp. A package for a free address is dropped
            // without notice.
            enqueue(package);
		}

        /// <summary>
        /// Returns the current value and then advances it. Starting at 8000, the first call returns
        /// 8000. Once sendId reaches int.MaxValue it is reset first, so int.MaxValue itself is
        /// never returned and the counter never overflows.
        /// </summary>
        public int GetNextSendId()
        {
            if (sendId == int.MaxValue)
                sendId = START_SEND_ID;
            return sendId++;
        }

        /// <summary>
        /// Builds a package through the handler type's constructor that takes (DataType, int, int),
        /// using ReadbackHandler when type.Readback is set. Changed is cleared even when there is
        /// no handler type and nothing is sent. The given sendId is applied afterwards through
        /// SetNewSendId; its default is 0.
        /// </summary>
        public void Send(DataType type, int retry, int sendId = 0)
        {
            object[] paramList = new object[] { type, retry, 0 };

            Type dataPackageType = type.Handler;
            if (type.Readback)
                dataPackageType = type.ReadbackHandler;

            type.Changed = false;

            if (dataPackageType != null)
            {
                DataPackage dp = (DataPackage)Activator.CreateInstance(dataPackageType, paramList);
                dp.SetNewSendId(sendId);
                Send(dp);
            }
        }

        public bool SuspendDeviceMonitoring(int deviceAddr)
        {
            // False when the address has no owner; otherwise the owner's answer.
            return idLookUp[deviceAddr] != null && idLookUp[deviceAddr].SuspendDeviceMonitoring(deviceAddr);
        }

        public bool ResumeDeviceMonitoring(int deviceAddr)
        {
            return idLookUp[deviceAddr] != null && idLookUp[deviceAddr].ResumeDeviceMonitoring(deviceAddr);
        }

        /// <summary>
        /// Parked addresses route to offlineNode as well. Returns false only when the slot is free.
        /// </summary>
        private bool enqueue(DataPackage package)
        {
            if (idLookUp[package.DeviceAddr] != null)
            {
                idLookUp[package.DeviceAddr].AddDataPackage(package);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each live node runs its own query over the same address range; GetQueryCount sums their
        /// counts.
        /// </summary>
        public void Query(int startAddr, int endAddr)
        {
            lock(comList)
                foreach (ComNode node in comList)
                    node.Query(startAddr, endAddr);
        }

        public void CancelQuery()
        {
            lock (comList)
                foreach (ComNode node in comList)
                    node.CancelQuery();
        }

        public int GetQueryCount()
        {
            int count = 0;
            lock(comList)
                foreach (ComNode node in comList)
                    count += node.GetQueryCount();
            return count;
        }

        /// <summary>
        /// The modal dialog gets this object, the config path, the plugins and the current
        /// discovery flag. Status is announced once the dialog closes.
        /// </summary>
        public void Configure()
        {
            CalteZaConfiguration configForm = new CalteZaConfiguration(this, calteZaConfigFileName, plugins, discoverNodes);
            configForm.ShowDialog();
            emitComStatusUpdate();
        }

        public void UsbConfig()
        {
            // usbConfigForm is non-null while ShowDialog blocks, which sends WndProc's USB events
            // to the dialog.
            usbConfigForm = new UsbConfigMainForm();
            usbConfigForm.ShowDialog();
            usbConfigForm = null;
        }

        public void RegisterUsbNotification(IntPtr windowHandle)
        {
            UsbNotification.RegisterUsbDeviceNotification(windowHandle);
        }

        /// <summary>
        /// Expects the window's messages to be passed in. Only device-change messages with the
        /// arrival or remove-complete code lead to any action. If the wParam value does not fit in
        /// an int, the cast throws and 0 is used instead.
        /// </summary>
        public void WndProc(int msg, IntPtr wParamPtr)
        {
            if (msg == UsbNotification.WmDevicechange)
            {
                int wParam;
                try
                {
                    wParam = (int)wParamPtr;
                }
                catch
                {
                    wParam = 0;
                }

                switch (wParam)
                {
                    case UsbNotification.DbtDevicearrival:
                        usbDeviceArrived();
                        break;

                    case UsbNotification.DbtDeviceremovecomplete:
                        usbDeviceRemoved();
                        break;
                }
            }
        }

        public void QueryNodes()
        {
            foreach (ComPluginInfo pluginInfo in plugins.Values)
                pluginInfo.Plugin.QueryNodes();
        }

        private void usbDeviceArrived()
        {
            // While the USB config dialog is open, the plugins do not see the arrival at all.
            if (usbConfigForm != null)
                usbConfigForm.DeviceArrived();
            else
            {
                foreach (ComPluginInfo pluginInfo in plugins.Values)
                    pluginInfo.Plugin.UsbDeviceArrived();
            }
        }

        private void usbDeviceRemoved()
        {
            if (usbConfigForm != null)
                usbConfigForm.DeviceRemoved();
            else
            {
                foreach (ComPluginInfo pluginInfo in plugins.Values)
                    pluginInfo.Plugin.UsbDeviceRemoved();
            }
        }

        /// <summary>
        /// True only while open and while at least one node in comList reports Info.Active. With no
        /// nodes it is false.
        /// </summary>
        public bool StatusOk()
        {
            if (open)
            {
                bool active = false;
                if (comList.Count > 0)
                {
                    lock (comList)
                        foreach (ComNode node in comList)
                            if (node.Info.Active)
                                active = true;
                }
                return active;
            }
            else
                return false;
        }

        public void Close()
        {
            // Disables discovery on every plugin whatever discoverNodes holds, so Open checks the
            // flag to decide whether to turn discovery back on.
            foreach (ComPluginInfo pluginInfo in plugins.Values)
                pluginInfo.Plugin.DisableDiscoverNodes();
            
            lock(comList)
                foreach (ComNode node in comList)
                    node.Close();

            open = false;

            emitComStatusUpdate();
        }

        public void Open()
        {
            foreach (ComPluginInfo pluginInfo in plugins.Values)
            {
                // Only ever enables discovery. With discoverNodes false, the plugins stay disabled
                // as Close left them.
                if(discoverNodes)
                    pluginInfo.Plugin.EnableDiscoverNodes();
            }

            lock(comList)
                foreach (ComNode node in comList)
                    node.Open();

            open = true;

            emitComStatusUpdate();
        }

        /// <summary>
        /// Reserves a free address from 1 to 254 for a device that is not connected and places it
        /// in offlineNode. Returns null when the address is out of range or taken, and logs the
        /// taken case. For example, address 0 or 255 returns null at once.
        /// </summary>
        public ComDeviceStatus AddOfflineDevice(int deviceAddr, int deviceClass)
        {
            if (deviceAddr < 1 || deviceAddr > 254)
                return null;

            ComDeviceStatus status = null;
            lock (idLookUp)
            {
                if (idLookUp[deviceAddr] == null)
                {
                    idLookUp[deviceAddr] = offlineNode;
                    status = offlineNode.Add(deviceAddr, deviceClass);
                }
                else
                {
                    string logString = String.Format("Device ID {0} add on {1} but already exists on {2}.", new object[] {deviceAddr, offlineNode.Info.Name, idLookUp[deviceAddr].Info.Name});
                    SystemLog.Instance.WriteLine(logString);
                }
            }
            return status;
        }

        /// <summary>
        /// The owner removes the device first, then the address is freed. A free address is
        /// ignored.
        /// </summary>
        public void Remove(int deviceAddr)
        {
            lock (idLookUp)
            {
                if (idLookUp[deviceAddr] != null)
                {
                    idLookUp[deviceAddr].Remove(deviceAddr);
                    idLookUp[deviceAddr] = null;
                }
            }
        }

        /// <summary>
        /// Takes the device from whichever node owns it, parks it in offlineNode and resets its
        /// reconnect wait. Unlike Remove, the address stays reserved.
        /// </summary>
        public void ReAssignDevice(int deviceAddr)
        {
            lock (idLookUp)
            {
                if (idLookUp[deviceAddr] != null)
                {
                    ComDevice d = idLookUp[deviceAddr].Remove(deviceAddr);

                    ComDeviceStatusControl controlDs = d.Status as ComDeviceStatusControl;
                    if (controlDs != null)
                    {
                        controlDs.SetOffline();
                        controlDs.ResetReconnectWait();
                        idLookUp[controlDs.DeviceAddr] = offlineNode;
                        controlDs.SetNode(offlineNode.Info);
                        offlineNode.Add(d);
                    }
                }
            }
        }

        /// <summary>
        /// Lists every address from 1 to 254 whose slot is null, so 0 and 255 are never offered.
        /// </summary>
        public List<int> GetFreeAddrList()
        {
            List<int> freeAddrs = new List<int>();

            for(int i = 1; i <= 254; i++)
            {
                if (idLookUp[i] == null)
                    freeAddrs.Add(i);
            }

            return freeAddrs;
        }

        /// <summary>
        /// Out-of-range addresses count as not free, so 0 and 255 return false.
        /// </summary>
        public bool IsDeviceAddrFree(int deviceAddr)
        {
            if (deviceAddr > 0 && deviceAddr < 255)
            {
                if (idLookUp[deviceAddr] == null)
                  return true;
                else
                  return false;
            }
            else
                return false;
        }

        /// <summary>
        /// False for out-of-range or free addresses. Otherwise the owning node answers, and that
        /// node may be offlineNode.
        /// </summary>
        public bool IsDeviceFifoReadyForNewCommands(int deviceAddr)
        {
            if (deviceAddr > 0 && deviceAddr < 255)
            {
                ComNode node = idLookUp[deviceAddr];
                return node != null && node.IsDeviceFifoReadyForNewCommands(deviceAddr);
            }
            else
                return false;
        }


        public String StatusText()
        {
            return "CalteZa";
        }

        //----------------------------------------------------------------------------------------------------

        internal sealed class ComPluginInfo
        {
            /// <summary>
            /// Holds one loaded provider with its assembly metadata. The fields are set once in the
            /// constructor.
            /// </summary>
            private IComProvider plugin;
            private string title;
            private string description;
            private Version version;
            private string company;

            public ComPluginInfo(string title, string description, string company, Version version, IComProvider plugin)
            {
                this.title = title;
                this.description = description;
                this.company = company;
                this.version = version;
                this.plugin = plugin;
            }

            public string Title
            {
                get { return title; }
            }

            public string Description
            {
                get { return description; }
            }

            public string Company
            {
                get { return company; }
            }

            public Version Version
            {
                get { return version; }
            }

            public IComProvider Plugin
            {
                get { return plugin; }
            }

        }

        //----------------------------------------------------------------------------------------------------

        private sealed class ComPluginLoader
        {
            private Dictionary<string, ComPluginInfo> plugins;

            public ComPluginLoader()
            {
                // Plugins are found only next to the entry assembly, by the file pattern
                // PluginCalteZa*.dll.
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                string[] pluginFiles = Directory.GetFiles(path, "PluginCalteZa*.dll");

                plugins = new Dictionary<string, ComPluginInfo>();

                foreach (string assemblyFile in pluginFiles)
                {
                    // Each matching file is loaded, and its title, description, company and
                    // version are read. Missing attributes leave empty strings.
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);

                    string title = "";
                    string description = "";
                    string company = "";
                    Version version = null;

                    version = assembly.GetName().Version;

                    object[] attributes;

                    attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                    if (attributes.Length > 0)
                        title = ((AssemblyTitleAttribute)attributes[0]).Title;

                    attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                    if (attributes.Length > 0)
                        description = ((AssemblyDescriptionAttribute)attributes[0]).Description;

                    attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                    if (attributes.Length > 0)
                        company = ((AssemblyCompanyAttribute)attributes[0]).Company;

                    try
                    {
                        // Every exported class that implements IComProvider is created with its
                        // parameterless constructor and keyed by the assembly title. A second
                        // provider whose title is already present makes Add throw. That exception,
                        // like one from instantiation, is caught for the whole assembly and logged
                        // as a failed load, and the remaining types of that assembly are skipped.
                        foreach (Type classType in assembly.GetExportedTypes())
                        {
                            if (classType.IsClass && typeof(IComProvider).IsAssignableFrom(classType))
                            {
                                plugins.Add(title, new ComPluginInfo(title, description, company, version, (IComProvider)Activator.CreateInstance(classType)));
                                SystemLog.Instance.WriteLine(String.Format("Plugin {0} loaded", title));
                            }
                        }
                    }
                    catch
                    {
                        SystemLog.Instance.WriteLine(String.Format("Loading of Plugin {0} failed", title));
                    }

                }
            }

            public Dictionary<string, ComPluginInfo> Plugins
            {
                get { return plugins; }
            }
       
        }
    }
}
