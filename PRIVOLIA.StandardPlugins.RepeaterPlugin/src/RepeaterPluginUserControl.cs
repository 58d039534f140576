using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.RepeaterPlugin
{
    /// <summary>
    /// The panel of the repeater's editor: how a held key repeats (a full press or a single
    /// press), the delay before the first repetition and the interval between repetitions.
    /// </summary>
    public class RepeaterPluginUserControl : UserControl
    {
        internal RadioButton keyDownRadioButton;
        internal RadioButton pressedRadioButton;
        internal NumericUpDown RepeatingDelayNumericUpDown;
        internal NumericUpDown RepeatingIntervalNumericUpDown;

        public RepeaterPluginUserControl()
        {
            keyDownRadioButton = new RadioButton();
            keyDownRadioButton.Text = "Repeat a full press (key down)";
            keyDownRadioButton.Location = new Point( 10, 10 );
            keyDownRadioButton.Size = new Size( 280, 24 );
            keyDownRadioButton.Checked = true;

            // Checking it clears keyDownRadioButton, which the editor stores as a single press.
            pressedRadioButton = new RadioButton();
            pressedRadioButton.Text = "Repeat a single press";
            pressedRadioButton.Location = new Point( 10, 36 );
            pressedRadioButton.Size = new Size( 280, 24 );

            Label delayLabel = new Label();
            delayLabel.Text = "Delay before repetition (ms)";
            delayLabel.Location = new Point( 10, 72 );
            delayLabel.Size = new Size( 180, 20 );
            RepeatingDelayNumericUpDown = new NumericUpDown();
            RepeatingDelayNumericUpDown.Location = new Point( 200, 70 );
            RepeatingDelayNumericUpDown.Size = new Size( 80, 20 );
            RepeatingDelayNumericUpDown.Maximum = 5000;
            RepeatingDelayNumericUpDown.Value = 700;

            Label intervalLabel = new Label();
            intervalLabel.Text = "Repetition interval (ms)";
            intervalLabel.Location = new Point( 10, 102 );
            intervalLabel.Size = new Size( 180, 20 );
            RepeatingIntervalNumericUpDown = new NumericUpDown();
            RepeatingIntervalNumericUpDown.Location = new Point( 200, 100 );
            RepeatingIntervalNumericUpDown.Size = new Size( 80, 20 );
            // The repeating timer takes no interval under 1 ms.
            RepeatingIntervalNumericUpDown.Minimum = 10;
            RepeatingIntervalNumericUpDown.Maximum = 5000;
            RepeatingIntervalNumericUpDown.Value = 250;

            Controls.AddRange( new Control[] { keyDownRadioButton, pressedRadioButton, delayLabel,
                RepeatingDelayNumericUpDown, intervalLabel, RepeatingIntervalNumericUpDown } );
            Size = new Size( 300, 135 );
        }
    }
}
