/*
 * Registers an editor for the CommonTimerWindow plugin, matched by the EditorOf identifier and
 * offered for user types. CreatePanel returns an empty Panel whatever type or object it gets.
 */
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins.CommonTimerWindow {
    [PRIVOLIAPluginEditorInfo("{7561E761-0895-4934-A8F2-596219210770}",
    PublicName = "CommumTimerWindowEditor",
    EditorOf = "{62C9697A-95A1-475e-AFDE-1094B018382A}",
    AvailableTypes = PRIVOLIATypeDescriptor.User,
    Version = "1.0.0")]
    public class CommonTimerWindowsEditor : CVKPluginEditorBase
    {
        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            return new Panel();
        }
    }
}
