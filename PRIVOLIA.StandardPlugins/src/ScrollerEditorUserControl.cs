using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins
{
	/// <summary>
	/// The user panel of the scroller's editor: whether the scan runs, the switch (a key, the
	/// pointer's button or both), the passes over a zone's keys, the length of a long input and
	/// the delay on a zone's first key. Each change is stored at once.
	/// </summary>
	public class ScrollerEditorUserControl : UserControl
	{
		ScrollerEditor _editor;
		internal CheckBox EnabledCheckBox;
		internal CheckBox ListenKeyCheckBox;
		internal ComboBox KeyContacterComboBox;
		internal CheckBox ListenMouseCheckBox;
		internal NumericUpDown LoopTimesNumberNumericUpDown;
		internal NumericUpDown LongInputDurationRatioNumericUpDown;
		internal NumericUpDown FirstKeyTicksDelayNumericUpDown;

		public ScrollerEditorUserControl(ScrollerEditor editor)
		{
			_editor = editor;

			EnabledCheckBox = NewCheckBox("Scan the keyboard", 10, editor.Enabled);
			EnabledCheckBox.CheckedChanged += delegate { _editor.Enabled = EnabledCheckBox.Checked; };

			ListenKeyCheckBox = NewCheckBox("Switch key", 40, editor.ListenKey);
			ListenKeyCheckBox.CheckedChanged += delegate { _editor.ListenKey = ListenKeyCheckBox.Checked; };
			KeyContacterComboBox = new ComboBox();
			KeyContacterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			KeyContacterComboBox.Location = new Point(200, 40);
			KeyContacterComboBox.Size = new Size(120, 21);
			// Keys has several names for some values: each value is listed once.
			foreach (Keys k in Enum.GetValues(typeof(Keys)))
				if (!KeyContacterComboBox.Items.Contains(k))
					KeyContacterComboBox.Items.Add(k);
			KeyContacterComboBox.SelectedItem = editor.KeyContacter;
			KeyContacterComboBox.SelectedIndexChanged += delegate { _editor.KeyContacter = (Keys)KeyContacterComboBox.SelectedItem; };

			ListenMouseCheckBox = NewCheckBox("Pointer button as switch", 70, editor.ListenMouse);
			ListenMouseCheckBox.CheckedChanged += delegate { _editor.ListenMouse = ListenMouseCheckBox.Checked; };

			LoopTimesNumberNumericUpDown = NewNumericUpDown("Passes over a zone's keys", 100, editor.LoopTimesNumber);
			LoopTimesNumberNumericUpDown.ValueChanged += delegate { _editor.LoopTimesNumber = (int)LoopTimesNumberNumericUpDown.Value; };
			LongInputDurationRatioNumericUpDown = NewNumericUpDown("Long input (ticks)", 130, editor.LongInputDurationRatio);
			LongInputDurationRatioNumericUpDown.ValueChanged += delegate { _editor.LongInputDurationRatio = (int)LongInputDurationRatioNumericUpDown.Value; };
			FirstKeyTicksDelayNumericUpDown = NewNumericUpDown("First key delay (ticks)", 160, editor.FirstKeyTicksDelay);
			FirstKeyTicksDelayNumericUpDown.ValueChanged += delegate { _editor.FirstKeyTicksDelay = (int)FirstKeyTicksDelayNumericUpDown.Value; };

			Controls.AddRange(new Control[] { EnabledCheckBox, ListenKeyCheckBox, KeyContacterComboBox, ListenMouseCheckBox,
				LoopTimesNumberNumericUpDown, LongInputDurationRatioNumericUpDown, FirstKeyTicksDelayNumericUpDown });
			Size = new Size(340, 195);
		}

		CheckBox NewCheckBox(string text, int y, bool value)
		{
			CheckBox c = new CheckBox();
			c.Text = text;
			c.Location = new Point(10, y);
			c.Size = new Size(180, 24);
			c.Checked = value;
			return c;
		}

		/// <summary>
		/// A count from 1 to 100, with its label added to the control.
		/// </summary>
		NumericUpDown NewNumericUpDown(string text, int y, int value)
		{
			Label l = new Label();
			l.Text = text;
			l.Location = new Point(10, y + 2);
			l.Size = new Size(180, 20);
			Controls.Add(l);
			NumericUpDown n = new NumericUpDown();
			n.Location = new Point(200, y);
			n.Size = new Size(80, 20);
			n.Minimum = 1;
			n.Maximum = 100;
			n.Value = value;
			return n;
		}
	}
}
