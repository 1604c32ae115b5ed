/*
 * Builds a precision-signal read addressed channel.index, decoded as DecodedPrecisionSignal, with
 * the io value as the one data byte. The object overload takes all three values from DspAddrMsb,
 * DspAddrLsb and Io.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Read GetSignal Value
    /// </summary>
    public class ReadPrecisionSignal : DataPackage
    {
        public ReadPrecisionSignal(int deviceAddr, int channel, int index, int io, int retry = 2, int send_id = 0)
            : base(deviceAddr, Communication.Commands.FunctionCodes.DA_GET_PRECISION_SIGNAL, retry, send_id)
        {
            this.addr_lsb = (byte)index;
            this.addr_msb = (byte)channel;

            this.data = new byte[1];
            // The cast keeps only io's low eight bits.
            this.data[0] = (byte)io;

            this.decoder = typeof(DecodedPrecisionSignal);
        }

        public ReadPrecisionSignal(Types.PrecisionSignal signal, int retry = 2, int send_id = 0)
            : this(signal.DeviceAddr, signal.DspAddrMsb, signal.DspAddrLsb, signal.Io, retry, send_id)
        {
        }
    }
}
