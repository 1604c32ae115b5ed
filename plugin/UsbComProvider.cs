using Calderix.UsbConfig;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Calderix.Communication.Usb
{
    /// <summary>
    /// The CalteZa USB transport: one node per Calderix USB adapter, keyed by the adapter's serial.
    /// </summary>
    public class UsbComProvider : IComProvider
    {
        /// <summary>
        /// The plugin name, taken from the assembly title as the plugin loader does.
        /// </summary>
        internal static readonly string Title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(typeof(UsbComProvider).Assembly, typeof(AssemblyTitleAttribute))).Title;

        private List<UsbComNode> nodes = new List<UsbComNode>();
        private bool discover = false;

        public event NodeChangedEventHandler NewNode;
        public event NodeChangedEventHandler ClearNode;
        public event EventHandler StatusChanged;

        public bool Init()
        {
            return true;
        }

        public void Run()
        {
            discoverNodes();
        }

        public void QueryNodes()
        {
            discoverNodes();
        }

        public void UsbDeviceArrived()
        {
            discoverNodes();
        }

        public void EnableDiscoverNodes()
        {
            discover = true;
        }

        public void DisableDiscoverNodes()
        {
            discover = false;
        }

        /// <summary>
        /// Clears every node whose adapter is no longer attached, whether discovered or configured.
        /// </summary>
        public void UsbDeviceRemoved()
        {
            FtdiEnumeration enumeration = new FtdiEnumeration();
            foreach (ComNode node in GetNodes())
            {
                if (!enumeration.IsAvailable(node.Info.Name))
                    removeNode((UsbComNode)node);
            }
        }

        public List<ComNode> GetNodes()
        {
            lock (nodes)
                return new List<ComNode>(nodes);
        }

        /// <summary>
        /// The serial is an attribute of the node element (see UsbComNodeInfo.SaveXML), so nothing
        /// is read beyond the element; a node without one is skipped.
        /// </summary>
        public ComNodeInfo LoadNode(XmlTextReader xml)
        {
            xml.MoveToElement();
            string serial = xml.GetAttribute("serial");
            if (serial == null)
                return null;
            return new UsbComNodeInfo(serial);
        }

        public List<ComNodeInfo> CreateNodesForm()
        {
            List<ComNodeInfo> infos = new List<ComNodeInfo>();
            List<FtdiAdapterInfo> adapters = new FtdiEnumeration().GetFtdiAdapterList();
            using (AdapterSelectionForm form = new AdapterSelectionForm(adapters ?? new List<FtdiAdapterInfo>()))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (FtdiAdapterInfo adapter in form.CheckedAdapters)
                        infos.Add(new UsbComNodeInfo(adapter.Serial));
                }
            }
            return infos;
        }

        /// <summary>
        /// The given info object becomes the node's Info, also when its adapter is not attached.
        /// </summary>
        public void AddNode(ComNodeInfo comNodeInfo)
        {
            addNode((UsbComNodeInfo)comNodeInfo);
        }

        public void RemoveNode(ComNodeInfo comNodeInfo)
        {
            foreach (ComNode node in GetNodes())
            {
                if (node.Info.IsEqualNode(comNodeInfo))
                    removeNode((UsbComNode)node);
            }
        }

        public void Shutdown()
        {
            foreach (ComNode node in GetNodes())
                ((UsbComNode)node).End();
            OnStatusChanged();
        }

        internal void OnStatusChanged()
        {
            EventHandler handler = StatusChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// While discovery is on, every attached adapter without a node gets a discovered one.
        /// </summary>
        private void discoverNodes()
        {
            if (!discover)
                return;

            List<FtdiAdapterInfo> adapters = new FtdiEnumeration().GetFtdiAdapterList();
            if (adapters == null)
                return;

            foreach (FtdiAdapterInfo adapter in adapters)
            {
                if (!GetNodes().Exists(n => n.Info.Name == adapter.Serial))
                {
                    UsbComNodeInfo info = new UsbComNodeInfo(adapter.Serial);
                    info.Discovered = true;
                    addNode(info);
                }
            }
        }

        private void addNode(UsbComNodeInfo info)
        {
            UsbComNode node = new UsbComNode(this, info);
            lock (nodes)
                nodes.Add(node);

            NodeChangedEventHandler handler = NewNode;
            if (handler != null)
                handler(this, new NodeChangedEventArgs(node));
        }

        /// <summary>
        /// Closes the adapter first, so it can be opened again, then clears the node; CalderixCom
        /// does not update its status on ClearNode, so StatusChanged follows.
        /// </summary>
        private void removeNode(UsbComNode node)
        {
            lock (nodes)
                nodes.Remove(node);
            node.End();

            NodeChangedEventHandler handler = ClearNode;
            if (handler != null)
                handler(this, new NodeChangedEventArgs(node));
            OnStatusChanged();
        }
    }
}
