using System.Collections.Generic;
using System.Linq;

namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Platform description read from a configuration file
    /// </summary>
    public class PlatformObject
    {
        public string PlatformName { get; set; }

        public bool IsPort80ReadingAvailible { get; set; }

        public bool IsResetOptionAvailible { get; set; }

        public bool IsPowerOptionAvailible { get; set; }

        public bool IsPowerControlAvailible { get; set; }

        public bool IsVoltagesReadingAvailible { get; set; }

        public bool IsLedsReadingAvailible { get; set; }

        public List<Port80> Ports80 { get; } = new List<Port80>();

        public Reset Reset { get; set; }

        public Power Power { get; set; }

        public PowerControl PowerControl { get; set; }

        public List<Voltage> Voltages { get; set; }

        public List<Led> Leds { get; set; }

        /// <summary>
        /// The board's two GPIO ports, 0 and 1, of eight pins each
        /// </summary>
        public List<GpioPort> GpioPorts { get; } = Enumerable.Range(0, 2)
            .Select(port => new GpioPort(port, Enumerable.Range(0, 8).Select(pin => new GpioPin(port, pin)).ToList()))
            .ToList();
    }

    /// <summary>
    /// GPIO port and its pins
    /// </summary>
    public class GpioPort
    {
        /// <summary>
        /// Creates a GPIO port
        /// </summary>
        public GpioPort(int portNumber, List<GpioPin> gpios)
        {
            PortNumber = portNumber;
            Gpios = gpios;
        }

        public int PortNumber { get; }

        public List<GpioPin> Gpios { get; }
    }

    /// <summary>
    /// Single pin of a GPIO port
    /// </summary>
    public class GpioPin
    {
        /// <summary>
        /// Creates a GPIO pin
        /// </summary>
        public GpioPin(int portNumber, int pinNumber)
        {
            PortNumber = portNumber;
            PinNumber = pinNumber;
        }

        public int PortNumber { get; }

        public int PinNumber { get; }
    }
}
