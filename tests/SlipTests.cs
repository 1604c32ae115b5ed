/*
 * Checks the bytes built for relays, gates, filters, routing and dynamics, readback sends on a
 * CalderixCom with no node, ping averaging in ComDeviceStatusControl, and how a status reply
 * prints.
 */
using Calderix.Communication;
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using Xunit;

namespace Calderix.Tests
{
    public class SlipTests
    {
        [Fact]
        public void AmpGainAndAmpPowerReadbackIsSent()
        {
            // With no calteza.xml and discovery off this CalderixCom has no node and drops the
            // packages, but Send still builds them through the readback handler.
            CalderixCom com = new CalderixCom("SlipTests", false);
            AmpGain gain = new AmpGain(1, 2, 0, 3.0);
            AmpPower power = new AmpPower(1, 2, 0, 100);
            gain.StartReadback();
            power.StartReadback();

            // Passing means only that building and dropping the readback packages throws nothing;
            // no bytes are checked.
            Assert.Null(Record.Exception(() => com.Send(gain, 2)));
            Assert.Null(Record.Exception(() => com.Send(power, 2)));
        }

        [Fact]
        public void SetRelaisSendsTheRelaisFunction()
        {
            Relais relais = new Relais(1, 3);
            relais.Function = 2;
            relais.Time = 500;

            SetRelais package = new SetRelais(relais);

            // The second constructor argument, 3, goes into Addr_msb and Function into Addr_lsb,
            // while Time's 500 is sent big-endian as 0x01F4.
            Assert.Equal(3, package.Addr_msb);
            Assert.Equal(2, package.Addr_lsb);
            Assert.Equal(new byte[] { 0x01, 0xF4 }, package.Data);
        }

        [Fact]
        public void PingIsTheAverageOfTheLastTenPings()
        {
            ComDeviceStatusControl status = new ComDeviceStatusControl(new DeviceInfo(1, 0x1230, 0, 0, 0), null);
            status.SetOnline();

            // The first ping drops out of the ten-ping window when the eleventh arrives.
            status.NewPing(100);
            for (int i = 0; i < 9; i++)
                status.NewPing(10);
            status.NewPing(40);

            // The window holds nine pings of 10 and the 40, so the average is 130 / 10 = 13.
            Assert.Equal(13, status.Ping);
        }

        [Fact]
        public void NegativeValuesAreSentAsTwosComplement()
        {
            // Each -6.0 becomes -60 tenths, 0xFFC4 in 16-bit two's complement; -3.5 gives 0xFFDD,
            // -10.5 0xFF97 and -2.0 0xFFEC, while the filter's 1000 and 0.7 go out as 0x03E8 and
            // 7.
            Assert.Equal(new byte[] { 0xFF, 0xC4, 1 }, new SetGate(1, 1, -6.0, 1).Data);
            Assert.Equal(new byte[] { 0xFF, 0xC4, 1 }, new SetDynamicGain(1, 1, 1, -6.0).Data);
            Assert.Equal(new byte[] { 0x03, 0xE8, 0x00, 0x07, 0xFF, 0xC4, 1 }, new SetFilter(1, 1, 1, 1000, 0.7, -6.0, 1).Data);
            Assert.Equal(new byte[] { 0xFF, 0xDD, 1 }, new SetRouting(1, 1, 1, -3.5, 1).Data);
            Assert.Equal(new byte[] { 0xFF, 0x97, 0xFF, 0xC4, 0xFF, 0xEC, 1 }, new SetDynamic(1, 1, -10.5, -6.0, -2.0, 1).Data);
        }

        [Fact]
        public void StatusFunctionFiveIsPrintedAsFlags()
        {
            ReadStatus sent = new ReadStatus(1, 5, 0, 0);

            // A status read of function 5 prints its single reply byte in hex as flags.
            Assert.Equal("Flags: 0x0A", new DecodedStatus(new ReceivedDataPackage(sent, new byte[] { 0x0A })).ToString());
        }
    }
}
