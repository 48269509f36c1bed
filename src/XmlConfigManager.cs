/*
 * Builds a PlatformObject from an XML platform description. Load resolves the file path, creates a
 * fresh object in the platformObject field and then runs one reader per section: Port80, Reset,
 * Power, PowerControl, Voltages and Leds. Each reader writes an availability flag and, when that
 * flag is true, the matching hardware description into the shared field. The Reset, Power and GPIO
 * power-control readers take pins from platformObject.GpioPorts, so the object's GPIO ports must
 * already be populated when they run. Multi-byte attributes are pipe-separated hexadecimal
 * strings, decoded by ConvertStringToByteArray.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using System.Drawing;
using Intel.SSR.Common.Paths;
using Intel.SSR.Data.PlatformObject;


namespace Intel.SSR.Services.ConfigManager
{
    /// <summary>
    /// XML implementation of configuration manager service
    /// </summary>
    public class XmlConfigManager : IConfigManager
    {
        /// <summary>
        /// Shared state for the Read* helpers; it is only valid after Load has assigned it, so the
        /// helpers must not be called on their own.
        /// </summary>
        private PlatformObject platformObject;

        /// <summary>
        /// Loads platform configuration from XML file
        /// </summary>
        /// <param name="path">Path to XML configuration file</param>
        /// <returns>Loaded platform configuration object</returns>
        public PlatformObject Load(string path)
        {
            try
            {
                // A null or empty path is not an error: the caller gets a new PlatformObject and
                // no file is read.
                if (string.IsNullOrEmpty(path))
                {
                    return new PlatformObject();
                }

                // If not rooted, try the executing assembly's directory, then the common assembly directory
                if (!Path.IsPathRooted(path))
                {
                    var currentPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), path);
                    if (!File.Exists(currentPath))
                    {
                        // The fallback path is not checked here; if it is also missing, the
                        // existence check below throws with this fallback path in the message.
                        path = Path.Combine(Paths.AssemblyDirectory, path);
                    }
                    else
                    {
                        path = currentPath;
                    }
                }

                if (!File.Exists(path))
                {

                    throw new FileNotFoundException(String.Format("Cannot locate file: {0}", path));
                }

                var xmlFile = new XPathDocument(path);
                var root = xmlFile.CreateNavigator();
                platformObject = new PlatformObject();
                // The root element must be named Platform; otherwise SelectSingleNode returns null
                // and this line throws.
                platformObject.PlatformName = root.SelectSingleNode("Platform").GetAttribute("PlatformName", "");
                // The call order matters only in that every reader writes into the object just
                // created above; a missing section element gives a null node, which each reader
                // handles itself.
                ReadPort80Properties(root.SelectSingleNode("//Platform/Port80"));
                ReadResetProperties(root.SelectSingleNode("//Platform/Reset"));
                ReadPowerProperties(root.SelectSingleNode("//Platform/Power"));
                ReadPowerControlProperties(root.SelectSingleNode("//Platform/PowerControl"));
                ReadVoltagesProperties(root.SelectSingleNode("//Platform/Voltages"));
                ReadLedsProperties(root.SelectSingleNode("//Platform/Leds"));
                return platformObject;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void ReadPort80Properties(XPathNavigator node)
        {
            if (node == null)
            {
                return;
            }

            // Its availability comes from the element text, not an IsAvailable attribute.
            platformObject.IsPort80ReadingAvailible = Convert.ToBoolean(node.Value);
            // Convert.ToBoolean accepts "true" or "false" in any letter case; other text,
            // including empty element text, throws FormatException.
            if (!platformObject.IsPort80ReadingAvailible)
            {
                return;
            }

            // Only one Port80 entry is ever added per load, and an access type not listed in the
            // switch adds none.
            var accessType = Port80.ConvertStringToPort80ReadAccessTypes(node.GetAttribute("Port80ReadAccessType", ""));
            switch (accessType)
            {
                case Port80ReadAccessTypes.Direct:
                    platformObject.Ports80.Add(new Port80(node.GetAttribute("PortName", ""), node.GetAttribute("UiLable", "")));
                    break;
                case Port80ReadAccessTypes.McuCard:
                    platformObject.Ports80.Add(new Port80McuCard(node.GetAttribute("PortName", ""), node.GetAttribute("UiLable", ""),
                        ConvertStringToByteArray(node.GetAttribute("Address", ""))));
                    break;
                case Port80ReadAccessTypes.I2c:
                    // DeviceAddress is parsed as hexadecimal, so "50" gives 0x50; a value above FF
                    // throws OverflowException.
                    platformObject.Ports80.Add(new Port80I2c(node.GetAttribute("PortName", ""), node.GetAttribute("UiLable", ""),
                        Convert.ToByte(node.GetAttribute("DeviceAddress", ""), 16),
                        ConvertStringToByteArray(node.GetAttribute("PortBuffer", ""))));
                    break;
            }
        }

        private void ReadResetProperties(XPathNavigator node)
        {
            if (node != null)
            {
                platformObject.IsResetOptionAvailible = Convert.ToBoolean(node.Value);
                if (platformObject.IsResetOptionAvailible)
                {
                    // PulseDuration is decimal and required here, because an absent attribute
                    // gives an empty string, which Convert.ToInt32 rejects. The pin is always the
                    // first GPIO of port 0.
                    platformObject.Reset = new Reset(Convert.ToInt32(node.GetAttribute("PulseDuration", "")), true, platformObject.GpioPorts[0].Gpios[0]);
                }
            }
            else
            {
                // With no Reset element, a default reset with a 200 pulse duration is created, but
                // IsResetOptionAvailible is left as it was. When the element is present but false,
                // no Reset is created.
                platformObject.Reset = new Reset(200, true, platformObject.GpioPorts[0].Gpios[0]);
            }
        }

        private void ReadPowerProperties(XPathNavigator node)
        {
            if (node != null)
            {
                platformObject.IsPowerOptionAvailible = Convert.ToBoolean(node.Value);
                if (platformObject.IsPowerOptionAvailible)
                {
                    platformObject.Power = new Power(Convert.ToInt32(node.GetAttribute("PowerOnPulseDuration", "")),
                        Convert.ToInt32(node.GetAttribute("PowerOffPulseDuration", "")), true, platformObject.GpioPorts[1].Gpios[0]);
                }
            }
            else
            {
                // Without a Power element, the defaults are a 200 power-on pulse and a 5000
                // power-off pulse on the first GPIO of port 1, again without touching the
                // availability flag.
                platformObject.Power = new Power(200, 5000, true, platformObject.GpioPorts[1].Gpios[0]);
            }
        }

        private void ReadPowerControlProperties(XPathNavigator node)
        {
            if (node == null)
            {
                return;
            }

            // Unlike Port80, Reset and Power, availability comes from the IsAvailable attribute; a
            // missing attribute yields an empty string, and Convert.ToBoolean throws on it.
            platformObject.IsPowerControlAvailible = Convert.ToBoolean(node.GetAttribute("IsAvailable", ""));
            if (!platformObject.IsPowerControlAvailible)
            {
                return;
            }

            switch (PowerControl.ConvertStringToPowerType(node.GetAttribute("PowerType", "")))
            {
                case PowerType.BellwinPowerSplitter:
                    platformObject.PowerControl = new PowerControl(new BellwinPowerSplitter(ReadPowerSplitterPorts(node)));
                    break;
                case PowerType.Gpio:
                    platformObject.PowerControl = new PowerControl(GetPowerControlGpioPin(node));
                    break;
            }
        }

        private List<PowerSplitterPort> ReadPowerSplitterPorts(XPathNavigator node)
        {
            var ports = new List<PowerSplitterPort>();
            if (node != null)
            {
                // The leading // searches the whole document, not just this node, so any
                // PowerSplitterPort under any BellwinPowerSplitter element is collected.
                var iterator = node.Select("//BellwinPowerSplitter/PowerSplitterPort");
                // The iterator starts before the first match, so it is advanced once before the
                // loop. The loop is bounded by Count rather than by MoveNext's result.
                iterator.MoveNext();
                for (int i = 0; i < iterator.Count; i++)
                {
                    // PortNumber is decimal, and the element text gives the port's on/off state,
                    // for example <PowerSplitterPort PortNumber="2">true</PowerSplitterPort>.
                    ports.Add(new PowerSplitterPort(Convert.ToInt32(iterator.Current.GetAttribute("PortNumber", "")),
                        Convert.ToBoolean(iterator.Current.Value)));
                    iterator.MoveNext();
                }
            }
            return ports;
        }

        private GpioPin GetPowerControlGpioPin(XPathNavigator node)
        {
            // The default is the second GPIO of port 1. Only a GpioPin value of AC1, in any letter
            // case, switches to the third; any other value keeps the default.
            var pin = platformObject.GpioPorts[1].Gpios[1];
            var iterator = node.Select("//AcGpioControl");
            iterator.MoveNext();
            var pinName = iterator.Current.GetAttribute("GpioPin", "");
            if (!string.IsNullOrEmpty(pinName) && pinName.ToUpper() == "AC1")
            {
                pin = platformObject.GpioPorts[1].Gpios[2];
            }
            return pin;
        }

        private void ReadVoltagesProperties(XPathNavigator node)
        {
            if (node != null)
            {
                platformObject.IsVoltagesReadingAvailible = Convert.ToBoolean(node.GetAttribute("IsAvailable", ""));
                if (platformObject.IsVoltagesReadingAvailible)
                {
                    platformObject.Voltages = GetVoltages(node);
                }
            }
        }

        private List<Voltage> GetVoltages(XPathNavigator node)
        {
            var voltages = new List<Voltage>();
            // This is also a document-wide search, so every Voltage element is read, wherever it
            // sits.
            var iterator = node.Select("//Voltage");
            iterator.MoveNext();
            for (int i = 0; i < iterator.Count; i++)
            {
                var current = iterator.Current;
                // The range attribute must hold at least two pipe-separated hex bytes, for example
                // "0|FF" giving 0x00 and 0xFF. If it is missing, the result is null and indexing
                // it below throws.
                var range = ConvertStringToByteArray(current.GetAttribute("range", ""));
                switch (Voltage.ConvertStringToVoltageReadAccessTypes(current.GetAttribute("VoltageReadAccessType", "")))
                {
                    case VoltageReadAccessTypes.McuCard:
                        voltages.Add(new VoltageMcuCard(current.GetAttribute("VoltageName", ""), current.GetAttribute("UiLable", ""),
                            ConvertStringToByteArray(current.GetAttribute("HighBytes", "")),
                            ConvertStringToByteArray(current.GetAttribute("LowBytes", "")),
                            Convert.ToDouble(current.GetAttribute("Attenuation", "")),
                            range[0], range[1],
                            Convert.ToBoolean(current.GetAttribute("ValidateRange", ""))));
                        break;
                    case VoltageReadAccessTypes.I2c:
                        // The factor attribute is optional for I2C voltages; when it is empty, the
                        // constructor without a factor is used.
                        if (!string.IsNullOrEmpty(current.GetAttribute("factor", "")))
                        {
                            voltages.Add(new VoltageI2c(current.GetAttribute("VoltageName", ""), current.GetAttribute("UiLable", ""),
                                range[0], range[1],
                                Convert.ToBoolean(current.GetAttribute("ValidateRange", "")),
                                ConvertStringToByteArray(current.GetAttribute("Address", "")),
                                Convert.ToDouble(current.GetAttribute("factor", ""))));
                        }
                        else
                        {
                            voltages.Add(new VoltageI2c(current.GetAttribute("VoltageName", ""), current.GetAttribute("UiLable", ""),
                                range[0], range[1],
                                Convert.ToBoolean(current.GetAttribute("ValidateRange", "")),
                                ConvertStringToByteArray(current.GetAttribute("Address", ""))));
                        }
                        break;
                }
                // Voltages with an access type not covered by the switch are skipped, but the
                // iterator still advances.
                iterator.MoveNext();
            }
            return voltages;
        }

        private void ReadLedsProperties(XPathNavigator node)
        {
            if (node != null)
            {
                platformObject.IsLedsReadingAvailible = Convert.ToBoolean(node.GetAttribute("IsAvailable", ""));
                if (platformObject.IsLedsReadingAvailible)
                {
                    platformObject.Leds = GetLeds(node);
                }
            }
        }

        private List<Led> GetLeds(XPathNavigator node)
        {
            var leds = new List<Led>();
            // Every Led element in the document is read, regardless of this node's position.
            var iterator = node.Select("//Led");
            iterator.MoveNext();
            for (int i = 0; i < iterator.Count; i++)
            {
                var current = iterator.Current;
                switch (Led.ConvertStringToLedReadAccessTypes(current.GetAttribute("LedReadAccessType", "")))
                {
                    case LedReadAccessTypes.Io:
                        leds.Add(new Led(current.GetAttribute("LedName", ""), current.GetAttribute("UiLable", ""),
                            ConvertStringToByteArray(current.GetAttribute("PinMask", "")),
                            Color.FromName(current.GetAttribute("LedColor", ""))));
                        break;
                    case LedReadAccessTypes.McuCard:
                        leds.Add(new LedMcuCard(current.GetAttribute("LedName", ""), current.GetAttribute("UiLable", ""),
                            ConvertStringToByteArray(current.GetAttribute("LedAddress", "")),
                            ConvertStringToByteArray(current.GetAttribute("PinMask", "")),
                            current.GetAttribute("GroupName", "")));
                        break;
                    case LedReadAccessTypes.Gpio:
                        leds.Add(new LedGpio(current.GetAttribute("LedName", ""), current.GetAttribute("UiLable", ""),
                            Color.FromName(current.GetAttribute("LedColor", "")),
                            int.Parse(current.GetAttribute("Port", "")),
                            int.Parse(current.GetAttribute("Pin", "")),
                            int.Parse(current.GetAttribute("FuncLevel", ""))));
                        break;
                }
                iterator.MoveNext();
            }
            return leds;
        }

        /// <summary>
        /// Splits on '|' and parses each part as hexadecimal, so "0A|ff|3" becomes {0x0A, 0xFF,
        /// 0x03}. A null or empty input returns null rather than an empty array.
        /// </summary>
        private byte[] ConvertStringToByteArray(string str)
        {
            byte[] bytes = null;
            if (!string.IsNullOrEmpty(str))
            {
                var parts = str.Split('|');
                // String.Split always returns at least one element, so this check never skips the
                // conversion.
                if (parts.Length > 0)
                {
                    bytes = new byte[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // An empty part, such as the one produced by "0A||FF", or a value above FF
                        // throws FormatException or OverflowException.
                        bytes[i] = Convert.ToByte(parts[i], 16);
                    }
                }
            }
            return bytes;
        }
    }
}
