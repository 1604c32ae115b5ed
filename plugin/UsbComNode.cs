using Calderix.UsbConfig;
using System;
using System.Threading;

namespace Calderix.Communication.Usb
{
    /// <summary>
    /// Sends packages as Fdcp frames through one adapter; a reply from the addressed device
    /// completes the package in flight.
    /// </summary>
    internal class UsbComNode : ComNode
    {
        private UsbComProvider provider;
        private UsbComNodeInfo usbInfo;
        private Ftdi ftdi;
        private Fdcp fdcp = new Fdcp();

        public UsbComNode(UsbComProvider provider, UsbComNodeInfo info)
            : base(provider, info)
        {
            this.provider = provider;
            this.usbInfo = info;

            fdcp.OnAcknowledge += fdcp_OnAcknowledge;
            // Opened here when in use, so the receive thread starts on the adapter's event rather
            // than polling for it; the first replies would otherwise come after a scan's timeout.
            ftdi = new Ftdi(info.Name, inUse);
            ftdi.Received += ftdi_Received;
            ftdi.FrameError += ftdi_FrameError;

            info.Node = this;
            Update();
            startThread();
        }

        /// <summary>
        /// Opens the adapter while the node is enabled and not closed, else closes it, and reports
        /// the new state.
        /// </summary>
        internal void Update()
        {
            if (inUse)
                ftdi.Open(usbInfo.Name);
            else
                ftdi.Close();

            usbInfo.SetState(new FtdiEnumeration().IsAvailable(usbInfo.Name), ftdi.IsOpen);
            provider.OnStatusChanged();
        }

        private bool inUse
        {
            get { return usbInfo.Enabled && usbInfo.GlobalEnabled; }
        }

        public override void Open()
        {
            usbInfo.GlobalEnabled = true;
            Update();
        }

        public override void Close()
        {
            usbInfo.GlobalEnabled = false;
            Update();
        }

        /// <summary>
        /// Releases the adapter and its receive thread for good; the info no longer drives this
        /// node.
        /// </summary>
        internal void End()
        {
            usbInfo.Node = null;
            ftdi.Close();
            ftdi.End();
        }

        /// <summary>
        /// Runs on the send thread, which must not die: a package that cannot be framed, such as
        /// one without data, is not written and times out.
        /// </summary>
        protected override bool transmit(DataPackage package)
        {
            try
            {
                return ftdi.Write(fdcp.Send(package.DeviceAddr, package.Data.Length, package.Command, package.Addr_msb, package.Addr_lsb, package.Data));
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ftdi_Received(object sender, FtdiRxEventArgs e)
        {
            fdcp.Feed(e.Buffer);
        }

        private void ftdi_FrameError(object sender, EventArgs e)
        {
            fdcp.Reset();
            DataPackage package = currentPackage;
            emitCollision(package != null ? package.DeviceAddr : 0);
        }

        /// <summary>
        /// Only a reply from the device of the package in flight counts; a late reply after its
        /// timeout is dropped. The base clears idle only on timeout, so it is cleared here.
        /// </summary>
        private void fdcp_OnAcknowledge(object sender, FdcpAcknowledgeEventArgs e)
        {
            DataPackage package = currentPackage;
            if (idle && package != null && e.RemoteAddr == package.DeviceAddr)
            {
                int ping = (int)time.ElapsedMilliseconds;
                idle = false;
                lock (lockObject)
                {
                    Monitor.Pulse(lockObject);
                }
                acknowledge(package, e.ReceivedBytes, ping);
            }
        }
    }
}
