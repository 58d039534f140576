/*
 * Builds the editing panels for the auto-scroll plugin, choosing one by the kind of object being
 * edited: a virtual keyboard, a single key or the user settings. For user settings it loads each
 * stored value from the edited proxy's user config into a control. It then hooks each control's
 * LostFocus event to write the value back. The combo-box handlers read the panel through the
 * shared _userPanel field, so they depend on the user panel having been built first.
 */
using System;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    /// <summary>
    /// CreatePanel handles the three descriptor values listed in AvailableTypes and returns null
    /// for any other type.
    /// </summary>
    [PRIVOLIAPluginEditorInfo("{17F783A1-E383-4D16-8608-2A4CCFCD7FCD}", EditorOf = "{DD7B7833-2A9B-453E-85C0-643593030D95}",
        PublicName = "AutoScroll Editor", Version = "1.0", Categories = new string[] { "Editor" },
        AvailableTypes = PRIVOLIATypeDescriptor.VKeyboard | PRIVOLIATypeDescriptor.VKey | PRIVOLIATypeDescriptor.User)]
    public class AutoScrollEditor : CVKPluginEditorBase
    {
        // Assigned only in the User branch of CreatePanel. Each new user panel replaces the
        // previous one, so the combo-box handlers always read the most recently built panel.
        AutoScrollEditorUserControl _userPanel;

        public override System.Windows.Forms.Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            if (type == PRIVOLIATypeDescriptor.VKeyboard)
            {
                Panel p = new Panel();
                // The keyboard control is wrapped in a plain Panel whose client area is sized to
                // fit the control.
                AutoScrollKeyboardUserControl keybuilder = new AutoScrollKeyboardUserControl(this.EditedProxy, o as VKeyboard);
                p.Controls.Add(keybuilder);
                p.ClientSize = keybuilder.Size;
                return p;
            }
            else if (type == PRIVOLIATypeDescriptor.VKey)
            {
                // The as-cast yields null when o is not a VKey, and that null is passed on to the
                // panel unchanged.
                VKey key = o as VKey;
                return new AutoScrollEditorVKeyPanel(this.EditedProxy, key);
            }

            else if (type == PRIVOLIATypeDescriptor.User)
            {
                (this.EditedProxy.Instance as AutoScrollPlugin).IniConfig();
                // The plugin's config is initialised just above, before any stored values are read
                // below.
                _userPanel = new AutoScrollEditorUserControl();

                // Each numeric setting is copied only when its key exists, so a missing key leaves
                // the control at its designer value.
                if (this.EditedProxy.Config.User["AutoScrollInterval"] != null)
                {
                    _userPanel.intervalNumericUpDown.Text = this.EditedProxy.Config.User["AutoScrollInterval"].ToString();
                }
                if (this.EditedProxy.Config.User["NbrScrollLigne"] != null)
                {
                    _userPanel.numberOfScrollInZoneNumericUpDown.Text = this.EditedProxy.Config.User["NbrScrollLigne"].ToString();
                }
                if (this.EditedProxy.Config.User["FirstKeyDuration"] != null)
                {
                    _userPanel.FirstKeyDurationNumericUpDown.Text = this.EditedProxy.Config.User["FirstKeyDuration"].ToString();
                }
                if (this.EditedProxy.Config.User["DurationLongClick"] != null)
                {
                    _userPanel.durationLongClickNumericUpDown.Text = this.EditedProxy.Config.User["DurationLongClick"].ToString();
                }

                // Stored 0 selects index 0 and stored 1 selects index 1. Any other integer, for
                // example 5, selects index 2 and is saved back as 2. A missing key selects index
                // 1.
                if (this.EditedProxy.Config.User["ListenMouseDown"] != null)
                {
                    if ((int)this.EditedProxy.Config.User["ListenMouseDown"] == 0)
                    {

                        _userPanel.ListenMouseDownComboBox.SelectedIndex = 0;
                    }
                    else if ((int)this.EditedProxy.Config.User["ListenMouseDown"] == 1)
                    {
                        _userPanel.ListenMouseDownComboBox.SelectedIndex = 1;

                    }
                    else
                    {
                        _userPanel.ListenMouseDownComboBox.SelectedIndex = 2;
                    }
                }
                else
                {
                    _userPanel.ListenMouseDownComboBox.SelectedIndex = 1;
                }
                // DropDownList stops typed text, so the index can only come from the list items.
                _userPanel.ListenMouseDownComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                // A missing key falls back to Keys.Space. If the stored key is not among the combo
                // items, nothing is selected.
                if (this.EditedProxy.Config.User["KeyContacter"] != null)
                {
                    _userPanel.keySimulateClickComboBox.SelectedItem = (Keys)this.EditedProxy.Config.User["KeyContacter"];
                }
                else
                {
                    _userPanel.keySimulateClickComboBox.SelectedItem = Keys.Space;
                }


                // on enregistre les modifs (affectation des nouvelles valeurs
                _userPanel.FirstKeyDurationNumericUpDown.LostFocus += new EventHandler(this.FirstKeyDurationNumericUpDown_LostFocus);
                // Values are saved only when a control loses focus, so an edit is not written
                // while the control still has focus.
                _userPanel.durationLongClickNumericUpDown.LostFocus += new EventHandler(this.durationLongClickNumericUpDown_LostFocus);
                _userPanel.intervalNumericUpDown.LostFocus += new EventHandler(this.intervalNumericUpDown_LostFocus);
                _userPanel.keySimulateClickComboBox.LostFocus += new EventHandler(this.keySimulateClickComboBox_LostFocus);
                _userPanel.ListenMouseDownComboBox.LostFocus += new EventHandler(this.ListenMouseDownComboBox_LostFocus);
                _userPanel.numberOfScrollInZoneNumericUpDown.LostFocus += new EventHandler(this.numberOfScrollInZoneNumericUpDown_LostFocus);

                Panel p = new Panel();
                p.Controls.Add(_userPanel);
                p.Size = _userPanel.Size;

                return p;
            }
            else return null;
        }

        // The cast from decimal to int truncates, so a value of 2.7 is stored as 2.
        private void numberOfScrollInZoneNumericUpDown_LostFocus(object sender, EventArgs e)
        {
            NumericUpDown t = (NumericUpDown)sender;
            this.EditedProxy.Config.User["NbrScrollLigne"] = (int)t.Value;
        }

        // Reads the combo through _userPanel rather than through sender, and maps each index
        // straight to the stored number.
        private void ListenMouseDownComboBox_LostFocus(object sender, EventArgs e)
        {
            if (_userPanel.ListenMouseDownComboBox.SelectedIndex == 0)
            {
                this.EditedProxy.Config.User["ListenMouseDown"] = 0;

            }
            else if (_userPanel.ListenMouseDownComboBox.SelectedIndex == 1)
            {
                this.EditedProxy.Config.User["ListenMouseDown"] = 1;

            }
            else
            {
                this.EditedProxy.Config.User["ListenMouseDown"] = 2;
            }
        }
        // When nothing is selected, SelectedItem is null and unboxing it to Keys throws. The catch
        // then shows a warning and leaves the stored key unchanged.
        private void keySimulateClickComboBox_LostFocus(object sender, EventArgs e)
        {
            try
            {
                this.EditedProxy.Config.User["KeyContacter"] = (Keys)_userPanel.keySimulateClickComboBox.SelectedItem;
            }
            catch
            {
                MessageBox.Show("Value not valide", "Warning");
            }



        }

        // Saved as int, with any fractional part dropped as in the other numeric handlers.
        private void intervalNumericUpDown_LostFocus(object sender, EventArgs e)
        {
            NumericUpDown t = (NumericUpDown)sender;
            this.EditedProxy.Config.User["AutoScrollInterval"] = (int)t.Value;
        }

        private void durationLongClickNumericUpDown_LostFocus(object sender, EventArgs e)
        {
            NumericUpDown t = (NumericUpDown)sender;
            this.EditedProxy.Config.User["DurationLongClick"] = (int)t.Value;
        }

        private void FirstKeyDurationNumericUpDown_LostFocus(object sender, EventArgs e)
        {
            NumericUpDown t = (NumericUpDown)sender;
            this.EditedProxy.Config.User["FirstKeyDuration"] = (int)t.Value;
        }
    }
}
