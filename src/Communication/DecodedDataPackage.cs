/*
 * Turns the raw reply bytes of a ReceivedDataPackage into typed values. The base class keeps the
 * package and a data-type slot and reports invalid until a subclass constructor checks the payload
 * length and decodes it. Each subclass exposes its result through a typed property and a readable
 * ToString. Integers built by shifting treat the first byte as most significant, others are loaded
 * into SIGNED_WORD, and several values are scaled by dividing by 10 or 100.
 */
using Calderix.Communication.Types;
using System;

namespace Calderix.Communication
{
    public class DecodedDataPackge
    {
        protected ReceivedDataPackage dataPackage;
        protected bool dataValid;
        protected DataType dataType;

        public DecodedDataPackge(ReceivedDataPackage pkg)
        {
            dataValid = false;
            dataPackage = pkg;
        }

        /// <summary>
        /// Hex dump of the payload, each byte as "0x" plus two uppercase digits and a trailing
        /// space; bytes 10 and 255 give "0x0A 0xFF ".
        /// </summary>
        public string DataString()
        {
            string s = "";

            foreach (byte b in dataPackage.Data)
            {
                s += "0x" + string.Format("{0:X2}", b) + " ";
            }

            return s;
        }

        public DataType DataType { get { return dataType; } }

        public override string ToString()
        {
            // An empty payload is shown as an acknowledgement.
            if (dataPackage.Data.Length == 0)
            {
                return "Ack";
            }
            else
            {
                return DataString();
            }
        }

        public bool DataValid
        {
            get { return dataValid; }
        }
    }

    public class DecodedControls : DecodedDataPackge
    {
        public DecodedControls(ReceivedDataPackage pkg)
            : base(pkg)
        {
            // Accepts 4- or 5-byte replies; any other length leaves the package invalid with no
            // Controls value.
            if (pkg.Data.Length == 4 || pkg.Data.Length == 5)
            {
                bool[] amps = new bool[8];

                for (int i = 0; i < 8; i++)
                {
                    // A set bit means false, so byte 0 of 0x05 gives amps[0] and amps[2] false and
                    // the other six true. Bit i of byte 3 fills requested the same way.
                    if ((pkg.Data[0] & (byte)Math.Pow(2, i)) == Math.Pow(2, i))
                    {
                        amps[i] = false;
                    }
                    else
                    {
                        amps[i] = true;
                    }
                }

                bool[] requested = new bool[8];
                for (int i = 0; i < 8; i++)
                {
                    if ((pkg.Data[3] & (byte)Math.Pow(2, i)) == Math.Pow(2, i))
                    {
                        requested[i] = false;
                    }
                    else
                    {
                        requested[i] = true;
                    }
                }

                SIGNED_WORD t = new SIGNED_WORD();
                t.H = pkg.Data[1];
                t.L = pkg.Data[2];

                // A 5-byte reply takes the fan status from byte 4; a 4-byte reply reuses byte 3,
                // which also fed requested.
                int fanStat = 0;
                if (pkg.Data.Length == 5)
                {
                    fanStat = pkg.Data[4];
                }
                else if (pkg.Data.Length == 4)
                {
                    fanStat = pkg.Data[3];
                }

                // The word counts tenths of a degree, so a word of 235 gives 23.5.
                float temp = (float)(t.Word / 10.0);

                dataType = new Controls(pkg.DeviceAddr, amps, temp, requested, fanStat);

                dataValid = true;
            }
        }

        public Controls Controls { get { return (Controls)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                string s = "";

                for (int i = 0; i < 8; i++)
                {
                    s += "Amp" + (i + 1).ToString() + ":";

                    // A true amp entry prints ok and a false one prints protect; positive
                    // temperatures get an explicit plus sign.
                    if (Controls.AmpStatArray[i])
                    {
                        s += "ok ";
                    }
                    else
                    {
                        s += "protect ";
                    }


                }

                if (Controls.Temperature > 0)
                {
                    s += "+" + Controls.Temperature.ToString("0.0") + "°C";
                }
                else
                {
                    s += Controls.Temperature.ToString("0.0") + "°C";
                }

                return s;
            }
            else
            {
                return "No valid data";
            }
        }


    }

    public class DecodedOperatingTime : DecodedDataPackge
    {

        public DecodedOperatingTime(ReceivedDataPackage pkg)
            : base(pkg)
        {
            if (pkg.Data.Length == 4)
            {
                // Bytes 0 to 2 form a 24-bit count with byte 0 highest, so 0x01 0x00 0x10 gives
                // 65552; byte 3 is passed on as the mode.
                int operatingTime = (pkg.Data[0] << 16);
                operatingTime += (pkg.Data[1] << 8);
                operatingTime += (pkg.Data[2]);

                int mode = pkg.Data[3];

                dataType = new OperatingTime(pkg.DeviceAddr, operatingTime, mode);

                dataValid = true;
            }
        }

        public OperatingTime OperatingTime { get { return (OperatingTime)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                return ((OperatingTime)dataType).GetOperatingTimeString();
            }
            else
            {
                return "No valid data";
            }
        }

    }

    public class DecodedVolume : DecodedDataPackge
    {
        public DecodedVolume(ReceivedDataPackage pkg)
            : base(pkg)
        {
            // A 3-byte reply yields a gain in tenths of a dB and a mux byte. Any other length
            // still creates a Volume with gain -80 and mux 0, so the Volume property is not null,
            // but DataValid stays false.
            if (pkg.Data.Length == 3)
            {
                SIGNED_WORD t = new SIGNED_WORD();
                t.H = pkg.Data[0];
                t.L = pkg.Data[1];

                double gain = t.Word / 10.0;

                int mux = pkg.Data[2];

                dataType = new Volume(pkg.DeviceAddr, pkg.ADR_MSB, 0, gain, mux, ChannelType.Readback);
                dataValid = true;
            }
            else
            {
                dataType = new Volume(pkg.DeviceAddr, pkg.ADR_MSB, 0, -80, 0, ChannelType.Readback);
                dataValid = false;
            }
        }

        public Volume Volume { get { return (Volume)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                // Positive gains get an explicit plus sign; zero and negative values print as
                // formatted.
                if (Volume.Gain > 0)
                {
                    return "+" + Volume.Gain.ToString("0.0") + "dB on=" + Volume.On.ToString().ToLower() + " inv=" + Volume.Inv.ToString().ToLower(); ;
                }
                else
                {
                    return Volume.Gain.ToString("0.0") + "dB on=" + Volume.On.ToString().ToLower() + " inv=" + Volume.Inv.ToString().ToLower(); ;
                }

            }
            else
            {
                return "No valid data";
            }
        }
    }

    public class DecodedXperienceSubLevel : DecodedDataPackge
    {

        public DecodedXperienceSubLevel(ReceivedDataPackage pkg)
            : base(pkg)
        {
            // The first two bytes give the level in tenths of a dB, and the third byte is not
            // read; other lengths store level 0 with DataValid false.
            if (pkg.Data.Length == 3)
            {
                SIGNED_WORD t = new SIGNED_WORD();
                t.H = pkg.Data[0];
                t.L = pkg.Data[1];

                dataType = new XperienceSubLevel(pkg.DeviceAddr, t.Word / 10.0);

                dataValid = true;
            }
            else
            {
                dataType = new XperienceSubLevel(pkg.DeviceAddr, 0);
                dataValid = false;
            }

        }

        public XperienceSubLevel SubLevel { get { return (XperienceSubLevel)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                if (SubLevel.SubLevel > 0)
                {
                    return "+" + SubLevel.SubLevel.ToString("0.0") + "dB";
                }
                else
                {
                    return SubLevel.SubLevel.ToString("0.0") + "dB";
                }
            }
            else
            {
                return "No valid data";
            }
        }


    }

    public class DecodedDeviceInfo : DecodedDataPackge
    {
        protected int deviceClass;
        protected int deviceVersionH;
        protected int deviceVersionL;
        protected int deviceVersionM;
        protected int deviceAddr;

        public DecodedDeviceInfo(ReceivedDataPackage pkg)
            : base(pkg)
        {
            bool valid = false;

            // The class is a 16-bit value from bytes 0 and 1 (0x01 0x02 gives 258), followed by
            // two version bytes and a third taken from byte 4 when present, otherwise 0.
            if (pkg.Data.Length == 5 || pkg.Data.Length == 4)
            {
                deviceClass = (UInt16)((pkg.Data[0] * 256) + pkg.Data[1]);
                deviceVersionH = pkg.Data[2];
                deviceVersionL = pkg.Data[3];
                deviceAddr = pkg.DeviceAddr;

                if (pkg.Data.Length == 5)
                {
                    deviceVersionM = pkg.Data[4];
                }
                else if (pkg.Data.Length == 4)
                {
                    deviceVersionM = 0;
                }

                valid = true;
            }
            else if (pkg.Data.Length == 0)
            {
                // An empty reply still counts as valid and reports class 65535 with every version
                // part 0.
                deviceClass = 65535;
                deviceVersionH = 0;
                deviceVersionL = 0;
                deviceAddr = pkg.DeviceAddr;
                deviceVersionM = 0;
                valid = true;
            }

            // Other lengths leave dataType null, so DeviceInfo returns null and callers must check
            // DataValid first.
            if (valid)
            {
                dataType = new DeviceInfo(deviceAddr, deviceClass, deviceVersionH, deviceVersionL, deviceVersionM);
                dataValid = true;
            }
        }


        public DeviceInfo DeviceInfo { get { return (DeviceInfo)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                return DeviceInfo.ToString();
            }
            else
            {
                return "No valid data";
            }
        }
    }

    public class DecodedSignals : DecodedDataPackge
    {

        public DecodedSignals(ReceivedDataPackage pkg)
            : base(pkg)
        {
            // Accepts 1 to 256 bytes, each read as a signed value, so 0xF6 becomes -10.
            if (pkg.Data.Length > 0 && pkg.Data.Length <= 256)
            {
                int[] datavalues = new int[pkg.Data.Length];

                for (int i = 0; i < pkg.Data.Length; i++)
                {
                    datavalues[i] = (int)((sbyte)pkg.Data[i]);

                }

                dataType = new Signals(pkg.DeviceAddr, datavalues);
                dataValid = true;
            }
        }

        public Signals Signals { get { return (Signals)dataType; } }

        public override string ToString()
        {

            string ret = "";

            if (dataValid)
            {
                ret += "signals: ";

                int i = 0;
                foreach (byte raw in dataPackage.Data)
                {
                    int sval = (int)((sbyte)raw);
                    i++;
                    // Values are whole numbers, so the "0.0" format always shows .0, as in
                    // "s1:-10.0dB ".
                    ret += "s" + i.ToString() + ":" + sval.ToString("0.0") + "dB ";
                }
            }
            else
            {
                ret = "No valid data";
            }

            return ret;
        }

    }

    public class DecodedPrecisionSignal : DecodedDataPackge
    {
        public DecodedPrecisionSignal(ReceivedDataPackage pkg)
            : base(pkg)
        {
            // Needs a 2-byte reply to a 1-byte request. The value is in hundredths, so a word of
            // 1234 gives 12.34, and the request byte is passed along with the address bytes.
            if (pkg.Data.Length == 2 && pkg.SentData.Length == 1)
            {
                SIGNED_WORD t = new SIGNED_WORD();
                t.H = pkg.Data[0];
                t.L = pkg.Data[1];

                double gain = t.Word / 100.0;

                dataType = new PrecisionSignal(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0, pkg.SentData[0], gain, ChannelType.Readback);
                dataValid = true;
            }
        }

        public PrecisionSignal Signal { get { return (PrecisionSignal)dataType; } }

        public override string ToString()
        {
            if (dataValid)
            {
                return Signal.Value.ToString("0.00") + "dB ";
            }
            else
            {
                return "No valid data";
            }
        }
    }
}
