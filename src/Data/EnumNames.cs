using System;
using System.Linq;

namespace Intel.SSR.Data.PlatformObject
{
    /// <summary>
    /// Reads the access and power type names that the XML writes
    /// </summary>
    internal static class EnumNames
    {
        /// <summary>
        /// Converts a name, in any case, to its value; an unknown name gives the first value, None
        /// </summary>
        internal static T Parse<T>(string name) where T : struct, Enum
        {
            return Enum.GetNames<T>().Contains(name, StringComparer.OrdinalIgnoreCase) ? Enum.Parse<T>(name, true) : default;
        }
    }
}
