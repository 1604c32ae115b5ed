// Stand-in for the FTDI USB driver (ftd2xx) and what hangs on its adapters: no real adapter or
// driver exists here. It completes the partial class FTD2XX_NET.FTDI with the members that
// src/UsbConfig/Configurator.cs calls. The attached adapters come from the text file named by the
// environment variable FTD2XX_STUB_ADAPTERS, one adapter a line "serial;description;bus addresses"
// (e.g. "FC000001;Calderix USB Interface;1,2"), read again at each enumeration; unset, there is one
// adapter "FC000001;Calderix USB Interface;1,2". Each adapter carries a Calderix USB network
// interface (a text console) and the CalteZa bus devices at the listed addresses (Fdcp frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace FTD2XX_NET
{
    public partial class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_OTHER_ERROR = 18,
        }

        public static class FT_EVENTS
        {
            public const uint FT_EVENT_RXCHAR = 0x01;
            public const uint FT_EVENT_MODEM_STATUS = 0x02;
            public const uint FT_EVENT_LINE_STATUS = 0x04;
        }

        public static class FT_LINE_STATUS
        {
            public const byte FT_OE = 0x02;
            public const byte FT_PE = 0x04;
            public const byte FT_FE = 0x08;
            public const byte FT_BI = 0x10;
        }

        public static class FT_PURGE
        {
            public const uint FT_PURGE_RX = 0x01;
            public const uint FT_PURGE_TX = 0x02;
        }

        public static class FT_DATA_BITS
        {
            public const byte FT_BITS_7 = 0x07;
            public const byte FT_BITS_8 = 0x08;
        }

        public static class FT_STOP_BITS
        {
            public const byte FT_STOP_BITS_1 = 0x00;
            public const byte FT_STOP_BITS_2 = 0x02;
        }

        public static class FT_PARITY
        {
            public const byte FT_PARITY_NONE = 0x00;
        }

        public static class FT_FLOW_CONTROL
        {
            public const ushort FT_FLOW_NONE = 0x0000;
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
            public string Description;
        }

        public const string AdaptersSetting = "FTD2XX_STUB_ADAPTERS";
        private const string DefaultAdapter = "FC000001;Calderix USB Interface;1,2";

        // State of every adapter ever seen, by serial, kept across open and close like a device's.
        private static readonly Dictionary<string, Adapter> adapters = new Dictionary<string, Adapter>();
        private static readonly object registryLock = new object();

        private Adapter adapter;
        private readonly Queue<byte> rx = new Queue<byte>();
        private EventWaitHandle rxEvent;

        public bool IsOpen
        {
            get { return adapter != null; }
        }

        private static List<FT_DEVICE_INFO_NODE> attached()
        {
            string file = Environment.GetEnvironmentVariable(AdaptersSetting);
            string[] lines = string.IsNullOrEmpty(file) ? new[] { DefaultAdapter } : (File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
            List<FT_DEVICE_INFO_NODE> list = new List<FT_DEVICE_INFO_NODE>();
            lock (registryLock)
            {
                foreach (string line in lines)
                {
                    string[] f = line.Split(';');
                    if (f.Length < 2 || f[0].Trim() == "")
                        continue;
                    string serial = f[0].Trim();
                    Adapter a;
                    if (!adapters.TryGetValue(serial, out a))
                        adapters[serial] = a = new Adapter(serial, adapters.Count + 1);
                    a.BusAddresses = f.Length > 2 ? f[2].Split(',').Where(s => s.Trim() != "").Select(s => int.Parse(s.Trim())).ToList() : new List<int>();
                    list.Add(new FT_DEVICE_INFO_NODE { SerialNumber = serial, Description = f[1].Trim() });
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike the driver, which counts adapters it actually sees, this stub counts the lines of
        /// the adapters file.
        /// </summary>
        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)attached().Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            List<FT_DEVICE_INFO_NODE> list = attached();
            if (devicelist.Length < list.Count)
                return FT_STATUS.FT_INVALID_PARAMETER;
            list.CopyTo(devicelist);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (!attached().Any(n => n.SerialNumber == serialnumber))
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            lock (registryLock)
            {
                Adapter a = adapters[serialnumber];
                if (a.Open)
                    return FT_STATUS.FT_DEVICE_NOT_OPENED;
                a.Open = true;
                adapter = a;
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            lock (registryLock)
            {
                if (adapter == null)
                    return FT_STATUS.FT_INVALID_HANDLE;
                adapter.Open = false;
                adapter = null;
            }
            return FT_STATUS.FT_OK;
        }

        private FT_STATUS opened()
        {
            return adapter != null ? FT_STATUS.FT_OK : FT_STATUS.FT_INVALID_HANDLE;
        }

        /// <summary>
        /// These setters ignore their arguments in this stub and only report whether the adapter is
        /// open; the real FTDI class configures the device.
        /// </summary>
        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) { return opened(); }
        public FT_STATUS SetBaudRate(uint BaudRate) { return opened(); }
        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) { return opened(); }
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) { return opened(); }
        public FT_STATUS SetLatency(byte Latency) { return opened(); }

        /// <summary>
        /// The real driver signals the handle on the events in the mask; this stub ignores the
        /// mask, keeps the handle even when the adapter is not open, and signals it only after a
        /// Write that produced a reply.
        /// </summary>
        public FT_STATUS SetEventNotification(uint eventmask, EventWaitHandle eventhandle)
        {
            rxEvent = eventhandle;
            return opened();
        }

        public FT_STATUS GetEventType(ref uint EventType)
        {
            lock (rx)
                EventType = rx.Count > 0 ? FT_EVENTS.FT_EVENT_RXCHAR : 0;
            return opened();
        }

        /// <summary>
        /// The real method reports the device's overrun, parity, framing and break bits; this stub
        /// always reports 0, so no line error ever shows.
        /// </summary>
        public FT_STATUS GetLineStatus(ref byte LineStatus)
        {
            LineStatus = 0;
            return opened();
        }

        public FT_STATUS Purge(uint purgemask)
        {
            if ((purgemask & FT_PURGE.FT_PURGE_RX) != 0)
                lock (rx)
                    rx.Clear();
            return opened();
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            lock (rx)
                RxQueue = (uint)rx.Count;
            return opened();
        }

        /// <summary>
        /// The real Read waits up to the read timeout for the requested bytes; this stub returns at
        /// once with whatever is queued, possibly none.
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            lock (rx)
                while (numBytesRead < numBytesToRead && numBytesRead < dataBuffer.Length && rx.Count > 0)
                    dataBuffer[numBytesRead++] = rx.Dequeue();
            return opened();
        }

        /// <summary>
        /// The real Write only sends bytes, and any reply comes later from the hardware; this stub
        /// answers at once, from a simulated bus when the first byte is 0xF0 and from the text
        /// console otherwise, and queues the reply before returning.
        /// </summary>
        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            Adapter a = adapter;
            if (a == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            byte[] written = dataBuffer.Take(numBytesToWrite).ToArray();
            byte[] answer = written.Length > 0 && written[0] == 0xF0 ? a.Bus(written) : a.Console(written);
            numBytesWritten = (uint)written.Length;
            if (answer != null && answer.Length > 0)
            {
                lock (rx)
                    foreach (byte b in answer)
                        rx.Enqueue(b);
                if (rxEvent != null)
                    rxEvent.Set();
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// One adapter: its network interface console and the devices on its bus.
        /// </summary>
        private sealed class Adapter
        {
            public bool Open;
            public List<int> BusAddresses = new List<int>();

            private readonly int number;
            private readonly string mac;
            private readonly StringBuilder line = new StringBuilder();
            private bool dhcp = true;
            private bool autoIp = true;
            private string ip, netmask, gateway;
            // Data last written per device, command and address bytes.
            private readonly Dictionary<string, byte[]> functionData = new Dictionary<string, byte[]>();

            public Adapter(string serial, int number)
            {
                this.number = number;
                mac = string.Format("00:1E:C0:00:{0:X2}:{1:X2}", (number >> 8) & 0xFF, number & 0xFF);
                linkLocal();
            }

            private void linkLocal()
            {
                ip = string.Format("169.254.{0}.{1}", (number >> 8) & 0xFF, number & 0xFF);
                netmask = "255.255.0.0";
                gateway = "0.0.0.0";
            }

            public byte[] Console(byte[] written)
            {
                StringBuilder answer = new StringBuilder();
                foreach (char c in Encoding.ASCII.GetString(written))
                {
                    if (c == '\n')
                    {
                        answer.Append(command(line.ToString().Trim()));
                        line.Clear();
                    }
                    else if (c != '\r')
                        line.Append(c);
                }
                return Encoding.ASCII.GetBytes(answer.ToString());
            }

            private string command(string cmd)
            {
                if (cmd == "")
                    return "\r\n>";
                string[] args = cmd.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string reply;
                if (cmd == "version")
                    reply = "CZ-NET firmware v1.4.2\r\n";
                else if (cmd == "ipcfg")
                    reply = string.Format("MAC Address: {0}\r\nDHCP: {1}\r\nAUTOIP: {2}\r\nIPv4 Address: {3}\r\nNetmask: {4}\r\nGateway: {5}\r\n",
                        mac, dhcp ? "yes" : "no", autoIp ? "yes" : "no", ip, netmask, gateway);
                else if (cmd == "ipcfg dhcp auto" || cmd == "ipcfg auto")
                {
                    dhcp = args.Length == 3;
                    autoIp = true;
                    linkLocal();
                    reply = "";
                }
                else if (args.Length == 4 && args[0] == "ipcfg")
                {
                    dhcp = autoIp = false;
                    ip = args[1];
                    netmask = args[2];
                    gateway = args[3];
                    reply = "";
                }
                else
                    reply = "Unknown command\r\n";
                return cmd + "\r\n" + reply + ">";
            }

            public byte[] Bus(byte[] written)
            {
                List<byte> frame = new List<byte>();
                for (int i = 1; i < written.Length; i++)
                {
                    if (written[i] == 0xFF && i + 1 < written.Length)
                        frame.Add(written[++i] == 0x00 ? (byte)0xF0 : (byte)0xFF);
                    else
                        frame.Add(written[i]);
                }
                if (frame.Count < 5)
                    return null;
                byte device = frame[0], command = frame[2], msb = frame[3], lsb = frame[4];
                int count = frame[1] == 0 ? 256 : frame[1];
                byte[] data = frame.Skip(5).Take(count).ToArray();
                if (!BusAddresses.Contains(device))
                    return null;

                byte[] reply;
                if (command == 0x20)
                    reply = new byte[] { 0x10, (byte)device, 2, 5 };
                else if (command == 10)
                {
                    if (data.Length == 0 || !functionData.TryGetValue(key(device, data[0], msb, lsb), out reply))
                        reply = new byte[0];
                }
                else
                {
                    functionData[key(device, command, msb, lsb)] = data;
                    reply = new byte[0];
                }

                List<byte> answer = new List<byte>();
                foreach (byte b in reply.Concat(new[] { device }))
                {
                    if (b == 0xF0 || b == 0xFF)
                        answer.AddRange(new byte[] { 0xFF, (byte)(b == 0xF0 ? 0x00 : 0x01) });
                    else
                        answer.Add(b);
                }
                answer.Add(0xF0);
                return answer.ToArray();
            }

            private static string key(byte device, byte function, byte msb, byte lsb)
            {
                return string.Format("{0}:{1}:{2}:{3}", device, function, msb, lsb);
            }
        }
    }
}
