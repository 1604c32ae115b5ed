/*
 * Builds a position-sensor write addressed by the given high and low bytes, sending the signed
 * angle as a two-byte word, high byte first.
 */
namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set the Position Sensor
    /// </summary>
    public class SetPositionSensor : DataPackage
    {
        public SetPositionSensor(int deviceAddr, int msb, int lsb, short angle, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_POSITION_SENSOR, msb, lsb, 0, retry, send_id)
        {
            SIGNED_WORD w = new SIGNED_WORD();

            data = new byte[2];
            w.Word = angle;
            data[0] = w.H;
            data[1] = w.L;
        }
    }
}
