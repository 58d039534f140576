using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin
{
    /// <summary>
    /// Schnittstelle/Plugin, ein Standardplugin, das dem Anwender das Editieren ermöglicht
    /// </summary>
    public partial class BasicEditorPluginExtension : UserControl
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public BasicEditorPluginExtension()
        {
            // The panel starts with no controls. AutoScroll adds scroll bars once child controls
            // exceed its area.
            InitializeComponent();
        }
    }
}
