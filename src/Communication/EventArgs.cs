/*
 * Event argument classes raised by the communication layer. Most of them copy only the device
 * address, send id, status or message they need. DataReceivedEventArgs does more: it decodes the
 * received package immediately by creating an instance of the package's decoder type through
 * reflection. NewDeviceCheckEventArgs is the only one whose public fields can be written by
 * handlers.
 */
using System;
using System.Text;

using Calderix.Communication.Types;

namespace Calderix.Communication
{
    public sealed class DataReceivedEventArgs : EventArgs
    {
        private ReceivedDataPackage data;
        private DecodedDataPackge decodedData;

        /// <summary>
        /// A null data argument fails at data.Decoder before any decoding happens.
        /// </summary>
        public DataReceivedEventArgs(ReceivedDataPackage data)
        {
            this.data = data;

            // Used when the package carries no decoder type of its own.
            Type decoder = typeof( DecodedDataPackge);

            if ( data.Decoder != null )
            {
                decoder = data.Decoder;
            }

            // create and initialize an instance of decoder
            this.decodedData = (DecodedDataPackge)Activator.CreateInstance(decoder, 
                new object[] { this.data });
        }


        public ReceivedDataPackage Data
        {
            get
            {
                return this.data;
            }
        }

        public DecodedDataPackge DecodedData
        {
            get
            {
                return this.decodedData;
            }
        }


        /// <summary>
        /// Text comes entirely from the decoder's own ToString.
        /// </summary>
        public override string ToString()
        {
            return decodedData.ToString();
        }
    }




    public sealed class NewDeviceEventArgs : EventArgs
    {
        private ComDeviceStatus status;

        public NewDeviceEventArgs(ComDeviceStatus deviceStatus)
        {
            this.status = deviceStatus;
        }


        public ComDeviceStatus DeviceStatus
        {
            get
            {
                return this.status;
            }
        }

        public override string ToString()
        {
            // X4 prints the class as at least four uppercase hex digits, for example 418 as
            // "01A2".
            return string.Format("New device {0} available {1:X4}", status.DeviceAddr, status.DeviceClassWithHw);
        }
    }


    /// <summary>
    /// Starts with ReplaceDevice null and OK true. Handlers can change these fields to pass a
    /// result back to whoever raised the event.
    /// </summary>
    sealed class NewDeviceCheckEventArgs : EventArgs
    {
        private ComDeviceStatus status;

        public ComDevice ReplaceDevice = null;

        public bool OK = true;

        public NewDeviceCheckEventArgs( ComDeviceStatus deviceStatus )
        {
            this.status = deviceStatus;
        }


        public ComDeviceStatus DeviceStatus
        {
            get
            {
                return this.status;
            }
        }

        public override string ToString()
        {
            return string.Format("New device {0} available {1:X4}", status.DeviceAddr, status.DeviceClassWithHw);
        }
    }



    public sealed class DataCanceledEventArgs : EventArgs
    {
        private int send_id;
        private int deviceAddr;



        /// <summary>
        /// Only the id and address are copied; the package itself is not kept.
        /// </summary>
        public DataCanceledEventArgs(DataPackage pkg)
        {
            this.send_id = pkg.SendId;
            this.deviceAddr = pkg.DeviceAddr;
        }


        public int SendId
        {
            get
            {
                return send_id;
            }
        }

        public int DeviceAddr
        {
            get
            {
                return deviceAddr;
            }
        }


        public override string ToString()
        {
            return "No acknowledge from device " + DeviceAddr;
        }
    }


    public sealed class DataSkippedEventArgs : EventArgs
    {
        private int send_id;
        private int deviceAddr;



        /// <summary>
        /// Same snapshot as DataCanceledEventArgs; only the event it is raised with differs.
        /// </summary>
        public DataSkippedEventArgs(DataPackage pkg)
        {
            send_id = pkg.SendId;
            deviceAddr = pkg.DeviceAddr;
        }


        public int SendId
        {
            get
            {
                return send_id;
            }
        }

        public int DeviceAddr
        {
            get
            {
                return deviceAddr;
            }
        }


        public override string ToString()
        {
            return "DataPackge skipped for device " + DeviceAddr;
        }
    }

    public sealed class DataTimeoutEventArgs : EventArgs
    {
        private int send_id;
        private int deviceAddr;



        /// <summary>
        /// Copies the id and address at construction, so later changes to the package do not show
        /// here.
        /// </summary>
        public DataTimeoutEventArgs(DataPackage pkg)
        {
            send_id = pkg.SendId;
            deviceAddr = pkg.DeviceAddr;
        }


        public int SendId
        {
            get
            {
                return send_id;
            }
        }

        public int DeviceAddr
        {
            get
            {
                return deviceAddr;
            }
        }


        public override string ToString()
        {
            return "DataPackge has timeout on device " + DeviceAddr;
        }
    }

    public sealed class CollisionEventArgs : EventArgs
    {
        private int deviceAddr;

        public CollisionEventArgs(int deviceAddr)
        {
            this.deviceAddr = deviceAddr;
        }



        public int DeviceAddr
        {
            get
            {
                return deviceAddr;
            }
        }

        public override string ToString()
        {
            return "Framing error, current device is " + DeviceAddr;
        }
    }


    public sealed class NotificationEventArgs : EventArgs
    {
        private string message;
        private NotificationType type;

        public NotificationEventArgs( string message, NotificationType type )
        {
            this.message = message;
            this.type = type;
        }



        public string Message
        {
            get
            {
                return message;
            }
        }

        public NotificationType Type
        {
            get
            {
                return type;
            }
        }


        public override string ToString()
        {
            return message;
        }
    }


    public class NodeChangedEventArgs : EventArgs
    {
        ComNode comNode;

        public NodeChangedEventArgs(ComNode comNode)
        {
            this.comNode = comNode;
        }

        public ComNode Node
        {
            get
            {
                return comNode;
            }
        }
    }




    class OfflineDeviceQueryEventArgs : EventArgs
    {
        private int deviceAddr;

        /// <summary>
        /// OfflineNode.scan creates one of these for each device it queries.
        /// </summary>
        public OfflineDeviceQueryEventArgs(int deviceAddr )
        {
            this.deviceAddr = deviceAddr;
        }

        public int DeviceAddr
        {
            get
            {
                return deviceAddr;
            }
        }

    }




}
