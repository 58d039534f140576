using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins.TurboScrollPlugin
{
    /// <summary>
    /// This class compare two keys according them index number (which is set in the configuration files)
    /// </summary>
    public class KeyIndexComparer : IComparer<VKey>
    {
        private ICVKPluginConfigAccessor _config;

        public KeyIndexComparer(ICVKPluginConfigAccessor config)
        {
            _config = config;
        }

        /// <summary>
        /// Uses the index number defined in the configuration file to sort the keys.
        /// </summary>
        /// <param name="x">A key</param>
        /// <param name="y">A key</param>
        /// <returns>A number, positive if x is higher that y, 0 if they are equals</returns>
        public int Compare(VKey x, VKey y)
        {
            // Both keys must carry an integer "index". A key without one makes this unboxing cast
            // throw.
            int indexX = (int)_config[x]["index"];
            int indexY = (int)_config[y]["index"];
            return indexX.CompareTo(indexY);
        }
    }
}
