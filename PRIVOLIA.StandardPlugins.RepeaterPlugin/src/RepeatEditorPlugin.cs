/*
 * Builds the settings panel for the repeater plugin and binds its three controls to one
 * configuration object. CreatePanel seeds user-level defaults on the edited plugin, then picks
 * either the keyboard's own configuration or the user-level one, and fills the controls from any
 * values already stored. After that, the two numeric boxes write back when they lose focus, and
 * the radio button writes back whenever its checked state changes.
 */
using System;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.RepeaterPlugin
{
    /// <summary>
    /// EditorOf carries the same identifier as RepeaterPlugin's own attribute. AvailableTypes lists
    /// exactly the two descriptor types that CreatePanel handles.
    /// </summary>
    [PRIVOLIAPluginEditorInfo( "{4E6600C4-FFD7-4741-B6AD-8FEF5B44266F}", EditorOf = "{2F01C819-0D9A-438d-AF3B-F115091FAB70}",
       PublicName = "Command Repeater Editor", Categories = new string[] { "Editor" },
      Version = "1.0.0", AvailableTypes = ( PRIVOLIATypeDescriptor.VKeyboard | PRIVOLIATypeDescriptor.User ) )]

    public class RepeatEditorPlugin : CVKPluginEditorBase
    {
        #region Variables

        private IObjectPluginConfig _config;
        private RepeaterPluginUserControl _uc;

        #endregion

        public override System.Windows.Forms.Panel CreatePanel( 
                                                    PRIVOLIATypeDescriptor type,
                                                    object o )
        {
            ( EditedProxy.Instance as RepeaterPlugin ).LoadDefaultUserConfiguration();

            // A keyboard panel edits that keyboard's own entries, which RepeaterPlugin prefers
            // over the user-level ones when both exist.
            if( type == PRIVOLIATypeDescriptor.VKeyboard  )
                _config = EditedProxy.Config[ (VKeyboard) o ];
            else if( type == PRIVOLIATypeDescriptor.User )
                _config = EditedProxy.Config.User;


            _uc = new RepeaterPluginUserControl();
            _uc.Dock = System.Windows.Forms.DockStyle.Fill;
            // Handlers are attached before values load, so setting the radio button can already
            // write OnKeyDownRepeating back, but only if the loaded value differs from the
            // control's current state.
            initUserControl();
            Panel p = new System.Windows.Forms.Panel();
            p.Size = _uc.Size;
            p.Controls.Add( _uc );
            return p;
        }

        private void initUserControl()
        {
            _uc.keyDownRadioButton.CheckedChanged += new EventHandler( OnRadioKeyDownCheckedChanged );
            // LostFocus stores the value whenever the box loses focus, even if it is unchanged,
            // which can create a keyboard-level entry that then overrides the user setting.
            _uc.RepeatingDelayNumericUpDown.LostFocus += new EventHandler( OnDelayChanged );
            _uc.RepeatingIntervalNumericUpDown.LostFocus += new EventHandler( OnIntervalChanged );

            // A missing key leaves the control at its designer default and stores nothing.
            if( _config[ "RepetitionInterval" ] != null )
                _uc.RepeatingIntervalNumericUpDown.Value = (Int32) _config[ "RepetitionInterval" ];

            if( _config[ "DelayBeforeRepetition" ] != null )
                _uc.RepeatingDelayNumericUpDown.Value = (Int32) _config[ "DelayBeforeRepetition" ];

            if (_config["OnKeyDownRepeating"] != null)
                _uc.keyDownRadioButton.Checked = (Boolean)_config["OnKeyDownRepeating"];
        }

        private void OnIntervalChanged( object sender, EventArgs e )
        {
                // The (Int32) cast drops any fractional part of the control's decimal Value.
                _config[ "RepetitionInterval" ] = (Int32)_uc.RepeatingIntervalNumericUpDown.Value;
        }

        private void OnDelayChanged( object sender, EventArgs e )
        {
                _config[ "DelayBeforeRepetition" ] = (Int32)_uc.RepeatingDelayNumericUpDown.Value;
        }
        private void OnRadioKeyDownCheckedChanged( object sender, EventArgs e )
        {
                _config[ "OnKeyDownRepeating" ] = _uc.keyDownRadioButton.Checked;
        }
    }
}
