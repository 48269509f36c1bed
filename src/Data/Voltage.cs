namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Ways of reading a voltage
    /// </summary>
    public enum VoltageReadAccessTypes
    {
        None,
        McuCard,
        I2c
    }

    /// <summary>
    /// Voltage reading and its valid range
    /// </summary>
    public abstract class Voltage
    {
        /// <summary>
        /// Creates a voltage description
        /// </summary>
        protected Voltage(string voltageName, string uiLable, byte low, byte high, bool validateRange)
        {
            VoltageName = voltageName;
            UiLable = uiLable;
            Low = low;
            High = high;
            ValidateRange = validateRange;
        }

        public string VoltageName { get; }

        public string UiLable { get; }

        public byte Low { get; }

        public byte High { get; }

        public bool ValidateRange { get; }

        /// <summary>
        /// Converts an access type name, in any case, to its value; an unknown name gives None
        /// </summary>
        public static VoltageReadAccessTypes ConvertStringToVoltageReadAccessTypes(string accessType)
        {
            return EnumNames.Parse<VoltageReadAccessTypes>(accessType);
        }
    }

    /// <summary>
    /// Voltage read through the MCU card
    /// </summary>
    public class VoltageMcuCard : Voltage
    {
        /// <summary>
        /// Creates a voltage description read through the MCU card
        /// </summary>
        public VoltageMcuCard(string voltageName, string uiLable, byte[] highBytes, byte[] lowBytes, double attenuation,
            byte low, byte high, bool validateRange)
            : base(voltageName, uiLable, low, high, validateRange)
        {
            HighBytes = highBytes;
            LowBytes = lowBytes;
            Attenuation = attenuation;
        }

        public byte[] HighBytes { get; }

        public byte[] LowBytes { get; }

        public double Attenuation { get; }
    }

    /// <summary>
    /// Voltage read over I2C
    /// </summary>
    public class VoltageI2c : Voltage
    {
        /// <summary>
        /// Creates a voltage description read over I2C
        /// </summary>
        public VoltageI2c(string voltageName, string uiLable, byte low, byte high, bool validateRange, byte[] address,
            double factor = 1)
            : base(voltageName, uiLable, low, high, validateRange)
        {
            Address = address;
            Factor = factor;
        }

        public byte[] Address { get; }

        public double Factor { get; }
    }
}
