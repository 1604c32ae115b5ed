/*
 * Frames outgoing commands and splits incoming byte streams for a protocol in which 0xF0 marks a
 * frame boundary and 0xFF starts a two-byte escape. Send resets the receive state, writes 0xF0 and
 * the escaped header and data bytes into the shared buffer, and returns a copy. Feed unescapes
 * incoming chunks into receivedBytes across calls. Each 0xF0 that follows gathered bytes closes a
 * frame and raises OnAcknowledge, with the frame's last byte as RemoteAddr, once the lock is
 * released. Send, Feed and Reset all lock on buf, so their index updates never interleave.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Calderix
{
    namespace Communication
    {
        /// <summary>
        /// Carries one received frame: RemoteAddr is its last unescaped byte and ReceivedBytes
        /// holds the bytes before it.
        /// </summary>
        public sealed class FdcpAcknowledgeEventArgs : EventArgs
        {
            #region Global variables
            public int RemoteAddr;
            public byte[] ReceivedBytes;
            #endregion
        }

        public sealed class Fdcp
        {
            #region Constructor
            public Fdcp()
            {
                // Both arrays hold 600 bytes. Send writes at most 1 + 2 × (5 + 256) = 523 bytes
                // when every byte is escaped, and Feed drops a chunk that would take receiveIndex
                // to 600 or more.
                buf = new byte[600];
                receivedBytes = new byte[600];

                receiveIndex = 0;
                escapePending = false;
            }
            #endregion
            #region Global variables
            /// <summary>
            /// writeIndex is the next free slot in buf during Send; receiveIndex counts the
            /// unescaped bytes of the current incoming frame held in receivedBytes.
            /// </summary>
            private int writeIndex, receiveIndex;
            /// <summary>
            /// Both are set from each completed frame, the byte count without the trailing address
            /// byte and that address byte.
            /// </summary>
            private int receivedBytesCount;
            private int remoteAddr;
            private byte[] buf;
            private byte[] receivedBytes;
            /// <summary>
            /// This is true after a 0xFF, so the next byte is read as an escape code even when it
            /// arrives in the next Feed call.
            /// </summary>
            private bool escapePending;
            public event FdcpAcknowledgeEventHandler OnAcknowledge;
            #endregion

            #region Encode Data Stream
            /// <summary>
            /// Escapes the two reserved values so they never appear raw inside a frame: 0xF0
            /// becomes FF 00, 0xFF becomes FF 01, and every other byte is copied. It advances
            /// writeIndex by one or two and is called only under the buf lock.
            /// </summary>
            private void encode(byte b)
            {
                switch (b)
                {
                    case 0xF0:
                        this.buf[this.writeIndex++] = 0xFF;
                        this.buf[this.writeIndex++] = 0x00;
                        break;
                    case 0xFF:
                        this.buf[this.writeIndex++] = 0xFF;
                        this.buf[this.writeIndex++] = 0x01;
                        break;
                    default:
                        this.buf[this.writeIndex++] = b;
                        break;
                }
            }
            #endregion
            #region Send Data Stream
            /// <summary>
            /// Builds one frame: a raw 0xF0, then the escaped device id, count, command, both
            /// address bytes and the data. For example, device 0x01, count 1, command 0x10, address
            /// 0 and 0, and data 0xF0 give F0 01 01 10 00 00 FF 00.
            /// </summary>
            public byte[] Send(byte deviceId, int dataCount, byte command, byte adr_msb, byte adr_lsb, byte[] data)
            {
                // Delete the global received value holder
                this.Reset();

                byte[] outData = null;

                lock (this.buf)
                {
                    this.writeIndex = 0;
                    buf[writeIndex++] = 0xF0;
                    encode(deviceId);
                    encode((byte)dataCount);
                    encode(command);
                    encode(adr_msb);
                    encode(adr_lsb);

                    // A count of 0 goes out as the byte 0 but means 256 data bytes, so data must
                    // then hold at least 256 entries; for other counts it must hold at least
                    // dataCount.
                    if (dataCount == 0)
                    {
                        // For data count == 256
                        dataCount = 256;
                    }

                    for (int i = 0; i < dataCount; i++)
                    {
                        encode(data[i]);
                    }

                    // A copy is returned, so the next Send into buf cannot change the bytes a
                    // caller already holds.
                    outData = new byte[writeIndex];
                    Array.Copy(this.buf, outData, writeIndex);
                }

                return outData;
            }
            #endregion
            #region Receive data from CalteZaDevice

            // Check for the start sign and end sign of the package
            public void Feed(byte[] received_bytes)
            {
                // Frames completed in this chunk are collected here so their events can be raised
                // after the lock is released.
                List<FdcpAcknowledgeEventArgs> acknowledged = new List<FdcpAcknowledgeEventArgs>();

                lock (this.buf)
                {
                    // A chunk that would take receiveIndex to 600 or more is dropped whole, with
                    // no event and no change to the receive state; for example, 500 held bytes
                    // plus a 100-byte chunk is dropped.
                    if (received_bytes.Length + receiveIndex < 600)
                    {
                        for (int i = 0; i < received_bytes.Length; i++)
                        {
                            if (escapePending)
                            {
                                // An escape code other than 0x00 or 0x01 adds nothing to the frame
                                // but still clears escapePending.
                                switch (received_bytes[i])
                                {
                                    case 0x00:
                                        this.receivedBytes[this.receiveIndex++] = 0xF0;
                                        break;
                                    case 0x01:
                                        this.receivedBytes[this.receiveIndex++] = 0xFF;
                                        break;
                                }
                                this.escapePending = false;
                            }
                            else if (received_bytes[i] == 0xFF)
                            {
                                // The 0xFF itself is not stored; only the byte after it decides
                                // what is added.
                                this.escapePending = true;
                            }
                            else if (received_bytes[i] == 0xF0)
                            {
                                // 0xF0 closes whatever was gathered since the previous one. For
                                // example, five gathered bytes give RemoteAddr from the fifth and
                                // four ReceivedBytes. With nothing gathered, as at the very first
                                // start byte, no event is raised. Every frame of the chunk is
                                // kept.
                                if (this.receiveIndex > 0)
                                {
                                    this.receivedBytesCount = this.receiveIndex - 1;
                                    this.remoteAddr = this.receivedBytes[receivedBytesCount];
                                    this.receiveIndex = 0;

                                    FdcpAcknowledgeEventArgs args = new FdcpAcknowledgeEventArgs();
                                    args.RemoteAddr = this.receivedBytes[receivedBytesCount];
                                    args.ReceivedBytes = new byte[receivedBytesCount];
                                    Array.Copy(this.receivedBytes, args.ReceivedBytes, receivedBytesCount);
                                    acknowledged.Add(args);
                                }
                            }
                            else
                            {
                                // Any byte that is neither 0xF0 nor 0xFF is stored as it is, in
                                // arrival order.
                                this.receivedBytes[receiveIndex++] = received_bytes[i];
                            }
                        }
                    }
                }
                foreach (FdcpAcknowledgeEventArgs args in acknowledged)
                {
                    // Raised after the lock is released, so the handler runs without holding buf's
                    // lock; in the order the frames came.
                    FdcpAcknowledgeEventHandler handler = OnAcknowledge;
                    if (handler != null)
                        handler(this, args);
                }
            }

            #endregion

            #region Reset last received values
            /// <summary>
            /// Drops a partly gathered frame and any pending escape. It takes the same lock as Feed
            /// and Send, so it cannot run in the middle of a chunk; the last completed frame's
            /// count and address are left as they were.
            /// </summary>
            public void Reset()
            {
                lock (this.buf)
                {
                    this.receiveIndex = 0;
                    this.escapePending = false;
                }
            }
            #endregion
        }
    }
}
