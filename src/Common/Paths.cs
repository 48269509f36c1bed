using System;

namespace Intel.SSR.Common.Paths
{
    /// <summary>
    /// Common file system locations
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Gets the folder that the running program's assemblies are loaded from
        /// </summary>
        public static string AssemblyDirectory
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
