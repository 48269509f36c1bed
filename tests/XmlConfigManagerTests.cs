/*
 * Checks the XML configuration loader from start to finish. Each test writes a small platform
 * document to disk, loads it through the interface from ConfigManagerInterfaceControl, and checks
 * the PlatformObject it gets back. Write wraps the section elements in a Platform root whose
 * PlatformName is always Board. Load writes its file to the temp folder and deletes it whether or
 * not loading succeeds. The tests cover path resolution, missing and empty paths, access type
 * names in mixed case, the fallbacks when sections are absent, and how pipe-separated hex lists
 * become bytes.
 */
using System;
using System.Drawing;
using System.IO;
using Intel.SSR.Data.PlatformObject;
using Intel.SSR.Services.ConfigManager;
using Xunit;

namespace ConfigManager.Tests
{
    public class XmlConfigManagerTests
    {
        /// <summary>
        /// A Port80 element whose text is False; the tests expect it to leave
        /// IsPort80ReadingAvailible false and Ports80 empty, so they prepend it while another
        /// section is under test.
        /// </summary>
        private const string NoPort80 = "<Port80>False</Port80>";

        /// <summary>
        /// Names the file with a fresh GUID in the given folder, so each call gets its own file
        /// even when tests share a folder; returns the full path for the caller to load and delete.
        /// </summary>
        private static string Write(string folder, string sections)
        {
            var path = Path.Combine(folder, Guid.NewGuid() + ".xml");
            File.WriteAllText(path, "<Platform PlatformName=\"Board\">" + sections + "</Platform>");
            return path;
        }

        /// <summary>
        /// The path passed on is absolute, so it is used as given; the finally removes the file
        /// even when Load throws.
        /// </summary>
        private static PlatformObject Load(string sections)
        {
            var path = Write(Path.GetTempPath(), sections);
            try
            {
                return ConfigManagerInterfaceControl.GetXmlInterface().Load(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GetXmlInterfaceHandsOutANewManagerEachCall()
        {
            // Each call is expected to return a distinct XmlConfigManager, so tests can't share
            // loader state through one instance.
            var first = ConfigManagerInterfaceControl.GetXmlInterface();

            Assert.IsType<XmlConfigManager>(first);
            Assert.NotSame(first, ConfigManagerInterfaceControl.GetXmlInterface());
        }

        [Fact]
        public void LoadReadsTheFileAtAnAbsolutePath()
        {
            var platform = Load(NoPort80);

            Assert.Equal("Board", platform.PlatformName);
            Assert.False(platform.IsPort80ReadingAvailible);
            Assert.Empty(platform.Ports80);
        }

        [Fact]
        public void LoadFindsARelativeNameBesideTheAssembly()
        {
            var path = Write(AppContext.BaseDirectory, NoPort80);
            try
            {
                // Only the bare file name is passed, so this depends on Load resolving relative
                // names against AppContext.BaseDirectory, where Write put the file.
                Assert.Equal("Board", ConfigManagerInterfaceControl.GetXmlInterface().Load(Path.GetFileName(path)).PlatformName);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadOfAMissingFileThrowsNamingThePath()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            var error = Assert.Throws<FileNotFoundException>(() => ConfigManagerInterfaceControl.GetXmlInterface().Load(path));
            // The exception message must include the full path that was requested, not just the
            // file name.
            Assert.Contains(path, error.Message);
        }

        [Fact]
        public void LoadOfNoPathGivesANewPlatformObject()
        {
            // Null and empty paths are expected not to throw but to give a fresh object whose
            // PlatformName is still unset.
            Assert.Null(ConfigManagerInterfaceControl.GetXmlInterface().Load(null).PlatformName);
            Assert.Null(ConfigManagerInterfaceControl.GetXmlInterface().Load("").PlatformName);
        }

        [Fact]
        public void Port80IsReadDirectlyThroughTheMcuCardAndOverI2c()
        {
            // The access type names come in mixed case (direct, MCUCARD, I2c), as the
            // case-insensitive EnumNames.Parse accepts them.
            var direct = Load("<Port80 Port80ReadAccessType=\"direct\" PortName=\"P80\" UiLable=\"Post\">True</Port80>");
            var mcuCard = Load("<Port80 Port80ReadAccessType=\"MCUCARD\" Address=\"1F|20\">True</Port80>");
            var i2c = Load("<Port80 Port80ReadAccessType=\"I2c\" DeviceAddress=\"50\" PortBuffer=\"0A|FF\">True</Port80>");

            Assert.True(direct.IsPort80ReadingAvailible);
            var port = Assert.Single(direct.Ports80);
            Assert.Equal(("P80", "Post"), (port.PortName, port.UiLable));
            // Byte lists are pipe-separated hex, so 1F|20 gives { 0x1F, 0x20 }, and DeviceAddress
            // 50 gives the single byte 0x50.
            Assert.Equal(new byte[] { 0x1F, 0x20 }, Assert.IsType<Port80McuCard>(Assert.Single(mcuCard.Ports80)).Address);
            var i2cPort = Assert.IsType<Port80I2c>(Assert.Single(i2c.Ports80));
            Assert.Equal(0x50, i2cPort.DeviceAddress);
            Assert.Equal(new byte[] { 0x0A, 0xFF }, i2cPort.PortBuffer);
        }

        [Fact]
        public void Port80OfAnUnknownAccessTypeAddsNothing()
        {
            // Serial is not a Port80ReadAccessTypes name, so it parses to None; the section still
            // marks port 80 available, but no Port80 is added.
            var platform = Load("<Port80 Port80ReadAccessType=\"Serial\" PortName=\"P80\">True</Port80>");

            Assert.True(platform.IsPort80ReadingAvailible);
            Assert.Empty(platform.Ports80);
        }

        [Fact]
        public void ResetAndPowerTakeTheirDurationsAndPins()
        {
            var platform = Load(NoPort80 + "<Reset PulseDuration=\"300\">True</Reset>"
                + "<Power PowerOnPulseDuration=\"400\" PowerOffPulseDuration=\"6000\">True</Power>");

            Assert.True(platform.IsResetOptionAvailible);
            Assert.Equal(300, platform.Reset.PulseDuration);
            // Assert.Same checks that the reset pin is the instance held in GpioPorts, not a new
            // GpioPin with equal numbers.
            Assert.Same(platform.GpioPorts[0].Gpios[0], platform.Reset.GpioPin);
            Assert.True(platform.IsPowerOptionAvailible);
            Assert.Equal((400, 6000), (platform.Power.PowerOnPulseDuration, platform.Power.PowerOffPulseDuration));
            // No pin is given in the XML, so power is expected on port 1 pin 0.
            Assert.Equal((1, 0), (platform.Power.GpioPin.PortNumber, platform.Power.GpioPin.PinNumber));
        }

        [Fact]
        public void Port80ResetAndPowerFallBackToDefaultsWhenAbsent()
        {
            // An empty document still yields Reset and Power: a reset pulse of 200 on port 0 pin
            // 0, and power pulses of 200 on and 5000 off on port 1 pin 0.
            var platform = Load("");

            Assert.False(platform.IsPort80ReadingAvailible);
            Assert.Empty(platform.Ports80);
            Assert.Equal(200, platform.Reset.PulseDuration);
            Assert.Equal((0, 0), (platform.Reset.GpioPin.PortNumber, platform.Reset.GpioPin.PinNumber));
            Assert.Equal((200, 5000), (platform.Power.PowerOnPulseDuration, platform.Power.PowerOffPulseDuration));
            Assert.Same(platform.GpioPorts[1].Gpios[0], platform.Power.GpioPin);
        }

        [Fact]
        public void PowerControlReadsTheSplitterPorts()
        {
            var platform = Load(NoPort80 + "<PowerControl IsAvailable=\"True\" PowerType=\"BellwinPowerSplitter\"><BellwinPowerSplitter>"
                + "<PowerSplitterPort PortNumber=\"1\">True</PowerSplitterPort><PowerSplitterPort PortNumber=\"3\">False</PowerSplitterPort>"
                + "</BellwinPowerSplitter></PowerControl>");

            Assert.True(platform.IsPowerControlAvailible);
            Assert.Collection(platform.PowerControl.PowerSplitter.Ports,
                port => Assert.Equal((1, true), (port.PortNumber, port.IsEnabled)),
                port => Assert.Equal((3, false), (port.PortNumber, port.IsEnabled)));
        }

        /// <summary>
        /// With no AcGpioControl, GPIO power control takes port 1 pin 1; a GpioPin of ac1, in lower
        /// case, moves it to pin 2.
        /// </summary>
        [Theory]
        [InlineData("", 1)]
        [InlineData("<AcGpioControl GpioPin=\"ac1\"/>", 2)]
        public void PowerControlThroughGpioUsesPort1Pin1OrPin2ForAc1(string acGpioControl, int pin)
        {
            var platform = Load(NoPort80 + "<PowerControl IsAvailable=\"True\" PowerType=\"gpio\">" + acGpioControl + "</PowerControl>");

            Assert.Same(platform.GpioPorts[1].Gpios[pin], platform.PowerControl.GpioPin);
        }

        [Fact]
        public void VoltagesAreReadThroughTheMcuCardAndOverI2c()
        {
            var platform = Load(NoPort80 + "<Voltages IsAvailable=\"True\">"
                + "<Voltage VoltageReadAccessType=\"McuCard\" VoltageName=\"V1\" UiLable=\"Core\" HighBytes=\"01|02\" LowBytes=\"03\""
                + " Attenuation=\"2.5\" range=\"0A|FF\" ValidateRange=\"True\"/>"
                + "<Voltage VoltageReadAccessType=\"I2c\" VoltageName=\"V2\" range=\"10|20\" ValidateRange=\"False\" Address=\"48\" factor=\"0.5\"/>"
                + "<Voltage VoltageReadAccessType=\"I2c\" VoltageName=\"V3\" range=\"00|01\" ValidateRange=\"False\" Address=\"49\"/>"
                + "</Voltages>");

            Assert.True(platform.IsVoltagesReadingAvailible);
            Assert.Equal(3, platform.Voltages.Count);
            var mcuCard = Assert.IsType<VoltageMcuCard>(platform.Voltages[0]);
            // range is low|high in hex, so 0A|FF gives Low 10 and High 255, and 10|20 on the next
            // voltage gives 16 and 32.
            Assert.Equal(("V1", "Core", 10, 255, true), (mcuCard.VoltageName, mcuCard.UiLable, mcuCard.Low, mcuCard.High, mcuCard.ValidateRange));
            Assert.Equal(new byte[] { 1, 2 }, mcuCard.HighBytes);
            Assert.Equal(new byte[] { 3 }, mcuCard.LowBytes);
            Assert.Equal(2.5, mcuCard.Attenuation);
            var withFactor = Assert.IsType<VoltageI2c>(platform.Voltages[1]);
            Assert.Equal((16, 32, false, 0.5), (withFactor.Low, withFactor.High, withFactor.ValidateRange, withFactor.Factor));
            Assert.Equal(new byte[] { 0x48 }, withFactor.Address);
            // The third voltage has no factor attribute, and its Factor is expected to be 1, the
            // VoltageI2c default.
            Assert.Equal(1, Assert.IsType<VoltageI2c>(platform.Voltages[2]).Factor);
        }

        [Fact]
        public void LedsAreReadByIoThroughTheMcuCardAndByGpio()
        {
            var platform = Load(NoPort80 + "<Leds IsAvailable=\"True\">"
                + "<Led LedReadAccessType=\"IO\" LedName=\"L1\" UiLable=\"Status\" PinMask=\"80\" LedColor=\"Green\"/>"
                + "<Led LedReadAccessType=\"McuCard\" LedName=\"L2\" LedAddress=\"0C\" PinMask=\"04\" GroupName=\"Front\"/>"
                + "<Led LedReadAccessType=\"Gpio\" LedName=\"L3\" LedColor=\"Red\" Port=\"1\" Pin=\"5\" FuncLevel=\"0\"/>"
                + "</Leds>");

            Assert.True(platform.IsLedsReadingAvailible);
            Assert.Equal(3, platform.Leds.Count);
            // IO in the XML matches Io in any case, and the plain Led keeps its named colour
            // Green.
            Assert.Equal(("L1", "Status", Color.Green), (platform.Leds[0].LedName, platform.Leds[0].UiLable, platform.Leds[0].LedColor));
            Assert.Equal(new byte[] { 0x80 }, platform.Leds[0].PinMask);
            var mcuCard = Assert.IsType<LedMcuCard>(platform.Leds[1]);
            Assert.Equal(new byte[] { 0x0C }, mcuCard.LedAddress);
            // LedMcuCard passes PinMask to the base constructor with Color.Empty, so only the GPIO
            // and IO kinds carry a colour.
            Assert.Equal(new byte[] { 0x04 }, mcuCard.PinMask);
            Assert.Equal("Front", mcuCard.GroupName);
            var gpio = Assert.IsType<LedGpio>(platform.Leds[2]);
            // LedGpio passes a null PinMask to the base, so its pin is described by Port, Pin and
            // FuncLevel instead.
            Assert.Equal((Color.Red, 1, 5, 0), (gpio.LedColor, gpio.Port, gpio.Pin, gpio.FuncLevel));
        }
    }
}
