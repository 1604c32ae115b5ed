/*
 * Builds a position-sensor read addressed by caller-given high and low bytes with a zero function,
 * decoded as DecodedPositionSensor. SetPositionSensor uses the same code and address with a
 * two-byte angle payload.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Read the Position Sensor
    /// </summary>
    public class GetPositionSensor : DataPackage
    {
        public GetPositionSensor(int deviceAddr, int msb, int lsb, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_POSITION_SENSOR, msb, lsb, 0, retry, send_id)
        {
            decoder = typeof(DecodedPositionSensor);
        }

        /// <summary>
        /// Both address bytes come from the object's DspAddrMsb and DspAddrLsb.
        /// </summary>
        public GetPositionSensor(Types.PositionSensor positionSensor, int retry = 2, int send_id = 0)
            : this(positionSensor.DeviceAddr, positionSensor.DspAddrMsb, positionSensor.DspAddrLsb, retry, send_id)
        {
        }
    }
}
