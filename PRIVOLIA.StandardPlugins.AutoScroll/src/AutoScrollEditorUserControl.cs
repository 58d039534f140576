using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    /// <summary>
    /// Settings panel of the AutoScroll plugin: scan interval, scans per group, first-key duration,
    /// long-click duration, how the pointer is listened to and the switch key. The
    /// <see cref="AutoScrollEditor"/> fills the controls and saves them.
    /// </summary>
    internal class AutoScrollEditorUserControl : UserControl
    {
        internal NumericUpDown intervalNumericUpDown;
        internal NumericUpDown numberOfScrollInZoneNumericUpDown;
        internal NumericUpDown FirstKeyDurationNumericUpDown;
        internal NumericUpDown durationLongClickNumericUpDown;
        internal ComboBox ListenMouseDownComboBox;
        internal ComboBox keySimulateClickComboBox;

        public AutoScrollEditorUserControl()
        {
            intervalNumericUpDown = AddNumber("intervalNumericUpDown", "Scan interval (ms) :", 0, 100, 10000, 100);
            numberOfScrollInZoneNumericUpDown = AddNumber("numberOfScrollInZoneNumericUpDown", "Scans per group :", 1, 1, 10, 1);
            FirstKeyDurationNumericUpDown = AddNumber("FirstKeyDurationNumericUpDown", "First key duration (ms) :", 2, 100, 10000, 100);
            durationLongClickNumericUpDown = AddNumber("durationLongClickNumericUpDown", "Long click duration (ms) :", 3, 100, 10000, 100);

            // Item i is the stored ListenMouseDown value i.
            ListenMouseDownComboBox = AddCombo("ListenMouseDownComboBox", "Pointer switch :", 4);
            ListenMouseDownComboBox.Items.AddRange(new object[] { "On button down", "On button release", "Not listened to" });

            keySimulateClickComboBox = AddCombo("keySimulateClickComboBox", "Switch key :", 5);
            keySimulateClickComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Keys key in Enum.GetValues(typeof(Keys)))
            {
                keySimulateClickComboBox.Items.Add(key);
            }

            Size = new Size(330, 180);
        }

        /// <summary>
        /// Adds a labelled number box on the given row.
        /// </summary>
        private NumericUpDown AddNumber(string name, string text, int row, int minimum, int maximum, int increment)
        {
            NumericUpDown number = new NumericUpDown();
            number.Name = name;
            number.Minimum = minimum;
            number.Maximum = maximum;
            number.Increment = increment;
            AddRow(number, text, row);
            return number;
        }

        /// <summary>
        /// Adds a labelled combo box on the given row.
        /// </summary>
        private ComboBox AddCombo(string name, string text, int row)
        {
            ComboBox combo = new ComboBox();
            combo.Name = name;
            AddRow(combo, text, row);
            return combo;
        }

        private void AddRow(Control control, string text, int row)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, 12 + row * 28);
            label.Size = new Size(170, 20);
            control.Location = new Point(185, 10 + row * 28);
            control.Size = new Size(135, 20);
            Controls.Add(label);
            Controls.Add(control);
        }
    }
}
