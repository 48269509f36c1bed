namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Ways of reading the port 80 code
    /// </summary>
    public enum Port80ReadAccessTypes
    {
        None,
        Direct,
        McuCard,
        I2c
    }

    /// <summary>
    /// Port 80 read directly
    /// </summary>
    public class Port80
    {
        /// <summary>
        /// Creates a port 80 description
        /// </summary>
        public Port80(string portName, string uiLable)
        {
            PortName = portName;
            UiLable = uiLable;
        }

        public string PortName { get; }

        public string UiLable { get; }

        /// <summary>
        /// Converts an access type name, in any case, to its value; an unknown name gives None
        /// </summary>
        public static Port80ReadAccessTypes ConvertStringToPort80ReadAccessTypes(string accessType)
        {
            return EnumNames.Parse<Port80ReadAccessTypes>(accessType);
        }
    }

    /// <summary>
    /// Port 80 read through the MCU card
    /// </summary>
    public class Port80McuCard : Port80
    {
        /// <summary>
        /// Creates a port 80 description read through the MCU card
        /// </summary>
        public Port80McuCard(string portName, string uiLable, byte[] address)
            : base(portName, uiLable)
        {
            Address = address;
        }

        public byte[] Address { get; }
    }

    /// <summary>
    /// Port 80 read over I2C
    /// </summary>
    public class Port80I2c : Port80
    {
        /// <summary>
        /// Creates a port 80 description read over I2C
        /// </summary>
        public Port80I2c(string portName, string uiLable, byte deviceAddress, byte[] portBuffer)
            : base(portName, uiLable)
        {
            DeviceAddress = deviceAddress;
            PortBuffer = portBuffer;
        }

        public byte DeviceAddress { get; }

        public byte[] PortBuffer { get; }
    }
}
