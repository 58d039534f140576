/*
 * Binds one SquareBlocksOfKeys object to a zone combo box and eight numeric spinners in both
 * directions. Synchronize copies the object's values into the controls, and each change handler
 * writes one control's value straight back into the same object. The edits therefore reach
 * whatever instance the SquareBlocksOfKeys property hands out, with no separate save step.
 * Assigning that property swaps in another object and refreshes the controls from it.
 */
using System;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.StandardPlugins.SquareZoneGenerator.Properties;

namespace PRIVOLIA.StandardPlugins.SquareZoneGenerator
{
	public partial class SquareZoneGeneratorUC : ISquareZoneGeneratorUC
	{
		private SquareBlocksOfKeys _squareBlocksOfKeys;

		public SquareZoneGeneratorUC()
		{
			this.InitializeComponent();
			this.KeyboardComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ZoneComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// An empty zone name is what the zone handler stores for the default zone.
			_squareBlocksOfKeys = new SquareBlocksOfKeys(string.Empty, 1, 1);
			this.Synchronize();
		}

		public SquareZoneGeneratorUC(SquareBlocksOfKeys squareBlocksOfKeys)
		{
			this.InitializeComponent();
			_squareBlocksOfKeys = squareBlocksOfKeys;
			this.Synchronize();
		}

		/// <summary>
		/// Setting each spinner raises its ValueChanged handler, which writes the value just read
		/// back into the object. Each value must lie within the spinner's range, 0 to 999999, or
		/// setting Value throws.
		/// </summary>
		private void Synchronize()
		{
			this.ZoneComboBox.Text = this._squareBlocksOfKeys.ZoneName;
			// A drop-down list ignores that text: the zone is selected among its items, the default
			// zone under its display name.
			this.ZoneComboBox.SelectedItem = String.IsNullOrEmpty(this._squareBlocksOfKeys.ZoneName) ? Resources.DefaultZoneName : this._squareBlocksOfKeys.ZoneName;
			this.columsNumericUpDown.Value = this._squareBlocksOfKeys.Columns;
			this.RowsNumericUpDown.Value = this._squareBlocksOfKeys.Rows;
			this.HeightNumericUpDown.Value = this._squareBlocksOfKeys.keysHeight;
			this.widthNumericUpDown.Value = this._squareBlocksOfKeys.keysWidth;
			this.HorizontalSpacingNumericUpDown.Value = this._squareBlocksOfKeys.HorizontalSpacing;
			this.VerticalSpacingNumericUpDown.Value = this._squareBlocksOfKeys.VerticalSpacing;
			this.XTopLeftLocationNumericUpDown.Value = this._squareBlocksOfKeys.XtopLeftLocation;
			this.YTopLeftLocationNumericUpDown.Value = this._squareBlocksOfKeys.YtopLeftLocation;
		}

		private void ZoneComboBox_TextChanged(object sender, EventArgs e)
		{
			// The default zone is shown under its display name but kept as an empty string.
			// Picking it stores "", and any other text is stored as is.
			if (this.ZoneComboBox.Text == Resources.DefaultZoneName)
			{
				_squareBlocksOfKeys.ZoneName = string.Empty;
				return;
			}
			this._squareBlocksOfKeys.ZoneName = this.ZoneComboBox.Text;
		}

		private void columsNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			// A whole-number spinner value such as 4 becomes the int 4.
			this._squareBlocksOfKeys.Columns = (int)this.columsNumericUpDown.Value;
		}

		private void RowsNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.Rows = (int)this.RowsNumericUpDown.Value;
		}

		private void HeightNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.keysHeight = (int)this.HeightNumericUpDown.Value;
		}

		private void widthNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.keysWidth = (int)this.widthNumericUpDown.Value;
		}

		private void HorizontalSpacingNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.HorizontalSpacing = (int)this.HorizontalSpacingNumericUpDown.Value;
		}

		private void VerticalSpacingNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.VerticalSpacing = (int)this.VerticalSpacingNumericUpDown.Value;
		}

		private void XTopLeftLocationNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.XtopLeftLocation = (int)this.XTopLeftLocationNumericUpDown.Value;
		}

		private void YTopLeftLocationNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this._squareBlocksOfKeys.YtopLeftLocation = (int)this.YTopLeftLocationNumericUpDown.Value;
		}

		public override SquareBlocksOfKeys SquareBlocksOfKeys 
		{ 
			get
			{
				return _squareBlocksOfKeys;
			}
			set
			{
				// The object is kept by reference, so later control edits change the caller's
				// instance. A null value makes Synchronize throw when it reads ZoneName.
				_squareBlocksOfKeys = value;
				this.Synchronize();
			}
		}
	}
}
