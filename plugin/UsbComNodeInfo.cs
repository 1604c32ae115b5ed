using System.Xml;

namespace Calderix.Communication.Usb
{
    /// <summary>
    /// A node's settings and state, keyed by the adapter serial, which is also its name.
    /// </summary>
    internal class UsbComNodeInfo : ComNodeInfo
    {
        /// <summary>
        /// The node using this info, so enabling or disabling it opens or closes the adapter; null
        /// until AddNode and after the node is cleared.
        /// </summary>
        internal UsbComNode Node;

        public UsbComNodeInfo(string serial)
            : base(UsbComProvider.Title)
        {
            this.name = serial;
            this.enabled = true;
        }

        public override bool IsEqualNode(ComNodeInfo comNodeInfo)
        {
            UsbComNodeInfo other = comNodeInfo as UsbComNodeInfo;
            return other != null && other.Name == this.Name;
        }

        public override bool Enabled
        {
            get { return this.enabled; }
            set
            {
                this.enabled = value;
                UsbComNode node = this.Node;
                if (node != null)
                    node.Update();
            }
        }

        /// <summary>
        /// False after CalderixCom.Close, true again after Open.
        /// </summary>
        internal bool GlobalEnabled
        {
            get { return this.globalEnabled; }
            set { this.globalEnabled = value; }
        }

        /// <summary>
        /// An adapter the node should use counts as available only once it is open; a disabled or
        /// closed node's adapter only has to be attached. The first call ends waiting.
        /// </summary>
        internal void SetState(bool attached, bool open)
        {
            this.waiting = false;
            this.available = attached && (open || !(this.enabled && this.globalEnabled));
        }

        public override void SaveXML(XmlTextWriter xml)
        {
            xml.WriteAttributeString("serial", this.Name);
        }
    }
}
