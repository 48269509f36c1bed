using Intel.SSR.Data.PlatformObject;

namespace Intel.SSR.Services.ConfigManager
{
    /// <summary>
    /// Main factory class to obtain ConfigManager interface
    /// </summary>
    public class ConfigManagerInterfaceControl
    {
        /// <summary>
        /// Gets the XML configuration manager interface
        /// </summary>
        /// <returns>IConfigManager implementation</returns>
        public static IConfigManager GetXmlInterface()
        {
            // A new instance per call, so callers never share the platformObject field kept by
            // XmlConfigManager between loads.
            return new XmlConfigManager();
        }
    }

    /// <summary>
    /// Interface for configuration manager service
    /// </summary>
    public interface IConfigManager
    {
        /// <summary>
        /// Loads platform configuration from XML file
        /// </summary>
        /// <param name="path">Path to XML configuration file</param>
        /// <returns>Loaded platform configuration object</returns>
        PlatformObject Load(string path);
    }
}
