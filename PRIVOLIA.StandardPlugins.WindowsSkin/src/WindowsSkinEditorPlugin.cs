/*
 * Builds the editing panel for the skin plugin named in EditorOf, for four kinds of edited object.
 * CreatePanel picks a user control by type descriptor. It passes EditedProxy, plus the object cast
 * to the matching layout type, and wraps the control in a panel sized to fit it. For any other
 * descriptor it returns null.
 */
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    [PRIVOLIAPluginEditorInfo("{99CF66E5-95A9-4c65-A90F-3183E208A92C}", 
        Version = "1.0", 
        EditorOf = "{28DA9022-E77C-41e6-807C-85119B07E70B}",
                AvailableTypes =
                PRIVOLIATypeDescriptor.User |
                PRIVOLIATypeDescriptor.VKeyboardLayout | 
                PRIVOLIATypeDescriptor.VKeyLayout | 
                PRIVOLIATypeDescriptor.VActualKeyLayout) 
    ]
    public class WindowsSkinEditorPlugin : CVKPluginEditorBase
    {
        override public Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            Panel panel = new Panel();
            switch (type)
            {
                case PRIVOLIATypeDescriptor.User:
                    WindowsSkinUserControl skinControl = 
                        new WindowsSkinUserControl(EditedProxy);
                    // The panel takes the control's size, so the host lays it out with the
                    // control's full dimensions.
                    panel.Size = skinControl.Size;
                    panel.Controls.Add(skinControl);
                    break;
                
                case PRIVOLIATypeDescriptor.VKeyboardLayout:
                    WindowsSkinKeyboardUserControl keyboardSkinControl = 
                        new WindowsSkinKeyboardUserControl(EditedProxy, o as VKeyboardLayout);
                    panel.Size = keyboardSkinControl.Size;
                    panel.Controls.Add(keyboardSkinControl);
                    break;
                
                case PRIVOLIATypeDescriptor.VKeyLayout:
                    WindowsSkinKeyUserControl keySkinControl = 
                        new WindowsSkinKeyUserControl(EditedProxy, o as VKeyLayout);
                    panel.Size = keySkinControl.Size;
                    panel.Controls.Add(keySkinControl);
                    break;

                case PRIVOLIATypeDescriptor.VActualKeyLayout:
                    WindowsSkinActualKeyUserControl actualkeySkinControl =
                        new WindowsSkinActualKeyUserControl(EditedProxy, o as VActualKeyLayout);
                        panel.Size = actualkeySkinControl.Size;
                        panel.Controls.Add(actualkeySkinControl);
                        break;

                default:
                  // Unsupported descriptors get null rather than an empty panel, and the panel
                  // created above is dropped.
                  return null;
            }
            return panel;
        }
    }
}
