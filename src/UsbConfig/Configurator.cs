/*
 * Wraps one USB serial adapter, reached through the FTD2XX driver wrapper, in a class that opens
 * it by serial number with fixed line settings and writes byte buffers. A background thread waits
 * on a driver-signalled event, purges the receive buffer on line errors and raises Received with
 * each complete read. Open, Write, Close and the receive loop share the driver object and
 * serialize on one lock; the thread idles until a successful open creates the event handle, and
 * End stops it. A separate enumeration class lists connected adapters whose serial and description
 * match fixed patterns, and small EventArgs classes carry received bytes, CLI replies and
 * ASCII-encoded CLI writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Net.Sockets;

//FTDI stuff
using FTD2XX_NET;

namespace Calderix.UsbConfig
{
    /// <summary>
    /// Pairs a CLI command with its reply lines; the list is stored by reference, so later changes
    /// by whoever built it show through Reply.
    /// </summary>
    internal class CliReplyEventArgs : EventArgs
    {
        private string cmd;
        private List<string> reply;

        public CliReplyEventArgs(string cmd, List<string> reply)
            : base()
        {
            this.cmd = cmd;
            this.reply = reply;
        }

        public string Cmd
        {
            get { return cmd; }
        }

        public List<string> Reply
        {
            get { return reply; }
        }
    }

    internal class CliWriteEventArgs : EventArgs
    {
        private byte[] buffer;

        public CliWriteEventArgs(string text)
            : base()
        {
            // ASCII encoding turns every non-ASCII character into '?', so the bytes match the text
            // only for 7-bit input.
            buffer = ASCIIEncoding.ASCII.GetBytes(text);
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }
    }
    /// <summary>
    /// FTDI interface.
    /// </summary>
    internal class Ftdi
    {
        private object lockObject = new object();
        /// <summary>
        /// Cleared only by End; the receive loop rechecks it after each 100 ms wait or sleep.
        /// </summary>
        private bool run = true;

        private FTDI ftdi = null;
        /// <summary>
        /// Set from initFtdi's result in Open and cleared by Close, which Write and the receive
        /// loop call on failure; Write does nothing while it is false.
        /// </summary>
        private bool ftdiOpen = false;

        private Thread rxThread = null;
        /// <summary>
        /// Null until initFtdi has configured a device; while null the receive loop only sleeps.
        /// </summary>
        private EventWaitHandle dataReceivedHandle = null;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="serial">The optional serial number of the FTDI adapter.</param>
        public Ftdi(string serial, bool enabled)
        {
            // When disabled the device is not opened here, but the receive thread still starts and
            // stays idle until a later Open succeeds.
            if (enabled)
                Open(serial);

            rxThread = new Thread(rxThreadLoop);
            rxThread.Name = String.Format("FTDI RX Thread {0}", serial);
            // A background thread doesn't keep the process alive, so the application can exit
            // without calling End.
            rxThread.IsBackground = true;
            rxThread.Start();
        }

        /// <summary>
        /// Create the EventWaitHandle.
        /// </summary>
        private void initDataReceivedHandle()
        {
            // Auto-reset, so each WaitOne consumes one signal; the driver sets it for received
            // characters or a line-status change, the two cases the receive loop tests.
            dataReceivedHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
            ftdi.SetEventNotification(FTDI.FT_EVENTS.FT_EVENT_RXCHAR | FTDI.FT_EVENTS.FT_EVENT_LINE_STATUS, dataReceivedHandle);
        }

        /// <summary>
        /// Returns true if the FTDI device is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // The short-circuit keeps ftdi from being read while it may be null, since
                // ftdiOpen only becomes true after initFtdi created the driver object.
                return ftdiOpen && ftdi.IsOpen;
            }
        }
        /// <summary>
        /// Close the FTDI device.
        /// </summary>
        public void Close()
        {
            lock (lockObject)
            {
                // The flag is cleared inside the lock before the driver close, and any exception
                // from that close is swallowed, so Close itself doesn't throw.
                ftdiOpen = false;
                try
                {
                    if (ftdi != null)
                        ftdi.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Open an FTDI device.
        /// </summary>
        /// <param name="serial">The serial number of the FTDI device.</param>
        public void Open(string serial)
        {
            // If initFtdi throws, the assignment never completes and ftdiOpen stays false.
            if (!ftdiOpen)
            {
                lock (lockObject)
                {
                    try
                    {
                        ftdiOpen = initFtdi(serial);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Write data to the FTDI device.
        /// </summary>
        public bool Write(byte[] buffer)
        {
            if (ftdiOpen)
            {
                uint written = 0;
                FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                lock (lockObject)
                {
                    // Only the driver call is locked, so it cannot interleave with the receive
                    // thread's status queries and reads on the same handle.
                    status = ftdi.Write(buffer, buffer.Length, ref written);
                }
                // A short write counts as failure: writing 10 bytes with written == 8 closes the
                // device and returns false, and later Writes return false until Open succeeds
                // again.
                if (status == FTDI.FT_STATUS.FT_OK && buffer.Length == written)
                    return true;
                else
                    Close();
                return false;
            }
            else
            {
                return false;
            }
        }
        
        #region events
        /// <summary>
        /// Event handler interface.
        /// </summary>
        /// <param name="sender">The class that raises the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void FtdiRxEventHandler(object sender, FtdiRxEventArgs e);

        /// <summary>
        /// Event triggered when new data received from FTDI chip.
        /// </summary>
        public event FtdiRxEventHandler Received;

        /// <summary>
        /// Transmission error event.
        /// </summary>
        public event EventHandler FrameError;

        /// <summary>
        /// Receive thread loop.
        /// </summary>
        private void rxThreadLoop()
        {
            // A line-status event is handled first; pending data is read on every wake, because the
            // auto-reset handle signals once for a line-status change and data together.
            uint n = 0;
            uint eventType = 0;
            byte lineStatus = 0;

            while (run)
            {
                if (dataReceivedHandle == null)
                {
                    // No device configured yet: poll every 100 ms until initFtdi creates the
                    // handle.
                    Thread.Sleep(100);
                }
                else if (dataReceivedHandle.WaitOne(100))
                {
                    // The status check, the read and both event callbacks run under the lock on
                    // this thread, so Write and Close wait until handlers return.
                    lock (lockObject)
                    {
                        n = 0;
                        eventType = 0;
                        bool break_received = false;

                        // eventType was reset to 0 just above, so a failed query skips the
                        // line-status branch and only the data check runs.
                        ftdi.GetEventType(ref eventType);
                        if ((eventType & FTDI.FT_EVENTS.FT_EVENT_LINE_STATUS) == FTDI.FT_EVENTS.FT_EVENT_LINE_STATUS)
                        {

                            if (ftdi.GetLineStatus(ref lineStatus) == FTDI.FT_STATUS.FT_OK)
                            {
                                // Each error flag purges the driver's receive buffer, discarding
                                // bytes that arrived with the error; only the framing-error flag
                                // also marks the event raised below.
                                if ((lineStatus & FTDI.FT_LINE_STATUS.FT_FE) == FTDI.FT_LINE_STATUS.FT_FE)
                                {
                                    ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                                    break_received = true;
                                }
                                if ((lineStatus & FTDI.FT_LINE_STATUS.FT_PE) == FTDI.FT_LINE_STATUS.FT_PE)
                                {
                                    ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                                }
                                if ((lineStatus & FTDI.FT_LINE_STATUS.FT_BI) == FTDI.FT_LINE_STATUS.FT_BI)
                                {
                                    ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                                }
                                if ((lineStatus & FTDI.FT_LINE_STATUS.FT_OE) == FTDI.FT_LINE_STATUS.FT_OE)
                                {
                                    ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                                }
                            }
                            // FrameError is raised with null event args, so handlers must not read
                            // e.
                            if (break_received)
                            {
                                EventHandler eh = FrameError;
                                if (eh != null)
                                    eh(this, null);
                            }
                        }
                        if (ftdi.GetRxBytesAvailable(ref n) == FTDI.FT_STATUS.FT_OK && n > 0)
                        {
                            // A fresh array per read means each Received event owns its buffer.
                            byte[] data = new byte[n];
                            uint read = 0;
                            if (ftdi.Read(data, n, ref read) == FTDI.FT_STATUS.FT_OK)
                            {
                                // A short read (read < n) drops the bytes without an event; only a
                                // failed Read status closes the device.
                                if (read == n)
                                {
                                    FtdiRxEventHandler eh = Received;
                                    if (eh != null)
                                        eh(this, new FtdiRxEventArgs(data));
                                }
                            }
                            else
                            {
                                Close();
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Opens by serial and applies, in order, 8 data bits, 1 stop bit, no parity, 115200 baud,
        /// no flow control, read timeout 50 and write timeout 0, and latency 2; it returns false at
        /// the first step whose status isn't FT_OK, and the event handle is created only after
        /// every checked step passed.
        /// </summary>
        private bool initFtdi(string serial)
        {
            // Closing a previous instance first lets Open reuse the object for another serial.
            if (ftdi != null)
                Close();
            // The wrapper is created only if ftd2xx.dll is present in the system folder; otherwise
            // ftdi keeps its previous value, which is null before the first success.
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ftd2xx.dll"))
                ftdi = new FTDI();
            if (ftdi != null)
            {
                FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                // A null or empty serial leaves status at FT_OTHER_ERROR, so nothing is opened and
                // the method returns false.
                if (serial != null && serial != "")
                    status = ftdi.OpenBySerialNumber(serial);
                if (status != FTDI.FT_STATUS.FT_OK)
                {
                    return false;
                }
                else
                {
                    status = ftdi.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        return false;
                    }
                    else
                    {
                        status = ftdi.SetBaudRate(115200);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            // 0x11 and 0x13 are the usual XON and XOFF characters, passed although
                            // flow control is off.
                            status = ftdi.SetFlowControl(FTDI.FT_FLOW_CONTROL.FT_FLOW_NONE, 0x11, 0x13);
                            if (status != FTDI.FT_STATUS.FT_OK)
                            {
                                return false;
                            }
                            else
                            {
                                status = ftdi.SetTimeouts(50, 0);
                                if (status != FTDI.FT_STATUS.FT_OK)
                                {
                                    return false;
                                }
                                else
                                {
                                    status = ftdi.SetLatency(2);
                                    // Runs last, so the receive loop only leaves its sleep once
                                    // the device is fully configured.
                                    initDataReceivedHandle();
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ends the receive loop after its current wait; it does not close the device, which Close
        /// does separately.
        /// </summary>
        public void End()
        {
            run = false;
        }
    }

    /// <summary>
    /// Description and serial of one enumerated adapter; ToString returns the serial, so a control
    /// that shows items by ToString displays the serial number.
    /// </summary>
    internal class FtdiAdapterInfo
    {
        private string description;
        private string serial;

        public bool Active = false;
        public bool Selected = false;

        public FtdiAdapterInfo(string description, string serial)
        {
            this.description = description;
            this.serial = serial;
        }

        public string Description { get { return description; } }
        public string Serial { get { return serial; } }

        public override string ToString()
        {
            return Serial;
        }

    }
    public class FtdiEnumeration
    {
        private FTDI ftdi = null;

        public FtdiEnumeration()
        {
            // A missing ftd2xx.dll leaves ftdi null, which makes GetFtdiAdapterList return null
            // and IsAvailable false.
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ftd2xx.dll"))
                ftdi = new FTDI();
        }
       /// <summary>
       /// Takes a new enumeration on each call and compares serials exactly and case-sensitively
       /// against the filtered list.
       /// </summary>
       public bool IsAvailable(string serial)
        {
            bool IsAvailable = false;

            List<FtdiAdapterInfo> deviceInfos = GetFtdiAdapterList();
            if (deviceInfos != null)
            {
                foreach (FtdiAdapterInfo adapterInfo in deviceInfos)
                {
                    if (adapterInfo.Serial == serial)
                        IsAvailable = true;
                }
            }

            return IsAvailable;
        }

        /// <summary>
        /// Enumerate the available FTDI adapters that we can use.
        /// </summary>
        /// <returns>List with info about the available adapters.</returns>
        internal List<FtdiAdapterInfo> GetFtdiAdapterList()
        {
            // The result is null for a missing driver DLL, a failed device-list call or any
            // exception, including the one thrown for a failed count, and an empty list when
            // nothing matches; callers must tell null from empty.
            List<FtdiAdapterInfo> adapterList = null;
            try
            {
                if (ftdi != null)
                {
                    adapterList = new List<FtdiAdapterInfo>();
                    uint cnt = 0;
                    FTDI.FT_STATUS status = ftdi.GetNumberOfDevices(ref cnt);
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        throw new Exception("Failed to get number of devices (error " + status.ToString() + ")");
                    }
                    else
                    {
                        if (cnt > 0)
                        {
                            // Sized from the count just read so GetDeviceList has one node per
                            // device.
                            FTDI.FT_DEVICE_INFO_NODE[] info = new FTDI.FT_DEVICE_INFO_NODE[cnt];
                            status = ftdi.GetDeviceList(info);
                            if (status == FTDI.FT_STATUS.FT_OK)
                            {
                                for (uint i = 0; i < cnt; i++)
                                {
                                    // Only adapters whose serial starts with "FC" and whose
                                    // description contains "Calderix" are listed.
                                    if (info[i].SerialNumber.StartsWith("FC") && info[i].Description.Contains("Calderix"))
                                        adapterList.Add(new FtdiAdapterInfo(info[i].Description, info[i].SerialNumber));
                                }
                            }
                            else
                            {
                                adapterList = null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                adapterList = null;
            }
            return adapterList;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~FtdiEnumeration()
        {
            // Closes the driver object when the enumeration is collected; with no Dispose, the
            // timing depends on the garbage collector.
            if (ftdi != null)
                ftdi.Close();
        }
    }

    /// <summary>
    /// Stores the array the receive loop just read without copying it.
    /// </summary>
    internal class FtdiRxEventArgs : EventArgs
    {
        private byte[] buffer;

        public FtdiRxEventArgs(byte[] buffer)
            : base()
        {
            this.buffer = buffer;
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }
    } 
}
