using Calderix.Communication;
using Calderix.Communication.Commands;
using Calderix.Communication.Types;
using Xunit;

namespace Calderix.Tests
{
    public class SlipTests
    {
        [Fact]
        public void SetRelaisSendsTheRelaisFunction()
        {
            Relais relais = new Relais(1, 3);
            relais.Function = 2;
            relais.Time = 500;

            SetRelais package = new SetRelais(relais);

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

            Assert.Equal(13, status.Ping);
        }
    }
}
