using System;
using System.Collections.Generic;
using System.IO;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Discovers, starts and stops the plugins of a context.
    /// </summary>
    public interface ICVKPluginManager
    {
        ICVKConfigManager ConfigManager { get; }

        /// <summary>
        /// Discovers the plugins of the dll files of a directory.
        /// </summary>
        void DiscoverPlugins( DirectoryInfo dir, bool recurse );

        /// <summary>
        /// Discovers the plugins of the dll files of a directory; does nothing if it does not exist.
        /// </summary>
        void DiscoverPlugins( string dir, bool recurse );

        /// <summary>
        /// Discovers the plugins of a dll file.
        /// </summary>
        void DiscoverPlugins( FileInfo f );

        /// <summary>
        /// Discovers the plugins of a dll file; does nothing if it does not exist.
        /// </summary>
        void DiscoverPlugins( string fName );

        /// <summary>
        /// Starts the plugins whose status is <see cref="PRIVOLIAPluginStatus.AutomaticStart"/>. Only
        /// the first call does so, unless <paramref name="restart"/> is true.
        /// </summary>
        void AutoStart( bool restart );

        void StopAllPlugins();

        /// <summary>
        /// Gets the runnable editors of objects of kind <paramref name="t"/>, of the plugin
        /// <paramref name="pluginID"/> or, with Guid.Empty, of any plugin.
        /// </summary>
        IList<PRIVOLIAPluginStub> GetEditorPlugins( PRIVOLIATypeDescriptor t, Guid pluginID );

        event PluginDiscoveredEventHandler PluginDiscovered;

        event EventHandler PluginsDependencyPhasesBegin;

        event EventHandler PluginsDependencyPhasesEnded;

        /// <summary>
        /// Gets a discovered plugin by its ID.
        /// </summary>
        PRIVOLIAPluginStub this[Guid pluginID] { get; }

        /// <summary>
        /// Gets the plugin that provides a service object.
        /// </summary>
        PRIVOLIAPluginStub GetStubFor( ICVKService service );

        /// <summary>
        /// Gets every discovered plugin.
        /// </summary>
        ICollection<PRIVOLIAPluginStub> Plugins { get; }

        /// <summary>
        /// Gets the plugins that can run.
        /// </summary>
        ICollection<PRIVOLIAPluginStub> RunnablePlugins { get; }

        ICVKCategoryManager CategoryManager { get; }
    }
}
