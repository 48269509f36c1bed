using System.Drawing;

namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Ways of reading a LED
    /// </summary>
    public enum LedReadAccessTypes
    {
        None,
        Io,
        McuCard,
        Gpio
    }

    /// <summary>
    /// LED read by IO
    /// </summary>
    public class Led
    {
        /// <summary>
        /// Creates a LED description
        /// </summary>
        public Led(string ledName, string uiLable, byte[] pinMask, Color ledColor)
        {
            LedName = ledName;
            UiLable = uiLable;
            PinMask = pinMask;
            LedColor = ledColor;
        }

        public string LedName { get; }

        public string UiLable { get; }

        public byte[] PinMask { get; }

        public Color LedColor { get; }

        /// <summary>
        /// Converts an access type name, in any case, to its value; an unknown name gives None
        /// </summary>
        public static LedReadAccessTypes ConvertStringToLedReadAccessTypes(string accessType)
        {
            return EnumNames.Parse<LedReadAccessTypes>(accessType);
        }
    }

    /// <summary>
    /// LED read through the MCU card
    /// </summary>
    public class LedMcuCard : Led
    {
        /// <summary>
        /// Creates a LED description read through the MCU card
        /// </summary>
        public LedMcuCard(string ledName, string uiLable, byte[] ledAddress, byte[] pinMask, string groupName)
            : base(ledName, uiLable, pinMask, Color.Empty)
        {
            LedAddress = ledAddress;
            GroupName = groupName;
        }

        public byte[] LedAddress { get; }

        public string GroupName { get; }
    }

    /// <summary>
    /// LED read from a GPIO pin
    /// </summary>
    public class LedGpio : Led
    {
        /// <summary>
        /// Creates a LED description read from a GPIO pin
        /// </summary>
        public LedGpio(string ledName, string uiLable, Color ledColor, int port, int pin, int funcLevel)
            : base(ledName, uiLable, null, ledColor)
        {
            Port = port;
            Pin = pin;
            FuncLevel = funcLevel;
        }

        public int Port { get; }

        public int Pin { get; }

        public int FuncLevel { get; }
    }
}
