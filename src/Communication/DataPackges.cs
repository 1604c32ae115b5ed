/*
 * Defines the outgoing and incoming message records of the communication layer. DataPackage holds
 * one frame to send: device address, command, two address bytes, a payload of at most 256 bytes, a
 * timeout, a retry counter, a send id and an optional decoder type. Every constructor funnels into
 * initialize, which narrows the int arguments to bytes. ReceivedDataPackage pairs the reply bytes
 * with the sent package's identity. Carrying the decoder type this way lets DataReceivedEventArgs
 * pick the right decoder.
 */
using System;
using System.Text;
using System.Threading;

namespace Calderix.Communication
{
    public  abstract class DataPackage
    {
        private byte deviceAddr;
        protected byte addr_msb;
        protected byte addr_lsb;
        protected byte command;
        protected byte[] data;
        /// <summary>
        /// Default timeout for every package; subclasses may overwrite it.
        /// </summary>
        protected int timeout = 400;
        /// <summary>
        /// Zero means no id has been assigned yet; SetNewSendId relies on this.
        /// </summary>
        private int send_id;
        /// <summary>
        /// Counted down by CheckRetry. Zero means no attempts are left, and a negative value allows
        /// unlimited retries.
        /// </summary>
        private int retry;
        /// <summary>
        /// Set to null in initialize, so only a subclass can supply one. It is copied into
        /// ReceivedDataPackage, and DataReceivedEventArgs instantiates it.
        /// </summary>
        protected  Type decoder;


        public CalteZaPriority Priority;


        // repeat the message after (repeatTime sec.) * -1 if repeatTime is 0 then the message will send only one time if repeatTime is deleted then standard Time for Send Repeat will be used
        protected int repeatTime;

        public long Timestamp;

        protected int sleepTime;



        public int Timeout { get { return this.timeout; } }
        public int RepeatTime { get { return this.repeatTime; } }
        public int SleepTime { get { return this.sleepTime; } }


        /// <summary>
        /// With repeatTime at 0, CheckRetry no longer returns false early and falls back to the
        /// retry counter.
        /// </summary>
        public void DisableRepeat()
        {
            this.repeatTime = 0;
        }


        /// <summary>
        /// Each (byte) cast keeps only the low 8 bits, so an address of 300 becomes 44. A null
        /// payload is accepted; only payloads longer than 256 bytes throw.
        /// </summary>
        private void initialize(int deviceAddr, int command, int addr_msb, int addr_lsb, byte[] data, int send_id, int retry)
        {
            this.deviceAddr = (byte)deviceAddr;
            this.command = (byte)command;
            this.addr_msb = (byte)addr_msb;
            this.addr_lsb = (byte)addr_lsb;
            this.data = data;
            this.send_id = send_id;
            this.retry = retry;
            this.decoder = null;

            if ( data != null )
            {
                if ( data.Length > 256 )
                {
                    throw new Exception("FDCP version 1.0 max data length is 256 byte");
                }

            }

        }



        /// <summary>
        /// Reports whether another attempt is allowed and uses one up. A positive repeatTime always
        /// gives false. Starting at retry 2, calls return true (1 left), true (0 left), then false.
        /// At -1, the count drops to -2 and is clamped back to -1, so it returns true forever.
        /// </summary>
        public bool CheckRetry()
        {
            if ( repeatTime > 0 )
            {
                return false;
            }

            bool ret = true;

            if ( retry == 0 )
            {
                ret = false;
            }
            else
            {
                retry--;
                if (retry < 0)
                {
                    retry = -1; // any times failed
                }
            }

            return ret;

        }


        public byte DeviceAddr
        {
            get
            {
                return this.deviceAddr;
            }
        }

        public byte Addr_msb
        {
            get
            {
                return this.addr_msb;
            }
        }

        public byte Addr_lsb
        {
            get
            {
                return this.addr_lsb;
            }
        }


        public byte Command
        {
            get
            {
                return this.command;
            }
        }

        public byte [] Data
        {
            get
            {
                return this.data;
            }
        }


        public int SendId
        {
            get
            {
                return this.send_id;
            }
        }


        /// <summary>
        /// create data package
        /// </summary>
        /// <param name="deviceAddr">device address</param>
        /// <param name="command">command / talkback</param>
        /// <param name="addr_msb">target msb</param>
        /// <param name="addr_lsb">address lsb</param>
        /// <param name="data">byte array data</param>
        /// <param name="retry">number of retries</param>
        public DataPackage(int deviceAddr, int command, int addr_msb, int addr_lsb, byte[] data, int retry, int send_id)
        {
            // initialize takes send_id before retry, the reverse of this constructor's parameter
            // order.
            initialize( deviceAddr, command, addr_msb, addr_lsb, data, send_id, retry );
        }

        /// <summary>
        /// create data package
        /// </summary>
        /// <param name="deviceAddr">device address</param>
        /// <param name="command">command / talkback</param>
        /// <param name="addr_msb">target msb</param>
        /// <param name="addr_lsb">address lsb</param>
        /// <param name="data">dataa</param>
        /// <param name="retry">number of retries</param>
        public DataPackage(int deviceAddr, int command, int addr_msb, int addr_lsb, byte data, int retry, int send_id)
        {
            // The single byte is wrapped in a one-element payload array.
            byte [] d = new byte[1];
            d[0] = data;
            initialize(deviceAddr, command, addr_msb, addr_lsb, d, send_id, retry);
        }

        /// <summary>
        /// create data package
        /// </summary>
        /// <param name="deviceAddr">device address</param>
        /// <param name="command">command / talkback</param>
        /// <param name="data">data</param>
        /// <param name="retry">number of retries</param>
        public DataPackage(int deviceAddr, int command, byte data, int retry, int send_id)
        {
            byte [] d = new byte[1];
            d[0] = data;
            // Both address bytes are zero for this form.
            initialize(deviceAddr, command, 0, 0, d, send_id, retry);
        }

        /// <summary>
        /// create data package
        /// </summary>
        /// <param name="deviceAddr">device address</param>
        /// <param name="command">command / talkback</param>
        /// <param name="retry">number of retries</param>
        public DataPackage(int deviceAddr, int command, int retry, int send_id)
        {
            // The payload is one zero byte, not null or empty, so Data always has length 1 here.
            byte [] d = new byte[1];
            d[0] = 0;
            initialize(deviceAddr, command, 0, 0, d, send_id, retry);
        }

        /// <summary>
        /// A send id can be set only once. Any call made while the id is non-zero throws, and
        /// setting 0 leaves it assignable.
        /// </summary>
        public void SetNewSendId(int sendId)
        {
            if ( this.send_id == 0 )
            {
                this.send_id = sendId;
            }
            else
            {
                throw new Exception("Can't change send id!");
            }
        }



        public Type Decoder
        {
            get
            {
                return this.decoder;
            }
        }

    }








    public sealed class ReceivedDataPackage
    {
        private int deviceAddr;
        private int send_id;
        private byte[] data;
        private Type decoder;

        private int adr_lsb;
        private int adr_msb;

        private byte[] sentData;


        /// <summary>
        /// Received Data
        /// </summary>
        /// <param name="sentData">Sent Data Package</param>
        /// <param name="data">Received Data</param>
        public ReceivedDataPackage(DataPackage sentData, byte[] data)
        {
            this.deviceAddr = sentData.DeviceAddr;
            this.send_id = sentData.SendId;
            this.data = data;
            this.decoder = sentData.Decoder;
            this.adr_msb = sentData.Addr_msb;
            this.adr_lsb = sentData.Addr_lsb;
            this.sentData = sentData.Data;
        }


        /// <summary>
        /// Received Data
        /// </summary>
        /// <param name="sentData">Sent Data Package</param>
        /// <param name="data">Received Data</param>
        public ReceivedDataPackage(int deviceAddr, int send_id, byte[] data, Type decoder, int adr_msb, int adr_lsb, byte[] sentData)
        {
            this.deviceAddr = deviceAddr;
            this.send_id =send_id;
            this.data = data;
            this.decoder =  decoder;
            this.adr_msb = adr_msb;
            this.adr_lsb = adr_lsb;
            this.sentData = sentData;
        }



        /// <summary>
        /// Received Data
        /// </summary>
        /// <param name="sentData">Sent Data Package</param>
        public ReceivedDataPackage(int deviceAddr, int send_id, Type decoder, int adr_msb, int adr_lsb, byte[] sentData)
        {
            this.deviceAddr = deviceAddr;
            this.send_id =send_id;
            this.data = null;
            this.decoder =  decoder;
            this.adr_msb = adr_msb;
            this.adr_lsb = adr_lsb;
            this.sentData = sentData;
        }




        public int DeviceAddr
        {
            get
            {
                return this.deviceAddr;
            }
        }

        public int ADR_LSB
        {
            get
            {
                return this.adr_lsb;
            }
        }

        public int ADR_MSB
        {
            get
            {
                return this.adr_msb;
            }
        }

        public int SendId
        {
            get
            {
                return this.send_id;
            }
        }

        public byte [] Data
        {
            get
            {
                return this.data;
            }
        }


         public Type Decoder
        {
            get
            {
                return this.decoder;
            }
        }


        public byte [] SentData
        {
            get
            {
                return this.sentData;
            }
        }

    }
}
