namespace Calderix.Communication.Commands
{
    /// <summary>
    /// Command bytes and read targets of the CalteZa function commands. DA_READ_FUNCTION_DATA,
    /// DA_FILTER, DA_ROUTING, DA_XOVER, DA_DYNAMIC and DA_PASSWORD_LOCK are the values the commands
    /// send; the others were chosen, each distinct from every literal command byte and
    /// read target.
    /// </summary>
    public static class FunctionCodes
    {
        public const byte DA_READ_FUNCTION_DATA = 10;
        public const byte DA_FILTER = 0x80;
        public const byte DA_ROUTING = 0x81;
        public const byte DA_XOVER = 0x82;
        public const byte DA_DYNAMIC = 0x83;
        public const byte DA_PASSWORD_LOCK = 0xAC;
        public const byte DA_VOLUME = 0x84;
        public const byte DA_DELAY = 0x85;
        public const byte DA_GATE = 0x86;
        public const byte DA_GATE_TIME = 0x87;
        public const byte DA_DYNAMIC_GAIN = 0x88;
        public const byte DA_DYNAMIC_TIME = 0x89;
        public const byte DA_FOCUS_DELAY = 0x8A;
        public const byte DA_GAIN_LINE = 0x8B;
        public const byte DA_GENERATOR = 0x8C;
        public const byte DA_GENERATOR_SWITCH = 0x8D;
        public const byte DA_SWITCH = 0x8E;
        public const byte DA_STANDBY = 0x8F;
        public const byte DA_POSITION_SENSOR = 0x90;
        public const byte DA_GET_SIGNALS = 0x91;
        public const byte DA_GET_PRECISION_SIGNAL = 0x92;
        public const byte DA_SET_CHANNEL_NAME = 0x93;
        public const byte DA_GET_CHANNEL_NAME = 0x94;
        public const byte DA_SET_DEVICE_ALIAS = 0x95;
        public const byte DA_GET_DEVICE_ALIAS = 0x97;
        public const byte DA_LOAD_USER_PRESET_NAME = 0x98;
        public const byte DA_GET_USER_PRESET_NAME = 0x99;
        public const byte DA_LOAD_SPEAKER_PRESET = 0x9B;
        public const byte DA_READ_SPEAKER_DATA = 0x9C;
        public const byte DA_SET_AMPLIFIER_PRESET = 0x9D;
        public const byte DA_READ_AMPLIFIER_PRESET = 0x9E;
        public const byte DA_LOAD_AMPLIFIER_PRESET = 0xA0;
    }

    namespace Amplifier
    {
        /// <summary>
        /// Amplifier read targets of DA_READ_FUNCTION_DATA; the values were chosen (see FunctionCodes).
        /// </summary>
        public static class FunctionCodes
        {
            public const byte DA_AMP_GAIN_STRENGTH = 0xB0;
            public const byte DA_AMP_PRESET = 0xB1;
            public const byte DA_AMP_PWR_PEAK_MAX_Prolimit = 0xB2;
        }
    }

    namespace Loudspeaker
    {
        /// <summary>
        /// Loudspeaker read target of DA_READ_SPEAKER_DATA; the value was chosen (see FunctionCodes).
        /// </summary>
        public static class FunctionCodes
        {
            public const byte DA_GET_PRESET_NAME = 0xB3;
        }
    }
}
