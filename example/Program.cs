using System;
using System.Collections;
using System.IO;
using System.Linq;
using Intel.SSR.Data.PlatformObject;
using Intel.SSR.Services.ConfigManager;

namespace Example
{
    /// <summary>
    /// Loads a platform file, the one given on the command line or the sample beside the program, and prints what was read
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point
        /// </summary>
        public static void Main(string[] args)
        {
            // A path given here is taken from the current folder; Load would look for it beside the library.
            var path = args.Length > 0 ? Path.GetFullPath(args[0]) : "platform.xml";
            var platform = ConfigManagerInterfaceControl.GetXmlInterface().Load(path);
            Console.WriteLine("Platform: " + platform.PlatformName);
            foreach (var port80 in platform.Ports80)
            {
                Console.WriteLine("Port 80: " + Describe(port80));
            }
            Console.WriteLine("Reset: " + Describe(platform.Reset));
            Console.WriteLine("Power: " + Describe(platform.Power));
            Console.WriteLine("Power control: " + Describe(platform.PowerControl));
            foreach (var voltage in platform.Voltages ?? Enumerable.Empty<object>())
            {
                Console.WriteLine("Voltage: " + Describe(voltage));
            }
            foreach (var led in platform.Leds ?? Enumerable.Empty<object>())
            {
                Console.WriteLine("LED: " + Describe(led));
            }
        }

        private static string Describe(object value)
        {
            switch (value)
            {
                case null:
                    return "none";
                case byte number:
                    return number.ToString("X2");
                case byte[] bytes:
                    return string.Join("|", bytes.Select(b => b.ToString("X2")));
                case IEnumerable items when !(value is string):
                    return "[" + string.Join("; ", items.Cast<object>().Select(Describe)) + "]";
            }
            var type = value.GetType();
            if (type.Assembly != typeof(PlatformObject).Assembly)
            {
                return value.ToString();
            }
            return type.Name + " { " + string.Join(", ", type.GetProperties().Select(p => p.Name + " = " + Describe(p.GetValue(value)))) + " }";
        }
    }
}
