using System.Windows.Forms;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Base class of plugin editors.
    /// </summary>
    public abstract class CVKPluginEditorBase : CVKPluginBase
    {
        /// <summary>
        /// Gets the edited plugin.
        /// </summary>
        public ICVKLiveEditedPluginProxy EditedProxy { get; internal set; }

        /// <summary>
        /// Creates the panel that edits <paramref name="o"/>, an object of kind <paramref name="type"/>.
        /// </summary>
        public abstract Panel CreatePanel( PRIVOLIATypeDescriptor type, object o );
    }
}
