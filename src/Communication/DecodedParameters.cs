/*
 * Turns the payload bytes of a ReceivedDataPackage into typed parameter objects from
 * Calderix.Communication.Types. There is one decoder class for each kind of reading: filter,
 * routing, crossover, dynamics, gains, delay, gate, preset and speaker names, amplifier presets,
 * aliases, channel names and line-focus values. Each decoder does all its work in its constructor.
 * It compares pkg.Data.Length with the size its layout needs, builds two-byte fields through WORD
 * or SIGNED_WORD, scales them by fixed divisors and stores the result in the inherited dataType,
 * setting dataValid to true once the bytes decode. When the length or a preset number does not
 * fit, a placeholder with fixed default values is stored instead. The typed property only casts
 * dataType, and ToString turns it into one readable line, or into "No valid data" when dataValid
 * is false.
 */
using System;
using System.Linq;
using System.Text;

using Calderix.Communication.Types;

namespace Calderix.Communication {
    // ################################################################################
    // # # # # # # # # # # # # # # filter per preset # # # # # # # # #  # # # # # # # #
    // ################################################################################

    public class DecodedFilter : DecodedDataPackge {

        /// <summary>
        /// Expects exactly 7 payload bytes: bytes 0–1 hold the frequency as an unscaled WORD, bytes
        /// 2–3 hold Q in tenths, bytes 4–5 hold a SIGNED_WORD gain in tenths and byte 6 holds the
        /// on/off value. Any other length, an empty payload included, produces the placeholder
        /// filter with dataValid false.
        /// </summary>
        public DecodedFilter(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 7) {
                // One WORD is reused for the frequency and Q pairs. Its Word is copied into a
                // local after each pair is set, so loading the next pair does not change a value
                // already taken.
                WORD wordData = new WORD();
                wordData.H = pkg.Data[0];
                wordData.L = pkg.Data[1];
                // The frequency is not scaled, so a raw Word of 1000 stays 1000.
                int freq = wordData.Word;
                wordData.H = pkg.Data[2];
                wordData.L = pkg.Data[3];
                double qVal = wordData.Word;
                // Q arrives in tenths. Dividing the double rather than the integer keeps the
                // fraction, so a raw 14 becomes 1.4.
                qVal /= 10;
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[4];
                signedWordData.L = pkg.Data[5];
                double gain = signedWordData.Word;
                // Gain is also in tenths: a raw 35 becomes 3.5, which ToString prints as +3.5dB.
                gain /= 10;
                // Byte 6 is passed whole as an int, not reduced to a bool, so the Filter type
                // decides how its value maps to On.
                int onOff = pkg.Data[6];
                // Both address bytes of the package travel with the decoded values. The two
                // literal zeros and ChannelType.Readback are the same on the fallback path.
                dataType = new Calderix.Communication.Types.Filter(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0, freq, qVal, gain, onOff, Types.ChannelType.Readback);
                dataValid = true;
            }
            else {
                // Placeholder values are 10 Hz, Q 1, gain 0 and on/off 0, so callers always get a
                // usable object. Because dataValid is false, ToString does not describe these
                // values.
                dataType = new Calderix.Communication.Types.Filter(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0, 10, 1, 0, 0, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        /// <summary>
        /// Casts the inherited dataType. Both constructor branches store a Filter there, so the
        /// cast succeeds for every instance.
        /// </summary>
        public Calderix.Communication.Types.Filter Filter {
            get {
                return (Calderix.Communication.Types.Filter)dataType;
            }
        }

        /// <summary>
        /// For Freq 1000, Q 1.4 and Gain 3 the text begins "1000Hz Q=1.4 +3.0dB on=" and ends with
        /// On in lower case. The "0.0" formats follow the current culture, so the decimal separator
        /// can be a comma.
        /// </summary>
        override public string ToString() {
            if (dataValid) {
                string sign;
                // Only values above zero get an explicit plus. Negative values carry the minus
                // that formatting adds, and zero prints as 0.0 with no sign. The gain, gate, angle
                // and power texts below use the same rule.
                if(Filter.Gain > 0) {
                    sign = "+" + Filter.Gain.ToString("0.0");
                } else {
                    sign = Filter.Gain.ToString("0.0");
                }
                return Filter.Freq.ToString() + "Hz Q=" + Filter.Q.ToString("0.0") + " " + sign + "dB on=" + Filter.On.ToString().ToLower();
            } 
            else {
                // Every decoder in this file returns this same text whenever dataValid is false.
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # # # # # # # # routing per preset# # # # # # # # ## # # # # # # # #
    // ################################################################################

    public class DecodedRouting : DecodedDataPackge {

        /// <summary>
        /// Expects 3 bytes: a SIGNED_WORD gain in tenths from bytes 0–1, and byte 2, which is
        /// passed whole as invOnOff. The Routing object supplies the On and Inv values that
        /// ToString prints. For example, a raw gain of 60 gives 6.0.
        /// </summary>
        public DecodedRouting(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 3) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double gain = signedWordData.Word;
                gain /= 10;
                // Byte 2 carries both the invert and the on/off information as one value and is
                // not split here.
                int invOnOff = pkg.Data[2];
                dataType = new Calderix.Communication.Types.Routing(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0, gain, invOnOff);
                dataValid = true;
            }
            else {
                // The placeholder gain is -80, with invOnOff 0.
                dataType = new Calderix.Communication.Types.Routing(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0, -80, 0);
                dataValid = false;
            }
        }

        public Calderix.Communication.Types.Routing Routing {
            get {
                return (Calderix.Communication.Types.Routing)dataType;
            }
        }

        /// <summary>
        /// A gain of 4 gives "+4.0dB on=" followed by On and Inv in lower case. A gain of -12.5
        /// gives "-12.5dB on=" and the same tail.
        /// </summary>
        override public string ToString() {
            if (dataValid) {
                if (Routing.Gain > 0) {
                    return "+" + Routing.Gain.ToString("0.0") + "dB on=" + Routing.On.ToString().ToLower() + " inv=" + Routing.Inv.ToString().ToLower();
                }
                else {
                    return Routing.Gain.ToString("0.0") + "dB on=" + Routing.On.ToString().ToLower() + " inv=" + Routing.Inv.ToString().ToLower();
                }
            }
            else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # # # # # # # # # xover per preset # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedXover : DecodedDataPackge {

        /// <summary>
        /// Expects 4 bytes: bytes 0–1 hold the frequency as an unscaled WORD, byte 2 holds the
        /// filter type and byte 3 holds a flag byte of which only bit 0 is read.
        /// </summary>
        public DecodedXover(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 4) {
                WORD wordData = new WORD();
                wordData.H = pkg.Data[0];
                wordData.L = pkg.Data[1];
                int freq = wordData.Word;
                Calderix.Communication.Types.XoverType type = Calderix.Communication.Types.XoverType.LowPass;
                // Only the exact value 0x01 selects HighPass. Every other byte value, not just
                // 0x00, leaves the LowPass default.
                if (pkg.Data[2] == 0x01) {
                    type = Calderix.Communication.Types.XoverType.HighPass;
                }
                byte flags = pkg.Data[3];
                bool onOff = false;
                // Bit 0 alone decides on/off: 0x01 and 0x03 both mean on, 0x02 means off, and the
                // other bits are ignored.
                if ((flags & 0x01) == 0x01) {
                    onOff = true;
                }
                dataType = new Calderix.Communication.Types.Xover(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, freq, type, onOff, Types.ChannelType.Readback);
                dataValid = true;
            }
            else {
                // The placeholder is a switched-off HighPass at 10 Hz.
                dataType = new Calderix.Communication.Types.Xover(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 10, Types.XoverType.HighPass, false, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Calderix.Communication.Types.Xover Xover {
            get {
                return (Calderix.Communication.Types.Xover)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string type = "";
                // The switch covers only HighPass and LowPass. Any other XoverType leaves type
                // empty, and the text then starts with the frequency.
                switch (Xover.Type) {
                    case XoverType.HighPass:
                        type = "HighPass: ";
                        break;
                    case XoverType.LowPass:
                        type = "LowPass: ";
                        break;
                }
                return type + Xover.Frequency.ToString() + "Hz on=" + Xover.On.ToString().ToLower();
            }
            else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # # # # # # # # # dynamic per preset # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedDynamic : DecodedDataPackge {

        /// <summary>
        /// Expects 7 bytes: three SIGNED_WORD values in tenths (limit from bytes 0–1, compress from
        /// bytes 2–3, ratio from bytes 4–5) and an on/off byte 6. Raw values 240, 180 and 40 give a
        /// limit of 24.0, a compress of 18.0 and a ratio of 4.0.
        /// </summary>
        public DecodedDynamic(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 7) {
                // The same SIGNED_WORD is refilled for each pair, so each Word must be copied into
                // its double before the next pair overwrites it.
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double limit = signedWordData.Word;
                limit /= 10;
                signedWordData.H = pkg.Data[2];
                signedWordData.L = pkg.Data[3];
                double compress = signedWordData.Word;
                compress /= 10;
                signedWordData.H = pkg.Data[4];
                signedWordData.L = pkg.Data[5];
                double ratio = signedWordData.Word;
                ratio /= 10;
                int onOff = pkg.Data[6];
                // Only ADR_MSB is passed to Dynamic; the package's ADR_LSB is not part of this
                // object.
                dataType = new Calderix.Communication.Types.Dynamic(pkg.DeviceAddr, pkg.ADR_MSB, 0, limit, compress, ratio, onOff, Types.ChannelType.Readback);
                dataValid = true;
            }
            else {
                // The placeholder is limit 24, compress 24, ratio 2 and off.
                dataType = new Calderix.Communication.Types.Dynamic(pkg.DeviceAddr, pkg.ADR_MSB, 0, 24, 24, 2, 0, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Calderix.Communication.Types.Dynamic Dynamic {
            get {
                return (Calderix.Communication.Types.Dynamic)dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                // All three values are printed with one decimal and no plus sign, e.g. "Limit:
                // 24.0dB Compress: 18.0dB Ratio: 4.0 on=" followed by On in lower case.
                return "Limit: " + Dynamic.Limit.ToString("0.0") + "dB Compress: " + Dynamic.Compress.ToString("0.0") + "dB Ratio: " + Dynamic.Ratio.ToString("0.0") + " on=" + Dynamic.On.ToString().ToLower();
            }
            else {
                return "No valid data";
            }
        }

    }

    // ################################################################################
    // # # # # # # # # # # # # # # # amplifier gain # # # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedAmpGain : DecodedDataPackge {
        /// <summary>
        /// Expects 2 bytes holding a SIGNED_WORD gain in tenths. A raw 65 gives 6.5, which ToString
        /// shows as +6.5dB. Any other length yields gain 0 with dataValid false.
        /// </summary>
        public DecodedAmpGain(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 2) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double gain = signedWordData.Word;
                gain /= 10;
                dataType = new Types.AmpGain(pkg.DeviceAddr, pkg.ADR_MSB, 0, gain);
                dataValid = true;
            } else {
                dataType = new Types.AmpGain(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0);
                dataValid = false;
            }
        }

        public Types.AmpGain AmpGain {
            get {
                return (Types.AmpGain)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string sign;
                if (AmpGain.Gain > 0) {
                    sign = "+" + AmpGain.Gain.ToString("0.0");
                } else {
                    sign = AmpGain.Gain.ToString("0.0");
                }
                return sign + "dB";

            } else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    //  # # # # # # # #  # # # # # # # # password lockstatus  # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedPasswordLockStatus : DecodedDataPackge {
        /// <summary>
        /// Reads one status byte. Bit 0x01 set means password protection. Locked mode is true when
        /// bit 0x02 is clear, which is the opposite sense. So 0x01 gives protection true and locked
        /// true, 0x03 gives protection true and locked false, and 0x02 gives both false.
        /// </summary>
        public DecodedPasswordLockStatus(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 1) {
                bool passwordProtection = false;
                bool lockedMode = false;
                if ((pkg.Data[0] & 0x01) == 0x01) {
                    passwordProtection = true;
                }
                if ((pkg.Data[0] & 0x02) == 0) {
                    lockedMode = true;
                }
                dataType = new Types.PasswordLockStatus(pkg.DeviceAddr, passwordProtection, lockedMode);
                dataValid = true;
            } else if (pkg.Data.Length == 0) {
                dataType = new Types.PasswordLockStatus(pkg.DeviceAddr, false, false);
                dataValid = true;
            } else {
                dataType = new Types.PasswordLockStatus(pkg.DeviceAddr, false, false);
                dataValid = false;
            }
        }

        public Types.PasswordLockStatus PasswordLock {
            get {
                return (Types.PasswordLockStatus)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                // The text here comes entirely from PasswordLockStatus.ToString.
                return PasswordLock.ToString();
            } else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # position sensor  # # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedPositionSensor : DecodedDataPackge {
        /// <summary>
        /// Expects 2 bytes holding the main angle as a SIGNED_WORD in tenths. ToString shows the
        /// result in degrees.
        /// </summary>
        public DecodedPositionSensor(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 2) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double mainAngle = signedWordData.Word;
                mainAngle /= 10;
                dataType = new Types.PositionSensor(pkg.DeviceAddr, mainAngle);
                dataValid = true;
            } else {
                dataType = new Types.PositionSensor(pkg.DeviceAddr, 0);
                dataValid = false;
            }
        }

        public Types.PositionSensor PositionSensor {
            get {
                return (Types.PositionSensor)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string sign;
                // The angle has one decimal of precision but is printed with two. A raw 123
                // becomes 12.3 and prints as +12.30°.
                if (PositionSensor.MainAngle > 0) {
                    sign = "+" + PositionSensor.MainAngle.ToString("0.00") + "°";
                } else {
                    sign = PositionSensor.MainAngle.ToString("0.00") + "°";
                }
                return sign;

            } else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # # # amplifier power # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedAmpPower : DecodedDataPackge {
        /// <summary>
        /// Expects 2 bytes. The SIGNED_WORD value is passed on unscaled, so a raw 250 appears as
        /// +250W.
        /// </summary>
        public DecodedAmpPower(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 2) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                dataType = new Types.AmpPower(pkg.DeviceAddr, pkg.ADR_MSB, 0, signedWordData.Word);
                dataValid = true;
            }
            else {
                dataType = new Types.AmpPower(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0);
                dataValid = false;
            }
        }

        public Types.AmpPower AmpPower {
            get {
                return (Types.AmpPower)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string sign;
                // Power uses default formatting rather than fixed decimals, with a plus only above
                // zero.
                if (AmpPower.Power > 0) {
                    sign = "+" + AmpPower.Power.ToString();
                }
                else {
                    sign = AmpPower.Power.ToString();
                }
                return sign + "W";

            }
            else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # # dynamic gain # # # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedDynamicGain : DecodedDataPackge {
        /// <summary>
        /// Requires 3 bytes but decodes only bytes 0–1, a SIGNED_WORD in tenths; byte 2 is not
        /// read. A raw 30 gives a gain of 3.0.
        /// </summary>
        public DecodedDynamicGain(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 3) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double gain = signedWordData.Word;
                gain /= 10;
                dataType = new Types.DynamicGain(pkg.DeviceAddr, pkg.ADR_MSB, 0, gain, Types.ChannelType.Readback);
                dataValid = true;
            }
            else {
                dataType = new Types.DynamicGain(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Types.DynamicGain DynamicGain {
            get {
                return (Types.DynamicGain)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string sign;
                if (DynamicGain.Gain > 0) {
                    sign = "+" + DynamicGain.Gain.ToString("0.0");
                }
                else {
                    sign = DynamicGain.Gain.ToString("0.0");
                }
                return sign + "dB";

            }
            else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # # # # dynamic time # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedDynamicTime : DecodedDataPackge {

        /// <summary>
        /// Expects 4 bytes: attack from bytes 0–1 and release from bytes 2–3, both SIGNED_WORD
        /// values in tenths that ToString labels as milliseconds. Raw values 200 and 2000 give 20.0
        /// and 200.0, the same values the placeholder uses.
        /// </summary>
        public DecodedDynamicTime(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 4) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double attack = signedWordData.Word;
                // The float literal 10f is promoted to double for the division. Because 10 is
                // exact as a float, the result matches dividing by 10.
                attack /= 10f;
                signedWordData.H = pkg.Data[2];
                signedWordData.L = pkg.Data[3];
                double release = signedWordData.Word;
                release /= 10f;
                dataType = new Types.DynamicTime(pkg.DeviceAddr, pkg.ADR_MSB, 0, attack, release, Types.ChannelType.Readback);
                dataValid = true;
            }
            else {
                dataType = new Types.DynamicTime(pkg.DeviceAddr, pkg.ADR_MSB, 0, 20, 200, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Types.DynamicTime DynamicTime {
            get {
                return (Types.DynamicTime)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "attack: " + DynamicTime.Attack.ToString("0.0") + "ms release: " + DynamicTime.Release.ToString("0.0") + "ms";

            }
            else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # # # # # # delay # # # # # # # # # # # # # # # # # #
    // ################################################################################

    public class DecodedDelay : DecodedDataPackge {

        /// <summary>
        /// Expects 3 bytes: a WORD delay in hundredths from bytes 0–1 and an on/off byte. A raw
        /// 1234 becomes 12.34, which is why ToString prints two decimals.
        /// </summary>
        public DecodedDelay(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 3) {
                WORD wordData = new WORD();
                wordData.H = pkg.Data[0];
                wordData.L = pkg.Data[1];
                double delay = wordData.Word;
                delay /= 100f;
                // The on/off byte is passed as an int, unchanged.
                int onOff = pkg.Data[2];
                dataType = new Types.SystemDelay(pkg.DeviceAddr, pkg.ADR_MSB, 0, delay, onOff, Types.ChannelType.Readback);
                dataValid = true;
            } else {
                dataType = new Types.SystemDelay(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, 0, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Types.SystemDelay Delay {
            get {
                return (Types.SystemDelay)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return Delay.Delay.ToString("0.00") + "ms on=" + Delay.On.ToString().ToLower();

            } else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # #  # # # # # # # # # gate # # # # # # # # # # # # # # # # # # # # 
    // ################################################################################

    public class DecodedGate : DecodedDataPackge {

        /// <summary>
        /// Expects 3 bytes: a SIGNED_WORD threshold in tenths from bytes 0–1 and an on/off byte. A
        /// raw 400 gives 40.0. The placeholder threshold is -80, and the gate is off.
        /// </summary>
        public DecodedGate(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 3) {
                SIGNED_WORD signedWordData = new SIGNED_WORD();
                signedWordData.H = pkg.Data[0];
                signedWordData.L = pkg.Data[1];
                double threshold = signedWordData.Word;
                threshold /= 10f;
                int onOff = pkg.Data[2];
                dataType = new Types.Gate(pkg.DeviceAddr, pkg.ADR_MSB, 0, threshold, onOff, Types.ChannelType.Readback);
                dataValid = true;
            } else {
                dataType = new Types.Gate(pkg.DeviceAddr, pkg.ADR_MSB, 0, -80, 0, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Types.Gate Gate {
            get {
                return (Types.Gate)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                string sign;
                if (Gate.Threshold > 0) {
                    sign = "+" + Gate.Threshold.ToString("0.0");
                } else {
                    sign = Gate.Threshold.ToString("0.0");
                }
                return sign + "dB on=" + Gate.On.ToString().ToLower();

            } else {
                return "No valid data";
            }
        }
    }

    // ################################################################################
    // # # # # # # # # # # # # # # gate time # # # # # # # # # # # # # # # # # # # # # 
    // ################################################################################

    public class DecodedGateTime : DecodedDataPackge {

        /// <summary>
        /// Requires 4 bytes but reads only bytes 0–1, as a WORD used unscaled as an int; bytes 2–3
        /// are not read. The placeholder release value is 5.
        /// </summary>
        public DecodedGateTime(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 4) {
                WORD time = new WORD();
                time.H = pkg.Data[0];
                time.L = pkg.Data[1];
                int gateTimeVal = time.Word;
                dataType = new Types.GateTime(pkg.DeviceAddr, pkg.ADR_MSB, 0, gateTimeVal, Types.ChannelType.Readback);
                dataValid = true;
            } else {
                dataType = new Types.GateTime(pkg.DeviceAddr, pkg.ADR_MSB, 0, 5, Types.ChannelType.Readback);
                dataValid = false;
            }
        }

        public Types.GateTime GateTime {
            get {
                return (Types.GateTime)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                // Release is printed as a whole number followed by "s".
                return "release: " + GateTime.Release.ToString() + "s";
            } else {
                return "No valid data";
            }
        }
    }

    // ############################################################
    // # # # # # # # # # # # preset name  # # # # # # # # # # # # #
    // ############################################################

    public class DecodedPresetName : DecodedDataPackge {

        /// <summary>
        /// Expects a 20-byte record: byte 0 is the preset number and bytes 2–17 are a 16-character
        /// name; bytes 1, 18 and 19 are not read. The number must lie within PresetName.MinNr and
        /// MaxNr, both ends included.
        /// </summary>
        public DecodedPresetName(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 20) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if (presetNr <= Types.PresetName.MaxNr && presetNr >= Types.PresetName.MinNr) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    // Each byte is cast straight to a char, so each byte value becomes the char
                    // with that code. Nothing is trimmed, so padding bytes, zeros included, stay
                    // in the name as characters.
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    // The stored number comes from byte 0 of the payload, not from the package
                    // address.
                    dataType = new Types.PresetName(pkg.DeviceAddr, presetNr, nameBuilder.ToString());
                    dataValid = true;
                }
            }

            // dataType is still null here when the length is wrong or the number is out of range,
            // so this one check covers both failures. The placeholder takes its number from
            // ADR_LSB.
            if (dataType == null) {
                dataType = new Types.PresetName(pkg.DeviceAddr, pkg.ADR_LSB, "");
                dataValid = false;
            }
        }

        public Types.PresetName PresetName {
            get {
                return (Types.PresetName)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "nr: " + PresetName.Nr.ToString() + " name: " + PresetName.Name;
            }
            else {
                return "No valid data";
            }
        }
    }

    public class DecodedCurrentPresetName : DecodedDataPackge {

        /// <summary>
        /// Uses the same 20-byte layout and inclusive range check as DecodedPresetName, but against
        /// the CurrentPresetName limits. The placeholder number is 0, and dataValid is not assigned
        /// on that path.
        /// </summary>
        public DecodedCurrentPresetName(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 20) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if ((presetNr <= Types.CurrentPresetName.MaxNr) && (presetNr >= Types.CurrentPresetName.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    dataType = new Types.CurrentPresetName(pkg.DeviceAddr, presetNr, nameBuilder.ToString());
                    dataValid = true;
                }
            } if (dataType == null) {
                // This null check follows the length test directly, so it runs after both a wrong
                // length and an out-of-range number.
                dataType = new Types.CurrentPresetName(pkg.DeviceAddr, 0, "");
            }
        }

        public Types.CurrentPresetName PresetName {
            get {
                return (Types.CurrentPresetName)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "nr: " + PresetName.Nr.ToString() + " name: " + PresetName.Name;
            } else {
                return "No valid data";
            }
        }
    }

    public class DecodedCurrentPreset : DecodedDataPackge {

        /// <summary>
        /// Decodes the same 20-byte number-and-name layout into a CurrentPreset. Unlike the other
        /// name decoders, its ToString shows only the name, without the number.
        /// </summary>
        public DecodedCurrentPreset(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 20) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if ((presetNr <= Types.CurrentPreset.MaxNr) && (presetNr >= Types.CurrentPreset.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    dataType = new Types.CurrentPreset(pkg.DeviceAddr, presetNr, nameBuilder.ToString());
                    dataValid = true;
                }
            }
            if (dataType == null) {
                dataType = new Types.CurrentPreset(pkg.DeviceAddr, 0, "");
            }
        }

        public Types.CurrentPreset PresetName {
            get {
                return (Types.CurrentPreset)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return PresetName.Name;
            } else {
                return "No valid data";
            }
        }
    }

    // ###################################################
    // # # # # # # # # # speaker preset name  # # # # # # #
    // ###################################################

    public class DecodedSpeakerPresetName : DecodedDataPackge {

        /// <summary>
        /// Accepts two layouts. A 20-byte record has the number at byte 0 and the name in bytes
        /// 2–17. A 40-byte record has the number at byte 20 and the name in bytes 22–37. From its
        /// first half it also passes byte 3, a WORD built from bytes 4–5, and bytes 6 and 7 to the
        /// longer SpeakerPresetName constructor.
        /// </summary>
        public DecodedSpeakerPresetName(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 20) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 1 to 100
                if ((presetNr <= Types.SpeakerPresetName.MaxNr) && (presetNr >= Types.SpeakerPresetName.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    dataType = new Types.SpeakerPresetName(pkg.DeviceAddr, presetNr, nameBuilder.ToString());
                    dataValid = true;
                }
            }
            else if (pkg.Data.Length == 40) {
                int presetNr;
                // In the 40-byte form the number and name sit exactly 20 bytes further on than in
                // the short form.
                presetNr = (int)(pkg.Data[20]); // preset number from 1 to 100
                if ((presetNr <= Types.SpeakerPresetName.MaxNr) && (presetNr >= Types.SpeakerPresetName.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 22; i < 38; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    // This WORD comes from the first half of the record, not from the name block.
                    WORD xoverData = new WORD();
                    xoverData.H = pkg.Data[4];
                    xoverData.L = pkg.Data[5];
                    dataType = new Types.SpeakerPresetName(pkg.DeviceAddr, presetNr, nameBuilder.ToString(), pkg.Data[3], xoverData.Word, pkg.Data[6], pkg.Data[7]);
                    dataValid = true;
                }
            }

            // Any rejected length or number leaves a placeholder with ADR_LSB as its number and an
            // empty name. dataValid is not assigned here.
            if (dataType == null) {
                dataType = new Types.SpeakerPresetName(pkg.DeviceAddr, pkg.ADR_LSB, "");
            }
        }

        public Types.SpeakerPresetName SpeakerName {
            get {
                return (Types.SpeakerPresetName)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "nr: " + SpeakerName.Nr.ToString() + " name: " + SpeakerName.Name;
            }
            else {
                return "No valid data";
            }
        }

    }

    public class DecodedCurrentSpeakerPresetName : DecodedDataPackge {

        /// <summary>
        /// Uses the same two layouts as DecodedSpeakerPresetName. The object also carries ADR_MSB,
        /// the 40-byte form additionally passes byte 11, and the placeholder number is 0 rather
        /// than ADR_LSB.
        /// </summary>
        public DecodedCurrentSpeakerPresetName(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 20) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if ((presetNr <= Types.CurrentSpeakerPresetName.MaxNr) && (presetNr >= Types.CurrentSpeakerPresetName.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    dataType = new Types.CurrentSpeakerPresetName(pkg.DeviceAddr, pkg.ADR_MSB, 0, presetNr, nameBuilder.ToString());
                    dataValid = true;
                }
            }
            else if (pkg.Data.Length == 40) {
                int presetNr;
                presetNr = (int)(pkg.Data[20]); // preset number from 0 to 100
                if ((presetNr <= Types.CurrentSpeakerPresetName.MaxNr) && (presetNr >= Types.CurrentSpeakerPresetName.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 22; i < 38; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    WORD xoverData = new WORD();
                    xoverData.H = pkg.Data[4];
                    xoverData.L = pkg.Data[5];
                    // The extra values are passed as raw bytes and one unscaled WORD; no divisor
                    // is applied to any of them here.
                    dataType = new Types.CurrentSpeakerPresetName(pkg.DeviceAddr, pkg.ADR_MSB, 0, presetNr, nameBuilder.ToString(), pkg.Data[3], xoverData.Word, pkg.Data[6], pkg.Data[7], pkg.Data[11]);
                    dataValid = true;
                }
            }
            if (dataType == null) {
                dataType = new Types.CurrentSpeakerPresetName(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, "");
            }
        }

        public Types.CurrentSpeakerPresetName SpeakerName {
            get {
                return (Types.CurrentSpeakerPresetName)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "nr: " + SpeakerName.Nr.ToString() + " name: " + SpeakerName.Name;
            } else {
                return "No valid data";
            }
        }
    }

    public class DecodedCurrentAmplifierPreset : DecodedDataPackge {

        /// <summary>
        /// Expects a 32-byte record: byte 0 is the number, bytes 2–17 the name, bytes 18–19 a
        /// SIGNED_WORD gain in tenths and bytes 20–21 a SIGNED_WORD delay used unscaled; bytes
        /// 22–31 are not read.
        /// </summary>
        public DecodedCurrentAmplifierPreset(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 32) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if ((presetNr <= Types.CurrentAmplifierPreset.MaxNr) && (presetNr >= Types.CurrentAmplifierPreset.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    SIGNED_WORD signedWordData = new SIGNED_WORD();
                    signedWordData.H = pkg.Data[18];
                    signedWordData.L = pkg.Data[19];
                    double gain = signedWordData.Word;
                    gain /= 10;
                    signedWordData.H = pkg.Data[20];
                    signedWordData.L = pkg.Data[21];
                    // Delay stays a raw integer while gain is divided by 10. For raw values 45 and
                    // 120 the object gets a gain of 4.5 and a delay of 120.
                    int delay = signedWordData.Word;
                    // In the constructor call, delay comes before gain.
                    dataType = new Types.CurrentAmplifierPreset(pkg.DeviceAddr, pkg.ADR_MSB, 0, presetNr, nameBuilder.ToString(), delay, gain);
                    dataValid = true;
                }
            }
            if (dataType == null) {
                dataType = new Types.CurrentAmplifierPreset(pkg.DeviceAddr, pkg.ADR_MSB, 0, 0, "", 0, 0);
            }
        }

        public Types.CurrentAmplifierPreset AmplifierPreset {
            get {
                return (Types.CurrentAmplifierPreset)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return AmplifierPreset.ToString();
            } else {
                return "No valid data";
            }
        }
    }

    public class DecodedAmplifierPreset : DecodedDataPackge {

        /// <summary>
        /// Decodes the same 32-byte layout as DecodedCurrentAmplifierPreset but builds an
        /// AmplifierPreset without ADR_MSB. Its placeholder takes the number from ADR_LSB.
        /// </summary>
        public DecodedAmplifierPreset(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 32) {
                int presetNr;
                presetNr = (int)(pkg.Data[0]); // preset number from 0 to 100
                if ((presetNr <= Types.AmplifierPreset.MaxNr) && (presetNr >= Types.AmplifierPreset.MinNr)) {
                    System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                    for (int i = 2; i < 18; i++) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    }
                    SIGNED_WORD signedWordData = new SIGNED_WORD();
                    signedWordData.H = pkg.Data[18];
                    signedWordData.L = pkg.Data[19];
                    double gain = signedWordData.Word;
                    gain /= 10;
                    signedWordData.H = pkg.Data[20];
                    signedWordData.L = pkg.Data[21];
                    int delay = signedWordData.Word;
                    dataType = new Types.AmplifierPreset(pkg.DeviceAddr, presetNr, nameBuilder.ToString(), delay, gain);
                    dataValid = true;
                }
            }
            if (dataType == null) {
                dataType = new Types.AmplifierPreset(pkg.DeviceAddr, pkg.ADR_LSB, "", 0, 0);
            }
        }

        public Types.AmplifierPreset AmplifierPreset {
            get {
                return (Types.AmplifierPreset)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return AmplifierPreset.ToString();
            } else {
                return "No valid data";
            }
        }
    }

    // ######################################
    // # # # # # # # device alias # # # # # #
    // ######################################


    public class DecodedDeviceAlias : DecodedDataPackge {

        /// <summary>
        /// Expects 20 bytes with the alias in bytes 2–17. Every byte not in the allowed set is
        /// replaced by a space, so a decoded alias always has 16 characters.
        /// </summary>
        public DecodedDeviceAlias(ReceivedDataPackage pkg)
            : base(pkg) {
            if (pkg.Data.Length == 20) {
                System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                // The character class admits A–Z, a–z, 0–9, '.', ',' and space. It also admits
                // '|', because the bars inside the brackets are literal members. The pattern is
                // built anew on every decode.
                System.Text.RegularExpressions.Regex allowedChars = new System.Text.RegularExpressions.Regex("[A-Z|a-z|0-9|.|,| ]");
                for (int i = 2; i < 18; i++) {
                    // Each byte is wrapped in a one-character string for IsMatch, and byte 0x2D is
                    // accepted separately. Zero bytes and bytes above 0x7F fall outside the class
                    // and become spaces.
                    if (allowedChars.IsMatch(new string((char) pkg.Data[i], 1 )) || pkg.Data[i] == 0x2D) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    } else {
                        nameBuilder.Append(' ');
                    }
                }
                dataType = new Types.DeviceAlias(pkg.DeviceAddr, nameBuilder.ToString());
                dataValid = true;
            } else {
                // A wrong length stores an empty alias and leaves dataValid unassigned on this
                // path.
                dataType = new Types.DeviceAlias(pkg.DeviceAddr, "");
            }
        }

        public Types.DeviceAlias DeviceAlias {
            get {
                return (Types.DeviceAlias)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                if (DeviceAlias.Name == "") {
                    return "alias is not set";
                } else {
                    return DeviceAlias.Name;
                }
            } else {
                return "No valid data";
            }
        }
    }

    // ####################################################################
    // # # # # # # # # # # # channel name  # # # # # # # # # # # # # # # #
    // ####################################################################

    public class DecodedChannelName : DecodedDataPackge {

        /// <summary>
        /// Uses the same 20-byte layout and character filter as DecodedDeviceAlias. The result also
        /// carries ADR_MSB and ChannelType.Readback.
        /// </summary>
        public DecodedChannelName(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 20) {
                System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
                System.Text.RegularExpressions.Regex allowedChars = new System.Text.RegularExpressions.Regex("[A-Z|a-z|0-9|.|,| ]");
                for (int i = 2; i < 18; i++) {
                    if (allowedChars.IsMatch(new string((char) pkg.Data[i], 1)) || pkg.Data[i] == 0x2D) {
                        nameBuilder.Append((char)pkg.Data[i]);
                    } else {
                        nameBuilder.Append(' ');
                    }
                }
                dataType = new Types.ChannelName(pkg.DeviceAddr, pkg.ADR_MSB, 0, nameBuilder.ToString(), Types.ChannelType.Readback);
                dataValid = true;
            } else {
                dataType = new Types.ChannelName(pkg.DeviceAddr, pkg.ADR_MSB, 0, "", Types.ChannelType.Readback);
            }
        }

        public Types.ChannelName ChannelName {
            get {
                return (Types.ChannelName)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                return "name: " + ChannelName.Name;
            } else {
                return "No valid data";
            }
        }
    }

    // ####################################################################
    // # ########## # # # # # # # # line focus parameters # # # # # # # # #
    // ####################################################################

    public class DecodedLineFocusParameters : DecodedDataPackge {

        /// <summary>
        /// Expects 3 bytes: a SIGNED_WORD value from bytes 0–1 and a flag byte 2. The divisor
        /// depends on ADR_LSB: 0x01–0x03 mean hundredths, 0x04, 0x05 and 0x07 mean tenths, and 0x0A
        /// means tenths plus a flag check. Any other ADR_LSB, such as 0x06 or 0x08, keeps the raw
        /// value.
        /// </summary>
        public DecodedLineFocusParameters(ReceivedDataPackage pkg) : base(pkg) {
            if (pkg.Data.Length == 3) {
                SIGNED_WORD valueData = new SIGNED_WORD();
                valueData.H = pkg.Data[0];
                valueData.L = pkg.Data[1];
                double lfValue = valueData.Word;
                int lfFlags = pkg.Data[2];
                switch (pkg.ADR_LSB) {
                    case 0x01:
                        // For example, a raw 250 with ADR_LSB 0x01 becomes 2.5.
                        lfValue /= 100;
                        break;
                    case 0x02:
                        lfValue /= 100;
                        break;
                    case 0x03:
                        lfValue /= 100;
                        break;
                    case 0x04:
                        // A raw 250 with ADR_LSB 0x04 becomes 25.0.
                        lfValue /= 10;
                        break;
                    case 0x05:
                        lfValue /= 10;
                        break;
                    case 0x07:
                        lfValue /= 10;
                        break;
                    case 0x0A:
                        lfValue /= 10;
                        // For 0x0A the value counts only when flag bit 0x02 is set. A raw 35 with
                        // flags 0x02 gives 3.5, and with flags 0x00 it gives 0.
                        if ((lfFlags & 0x02) != 0x02) {
                            lfValue = 0;
                        }
                        break;
                }
                // lfFlags is passed on whole, including the bit tested above.
                dataType = new Types.LineFocusParameters(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, lfValue, lfFlags);
                dataValid = true;
            } else {
                dataType = new Types.LineFocusParameters(pkg.DeviceAddr, pkg.ADR_MSB, pkg.ADR_LSB, 0, 0);
            }
        }

        public Types.LineFocusParameters LineFocusParameters {
            get {
                return (Types.LineFocusParameters)this.dataType;
            }
        }

        override public string ToString() {
            if (dataValid) {
                // Value uses default formatting rather than a fixed number of decimals, followed
                // by a space and Flags.
                return LineFocusParameters.Value.ToString() + " " + LineFocusParameters.Flags.ToString();
            } else {
                return "No valid data";
            }
        }
    }
}
