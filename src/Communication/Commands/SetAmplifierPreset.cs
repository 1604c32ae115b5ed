/*
 * Builds a high-priority write of one stored amplifier preset at address 1.nr with a 32-byte
 * payload. The payload holds the preset number, a space-padded name, the gain in tenths and the
 * peak power, each word high byte first.
 */
using System;

namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Set an amplifier preset
    /// </summary>
    public class SetAmplifierPreset : DataPackage
    {
        public SetAmplifierPreset(int deviceAddr, int nr, string name, int pwrPeak, double gain, int retry = 2, int send_id = 0)
            : base(deviceAddr, FunctionCodes.DA_SET_AMPLIFIER_PRESET, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;
            this.addr_msb = 1;
            this.addr_lsb = (byte)nr;

            this.data = new byte[32];

            // Names longer than 16 characters are cut to 16 so they fit in bytes 2 to 17.
            if (name.Length > 16)
            {
                name = name.Substring(0, 16);
            }

            // Bytes 2 to 31 start as spaces, so a short name is padded; byte 1 stays 0.
            for (int i = 2; i < 32; i++)
            {
                data[i] = (byte)' ';
            }

            for (int i = 0; i < name.Length; i++)
            {
                // Each char is cast to a byte, so only its low eight bits are kept.
                data[i + 2] = (byte)name[i];
            }

            // Byte 0 repeats the preset number that is also in the low address byte.
            data[0] = (byte)nr;

            WORD w = new WORD();

            // A gain of 12.3 rounds to 123 and goes out as bytes 0x00, 0x7B in bytes 18 and 19.
            w.Word = (UInt16)Math.Round(gain * 10);
            data[18] = w.H;
            data[19] = w.L;

            // A peak power of 1000 goes out as 0x03, 0xE8 in bytes 20 and 21; bytes 22 to 31 stay
            // spaces.
            w.Word = (UInt16)pwrPeak;
            data[20] = w.H;
            data[21] = w.L;
        }

        public SetAmplifierPreset(Types.AmplifierPreset preset, int retry = 2, int send_id = 0)
            : this(preset.DeviceAddr, preset.Nr, preset.Name, preset.PwrPeak, preset.Gain, retry, send_id)
        {
        }
    }
}
