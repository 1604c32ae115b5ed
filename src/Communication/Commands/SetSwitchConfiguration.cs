/*
 * Builds a high-priority write of one switch's configuration with function 0xAB, the switch number
 * in the base position GetSwitchConfiguration uses, and four payload bytes: close command, close
 * value, open command, open value. Each is cast to byte, so 256 is sent as 0.
 */
using Calderix.Communication.Types;

namespace Calderix.Communication.Commands
{
	public class SetSwitchConfiguration : DataPackage
	{
		public SetSwitchConfiguration(int deviceAddr, int number, int closeCommand, int closeValue, int openCommand, int openValue, int retry = 2, int send_id = 0)
			: base(deviceAddr, 0xAB, number, 0, 0, retry, send_id)
		{
			Priority = CalteZaPriority.High;
			data = new byte[4] { (byte)closeCommand, (byte)closeValue, (byte)openCommand, (byte)openValue };
		}

		public SetSwitchConfiguration(SwitchConfiguration switchConfiguration, int retry = 2, int send_id = 0)
			: this(
				switchConfiguration.DeviceAddr,
				switchConfiguration.DspAddrMsb,
				switchConfiguration.CloseCommand,
				switchConfiguration.CloseValue,
				switchConfiguration.OpenCommand,
				switchConfiguration.OpenValue,
				retry, send_id)
		{ }
	}
}
