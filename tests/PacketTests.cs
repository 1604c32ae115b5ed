/*
 * Exercises packet building and decoding with no device attached. A Volume's handler types are
 * instantiated by reflection and their bytes checked, and replies are decoded through
 * DataReceivedEventArgs. Fdcp framing is traced byte by byte in both directions. Further tests
 * cover copies, the Controls status id and a Filter's switch under its master.
 */
using System;
using System.Collections.Generic;
using Calderix.Communication;
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using Xunit;

namespace Calderix.Tests
{
    public class PacketTests
    {
        [Fact]
        public void VolumeSetPacketAndReadbackReplyRoundTrip()
        {
            Volume volume = new Volume(5, 2, 0, -6.5, true, false);

            DataPackage set = (DataPackage)Activator.CreateInstance(volume.Handler, new object[] { volume, 2, 0 });
            Assert.IsType<SetVolume>(set);
            Assert.Equal(new byte[] { 5, FunctionCodes.DA_VOLUME, 2, 1 }, new[] { set.DeviceAddr, set.Command, set.Addr_msb, set.Addr_lsb });
            // The first two bytes are the gain in tenths of a dB as 16-bit two's complement: -6.5
            // gives -65, which is 0xFFBF.
            Assert.Equal(new byte[] { 0xFF, 0xBF, 1 }, set.Data);

            DataPackage get = (DataPackage)Activator.CreateInstance(volume.ReadbackHandler, new object[] { volume, 2, 0 });
            // A read is a separate command whose first data byte names the function being read.
            Assert.Equal(new byte[] { FunctionCodes.DA_READ_FUNCTION_DATA, FunctionCodes.DA_VOLUME }, new[] { get.Command, get.Data[0] });

            // The reply payload reuses the set packet's data, so decoding must return the values
            // that were set.
            DataReceivedEventArgs reply = new DataReceivedEventArgs(new ReceivedDataPackage(get, set.Data));
            DecodedVolume decoded = Assert.IsType<DecodedVolume>(reply.DecodedData);
            Assert.True(decoded.DataValid);
            Assert.Equal(-6.5, decoded.Volume.Gain);
            Assert.True(decoded.Volume.On);
            Assert.Equal(2, decoded.Volume.DspAddrMsb);
            Assert.Equal("-6.5dB on=true inv=false", reply.ToString());
        }

        [Fact]
        public void VolumeReplyOfWrongLengthIsInvalid()
        {
            // Two bytes are fewer than the three a volume reply carries above, so decoding marks
            // the data invalid without throwing.
            DataReceivedEventArgs reply = new DataReceivedEventArgs(new ReceivedDataPackage(new GetVolume(5, 2), new byte[] { 0, 0 }));
            Assert.False(reply.DecodedData.DataValid);
        }

        [Fact]
        public void FdcpSendEscapesReservedBytes()
        {
            byte[] frame = new Fdcp().Send(1, 2, 0x84, 0xF0, 1, new byte[] { 0xFF, 0x05 });
            // Traced: 0xF0 opens the frame, the arguments follow in order, and reserved bytes
            // among them are escaped, 0xF0 as 0xFF 0x00 and 0xFF as 0xFF 0x01, while 0x05 passes
            // unchanged.
            Assert.Equal(new byte[] { 0xF0, 1, 2, 0x84, 0xFF, 0x00, 1, 0xFF, 0x01, 0x05 }, frame);
        }

        [Fact]
        public void FdcpFeedJoinsChunksAndUnescapesReply()
        {
            Fdcp fdcp = new Fdcp();
            FdcpAcknowledgeEventArgs ack = null;
            fdcp.OnAcknowledge += (s, e) => ack = e;

            // This chunk ends on the escape byte 0xFF, so no acknowledge may fire until the next
            // chunk completes the pair.
            fdcp.Feed(new byte[] { 0xF0, 0x12, 0xFF });
            Assert.Null(ack);
            fdcp.Feed(new byte[] { 0x00, 0xFF, 0x01, 7, 0xF0 });

            // The byte just before the closing 0xF0 is the remote address; the unescaped bytes
            // before it become ReceivedBytes.
            Assert.Equal(7, ack.RemoteAddr);
            Assert.Equal(new byte[] { 0x12, 0xF0, 0xFF }, ack.ReceivedBytes);
        }

        [Fact]
        public void FdcpSendResetsPartialReply()
        {
            Fdcp fdcp = new Fdcp();
            FdcpAcknowledgeEventArgs ack = null;
            fdcp.OnAcknowledge += (s, e) => ack = e;

            // These bytes come with no frame start; after Send, {3, 0xF0} alone reads as an empty
            // reply from address 3, so the stray bytes are gone.
            fdcp.Feed(new byte[] { 0x55, 0x66 });
            fdcp.Send(3, 1, 0x20, 0, 0, new byte[] { 1 });
            fdcp.Feed(new byte[] { 3, 0xF0 });

            Assert.Equal(3, ack.RemoteAddr);
            Assert.Empty(ack.ReceivedBytes);
        }

        [Fact]
        public void FdcpFeedRaisesEveryFrameOfAChunk()
        {
            Fdcp fdcp = new Fdcp();
            List<int> from = new List<int>();
            fdcp.OnAcknowledge += (s, e) => from.Add(e.RemoteAddr);

            // The middle 0xF0 both closes the first frame and opens the second, so one Feed raises
            // two acknowledges in order.
            fdcp.Feed(new byte[] { 0xF0, 0x11, 1, 0xF0, 0x22, 2, 0xF0 });

            Assert.Equal(new[] { 1, 2 }, from);
        }

        [Fact]
        public void SpeakerPresetTakesOnlyItsOwnPresetData()
        {
            byte[] preset = new byte[256];
            preset[20] = 3;

            Assert.Equal(3, new WriteSpeakerPreset(1, 3, preset).Addr_lsb);
            // Assert.Throws checks the exact type, so asking for preset 4 while index 20 holds 3
            // must throw a plain Exception.
            Assert.Throws<Exception>(() => new WriteSpeakerPreset(1, 4, preset));
        }

        [Fact]
        public void CopiesKeepTheirTargetAndSettings()
        {
            Volume mic = new Volume(5, 2, 0, -6.5, true, false, true);
            Volume copy = new Volume(mic);
            // After a readback Load the copy still addresses mic's element and keeps Phantom true.
            copy.Load(new Volume(5, 2, 0, -6.5, 129), DataTypeNewDataEventTrigger.Readback);
            Assert.True(copy.SameElement(mic));
            Assert.True(copy.Phantom);

            Assert.Equal(900, new SystemDelay(new SystemDelay(1, 1, 1, 900, true, 1000)).Delay);
        }

        [Fact]
        public void ControlsStatusKeepsTheWorstFinding()
        {
            Controls controls = new Controls(1);
            controls.SetNumAmpChannels(2);
            controls.Enable48VCheck(true);

            // All amp channels true gives id 1 and one false gives 2; the third load changes other
            // readings too but does not lower the id.
            controls.Load(new Controls(1, new[] { true, true }, 65f, new bool[8], 48), DataTypeNewDataEventTrigger.Readback);
            Assert.Equal(1, controls.GetStatusId());
            controls.Load(new Controls(1, new[] { true, false }, 65f, new bool[8], 48), DataTypeNewDataEventTrigger.Readback);
            Assert.Equal(2, controls.GetStatusId());
            controls.Load(new Controls(1, new[] { true, false }, 25f, new bool[8], 35), DataTypeNewDataEventTrigger.Readback);
            Assert.Equal(2, controls.GetStatusId());
        }

        [Fact]
        public void FilterSwitchedOffWhileTheMasterIsOffStaysOff()
        {
            Filter filter = new Filter(1, 1, 1, 1, 1, 1000, 2, 0, true);
            filter.MasterOn = false;

            // The filter remembers being switched off while its master was off, so turning the
            // master back on does not re-enable it.
            filter.On = false;
            filter.MasterOn = true;

            Assert.False(filter.On);
        }
    }
}
