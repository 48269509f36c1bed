using System.Collections.Generic;

namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Reset pulse on a GPIO pin
    /// </summary>
    public class Reset
    {
        /// <summary>
        /// Creates a reset description
        /// </summary>
        public Reset(int pulseDuration, bool pulseLevel, GpioPin gpioPin)
        {
            PulseDuration = pulseDuration;
            PulseLevel = pulseLevel;
            GpioPin = gpioPin;
        }

        public int PulseDuration { get; }

        public bool PulseLevel { get; }

        public GpioPin GpioPin { get; }
    }

    /// <summary>
    /// Power on and off pulses on a GPIO pin
    /// </summary>
    public class Power
    {
        /// <summary>
        /// Creates a power description
        /// </summary>
        public Power(int powerOnPulseDuration, int powerOffPulseDuration, bool pulseLevel, GpioPin gpioPin)
        {
            PowerOnPulseDuration = powerOnPulseDuration;
            PowerOffPulseDuration = powerOffPulseDuration;
            PulseLevel = pulseLevel;
            GpioPin = gpioPin;
        }

        public int PowerOnPulseDuration { get; }

        public int PowerOffPulseDuration { get; }

        public bool PulseLevel { get; }

        public GpioPin GpioPin { get; }
    }

    /// <summary>
    /// Ways of controlling the platform's power
    /// </summary>
    public enum PowerType
    {
        None,
        BellwinPowerSplitter,
        Gpio
    }

    /// <summary>
    /// Power control through a power splitter or a GPIO pin
    /// </summary>
    public class PowerControl
    {
        /// <summary>
        /// Creates a power control through a power splitter
        /// </summary>
        public PowerControl(BellwinPowerSplitter powerSplitter)
        {
            PowerSplitter = powerSplitter;
        }

        /// <summary>
        /// Creates a power control through a GPIO pin
        /// </summary>
        public PowerControl(GpioPin gpioPin)
        {
            GpioPin = gpioPin;
        }

        public BellwinPowerSplitter PowerSplitter { get; }

        public GpioPin GpioPin { get; }

        /// <summary>
        /// Converts a power type name, in any case, to its value; an unknown name gives None
        /// </summary>
        public static PowerType ConvertStringToPowerType(string powerType)
        {
            return EnumNames.Parse<PowerType>(powerType);
        }
    }

    /// <summary>
    /// Power splitter and its ports
    /// </summary>
    public class BellwinPowerSplitter
    {
        /// <summary>
        /// Creates a power splitter
        /// </summary>
        public BellwinPowerSplitter(List<PowerSplitterPort> ports)
        {
            Ports = ports;
        }

        public List<PowerSplitterPort> Ports { get; }
    }

    /// <summary>
    /// Single port of a power splitter
    /// </summary>
    public class PowerSplitterPort
    {
        /// <summary>
        /// Creates a power splitter port
        /// </summary>
        public PowerSplitterPort(int portNumber, bool isEnabled)
        {
            PortNumber = portNumber;
            IsEnabled = isEnabled;
        }

        public int PortNumber { get; }

        public bool IsEnabled { get; }
    }
}
