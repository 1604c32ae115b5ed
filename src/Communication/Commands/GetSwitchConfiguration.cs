/*
 * Builds a read of one switch configuration. The switch number takes the same base position as in
 * SetSwitchConfiguration, and 0xAB, that setter's function code, comes last. The overload takes
 * the number from DspAddrMsb.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class GetSwitchConfiguration : DataPackage
	{
		public GetSwitchConfiguration(int deviceAddr, int number, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_READ_FUNCTION_DATA, number, 0, 0xAB, retry, send_id)
		{
			Priority = CalteZaPriority.Normal;
			decoder = typeof(DecodedSwitchConfiguration);
		}

		public GetSwitchConfiguration(SwitchConfiguration switchConfiguration, int retry = 2, int send_id = 0)
			: this(
                switchConfiguration.DeviceAddr,
                switchConfiguration.DspAddrMsb,
				retry, send_id)
		{ }
	}
}
