using System.Windows.Forms;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// What a plugin reaches of the kernel through its <see cref="CVKPluginBase.Proxy"/>.
    /// </summary>
    public interface ICVKLivePluginProxy
    {
        /// <summary>
        /// Gets the configuration of the plugin.
        /// </summary>
        ICVKPluginConfigAccessor Config { get; }

        CVKContext CVKContext { get; }

        /// <summary>
        /// Same as <see cref="CVKContext"/>.
        /// </summary>
        CVKContext PRIVOLIAContext { get; }

        bool IsRunning { get; }

        ICVKPluginInfo PluginInfo { get; }

        /// <summary>
        /// Gets the folder of the plugin's own files. It exists and the path ends with a directory separator.
        /// </summary>
        string StoragePath { get; }
    }

    /// <summary>
    /// The live instance of a plugin.
    /// </summary>
    public interface ICVKLivePlugin : ICVKLivePluginProxy
    {
        /// <summary>
        /// Gets the stub of the plugin.
        /// </summary>
        PRIVOLIAPluginStub Stub { get; }
    }

    /// <summary>
    /// The plugin that an editor edits (<see cref="CVKPluginEditorBase.EditedProxy"/>).
    /// </summary>
    public interface ICVKLiveEditedPluginProxy : ICVKLivePluginProxy
    {
        /// <summary>
        /// Gets the edited plugin object.
        /// </summary>
        object Instance { get; }
    }

    /// <summary>
    /// The edition facet of an editor plugin.
    /// </summary>
    public interface ICVKLiveEdition
    {
        /// <summary>
        /// Creates the panel that edits <paramref name="o"/>, an object of kind <paramref name="type"/>.
        /// </summary>
        Panel CreatePanel( PRIVOLIATypeDescriptor type, object o );
    }
}
