/*
 * Edits one key's "GroupName" entry in the plugin configuration. The constructor hosts the editor
 * control, takes its size and fills the text box from the closest configured value for the key.
 * When the text box loses focus, non-empty text is stored on the key and empty text removes the
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PRIVOLIA;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    #region class AutoScrollEditorVKeyPanel

	internal class AutoScrollEditorVKeyPanel : Panel
    {
        #region Ctor.
        internal AutoScrollEditorVKeyPanel(ICVKLiveEditedPluginProxy editedProxy, VKey editedVkey)
            : base()
        {
            _editedProxy = editedProxy;
            _editedVkey = editedVkey;

            _groupNamePanel = new AutoScrollVKeyEditorUserControl();

            this.Size = _groupNamePanel.Size;

            this.Controls.Add(_groupNamePanel);

            _groupNamePanel.tbGroupName.LostFocus += new System.EventHandler(tbGroupName_LostFocus);
            // The as-cast yields null when the value found is not a string, which leaves the text
            // box empty.
            _groupNamePanel.tbGroupName.Text = _editedProxy.Config.FindClosestValue("GroupName", _editedVkey) as string;
        }
        #endregion

        #region private methods

        private void tbGroupName_LostFocus(object sender, System.EventArgs e)
        {
            if (_groupNamePanel.tbGroupName.Text != string.Empty)
            {
                _editedProxy.Config[_editedVkey]["GroupName"] = _groupNamePanel.tbGroupName.Text;
            }
            else
            {
                // Removing the entry rather than storing an empty string means LoadZonesAndKeys
                // reads null for this key and leaves it out of the scan table.
                _editedProxy.Config[_editedVkey].Remove("GroupName");
            }
        }
        #endregion
        #region members
        AutoScrollVKeyEditorUserControl _groupNamePanel;
        VKey _editedVkey;
        ICVKLiveEditedPluginProxy _editedProxy;
        #endregion
    }
    #endregion
}
