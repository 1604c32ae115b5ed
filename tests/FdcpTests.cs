using Calderix.Communication;
using Xunit;

namespace Calderix.Tests
{
    public class FdcpTests
    {
        [Fact]
        public void SendEscapesReservedBytes()
        {
            byte[] frame = new Fdcp().Send(1, 2, 0x84, 0xF0, 1, new byte[] { 0xFF, 0x05 });
            Assert.Equal(new byte[] { 0xF0, 1, 2, 0x84, 0xFF, 0x00, 1, 0xFF, 0x01, 0x05 }, frame);
        }
    }
}
