using System;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Edits the radar's user settings in a <see cref="PointerDeviceRadarUserPanel"/>; each change is
    /// stored at once and the radar uses it at its next start.
    /// </summary>
    [PRIVOLIAPluginEditorInfo("{88A9F455-ED95-4C2B-A48D-2B7025ACAAA6}", AvailableTypes = PRIVOLIATypeDescriptor.User, EditorOf = "{0BAF307A-7B50-4b5d-84EC-620876E80C7B}", PublicName = "Radar editor", Categories = new string[] { "Editor" })]
    public class PointerDeviceRadarEditor : CVKPluginEditorBase
    {
        /// <summary>Interval of the common timer in milliseconds: dragAndDropInterval counts its ticks.</summary>
        private const int CommonTimerInterval = 100;

        PointerDeviceRadar EditedPlugin { get { return EditedProxy.Instance as PointerDeviceRadar; } }

        IObjectPluginConfig User { get { return EditedProxy.Config.User; } }

        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            if (type != PRIVOLIATypeDescriptor.User) return null;
            EditedPlugin.InitConfig();
            PointerDeviceRadarUserPanel uc = new PointerDeviceRadarUserPanel();

            uc.defineKeyTextBox.Text = User["defineKey"].ToString();
            // The button hands the focus to the box, where the next key pressed becomes the switch.
            uc.btnDefineKey.Click += delegate { uc.defineKeyTextBox.Focus(); };
            uc.defineKeyTextBox.KeyDown += delegate(object s, KeyEventArgs e)
            {
                User["defineKey"] = e.KeyCode;
                uc.defineKeyTextBox.Text = e.KeyCode.ToString();
                e.SuppressKeyPress = true;
            };

            uc.colorDialog1.Color = uc.pictureBox_Color.BackColor = (Color)User["colorLine"];
            uc.btnColor.Click += delegate
            {
                if (uc.colorDialog1.ShowDialog() == DialogResult.OK)
                    User["colorLine"] = uc.pictureBox_Color.BackColor = uc.colorDialog1.Color;
            };

            Bind(uc.rotateSpeedUpDown, "rotateSpeed", 1);
            Bind(uc.mouseSpeedUpDown, "mouseSpeed", 1);
            Bind(uc.arrowUpDown, "arrowMove", 1);
            // The drag release is counted in common timer ticks, the cross's turn in rotate ticks;
            // the panel shows both in seconds.
            Bind(uc.dragAndDropUpDown, "dragAndDropInterval", CommonTimerInterval / 1000m);
            Bind(uc.rotateCrossUpDown, "crossSpeed", Convert.ToInt32(User["rotateSpeed"]) / 1000m);
            uc.dragAndDropCheckBox.CheckState = (CheckState)User["dragAndDropCheck"];
            uc.dragAndDropCheckBox.CheckedChanged += delegate { User["dragAndDropCheck"] = uc.dragAndDropCheckBox.CheckState; };

            Panel p = new Panel();
            p.Controls.Add(uc);
            p.Size = uc.Size;
            return p;
        }

        /// <summary>
        /// Shows the integer setting <paramref name="key"/> times <paramref name="unit"/>, kept
        /// within the control's range, and stores each change divided by it.
        /// </summary>
        void Bind(NumericUpDown n, string key, decimal unit)
        {
            n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, Convert.ToInt32(User[key]) * unit));
            n.ValueChanged += delegate { User[key] = Math.Max(1, (int)Math.Round(n.Value / unit)); };
        }
    }
}
