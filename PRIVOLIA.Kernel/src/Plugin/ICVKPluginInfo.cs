using System;
using System.Drawing;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Description of a plugin.
    /// </summary>
    public interface ICVKPluginInfo
    {
        Guid PluginID { get; }
        string PublicName { get; }
        string Description { get; }
        string RefUrl { get; }
        Version Version { get; }
        string[] Categories { get; }
        Icon Icon { get; }
        PRIVOLIAPluginStatus DefaultPluginStatus { get; }
    }

    /// <summary>
    /// Description of an editor plugin.
    /// </summary>
    public interface ICVKPluginEditorInfo
    {
        /// <summary>
        /// Gets the ID of the edited plugin.
        /// </summary>
        Guid EditorOf { get; }

        /// <summary>
        /// Gets the kinds of objects the editor creates panels for.
        /// </summary>
        PRIVOLIATypeDescriptor AvailableTypes { get; }
    }

    /// <summary>
    /// A discovered plugin with its dependencies.
    /// </summary>
    public interface ICVKPluginInfoExtended
    {
        ICVKPluginInfo Info { get; }

        /// <summary>
        /// Gets the plugins that must run for this one to run, in start order.
        /// </summary>
        ICVKPluginInfoExtended[] RunningRequired { get; }

        /// <summary>
        /// Gets the plugins that are started, when possible, before this one.
        /// </summary>
        ICVKPluginInfoExtended[] RunningOptional { get; }

        /// <summary>
        /// Gets the plugins that must stop when this one stops.
        /// </summary>
        ICVKPluginInfoExtended[] StopRequired { get; }

        /// <summary>
        /// Gets the editor description, null if the plugin is not an editor.
        /// </summary>
        ICVKPluginEditorInfo EditorInfo { get; }

        /// <summary>
        /// Gets the assembly qualified names of the services that must exist.
        /// </summary>
        string[] MustExist { get; }
    }
}
