using System;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Raised for each plugin found in a newly discovered assembly.
    /// </summary>
    public delegate void PluginDiscoveredEventHandler( PluginDiscoveredEventArgs e );

    public class PluginDiscoveredEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the discovered plugin.
        /// </summary>
        public ICVKPluginInfoExtended Info { get; set; }
    }
}
