namespace PRIVOLIA.StandardPlugins.SquareZoneGenerator
{
	partial class SquareZoneGeneratorUC
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SquareZoneGeneratorUC));
			this.NameLabel = new System.Windows.Forms.Label();
			this.columsNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.ColumLabel = new System.Windows.Forms.Label();
			this.RowsNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.RowsLabel = new System.Windows.Forms.Label();
			this.HeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.HeightLabel = new System.Windows.Forms.Label();
			this.widthNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.widthLabel = new System.Windows.Forms.Label();
			this.HorizontalSpacingNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.HorizontalSpacingLabel = new System.Windows.Forms.Label();
			this.VerticalSpacingNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.VerticalSpacingLabel = new System.Windows.Forms.Label();
			this.XTopLeftLocationNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.XTopLeftLocationLabel = new System.Windows.Forms.Label();
			this.YTopLeftLocationNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.YTopLeftLocationLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.KeyboardComboBox = new System.Windows.Forms.ComboBox();
			this.ZoneComboBox = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.columsNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HeightNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalSpacingNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalSpacingNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.XTopLeftLocationNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.YTopLeftLocationNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// NameLabel
			// 
			this.NameLabel.AccessibleDescription = null;
			this.NameLabel.AccessibleName = null;
			resources.ApplyResources(this.NameLabel, "NameLabel");
			this.NameLabel.Font = null;
			this.NameLabel.Name = "NameLabel";
			// 
			// columsNumericUpDown
			// 
			this.columsNumericUpDown.AccessibleDescription = null;
			this.columsNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.columsNumericUpDown, "columsNumericUpDown");
			this.columsNumericUpDown.Font = null;
			this.columsNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.columsNumericUpDown.Name = "columsNumericUpDown";
			this.columsNumericUpDown.ValueChanged += new System.EventHandler(this.columsNumericUpDown_ValueChanged);
			// 
			// ColumLabel
			// 
			this.ColumLabel.AccessibleDescription = null;
			this.ColumLabel.AccessibleName = null;
			resources.ApplyResources(this.ColumLabel, "ColumLabel");
			this.ColumLabel.Font = null;
			this.ColumLabel.Name = "ColumLabel";
			// 
			// RowsNumericUpDown
			// 
			this.RowsNumericUpDown.AccessibleDescription = null;
			this.RowsNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.RowsNumericUpDown, "RowsNumericUpDown");
			this.RowsNumericUpDown.Font = null;
			this.RowsNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.RowsNumericUpDown.Name = "RowsNumericUpDown";
			this.RowsNumericUpDown.ValueChanged += new System.EventHandler(this.RowsNumericUpDown_ValueChanged);
			// 
			// RowsLabel
			// 
			this.RowsLabel.AccessibleDescription = null;
			this.RowsLabel.AccessibleName = null;
			resources.ApplyResources(this.RowsLabel, "RowsLabel");
			this.RowsLabel.Font = null;
			this.RowsLabel.Name = "RowsLabel";
			// 
			// HeightNumericUpDown
			// 
			this.HeightNumericUpDown.AccessibleDescription = null;
			this.HeightNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.HeightNumericUpDown, "HeightNumericUpDown");
			this.HeightNumericUpDown.Font = null;
			this.HeightNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.HeightNumericUpDown.Name = "HeightNumericUpDown";
			this.HeightNumericUpDown.ValueChanged += new System.EventHandler(this.HeightNumericUpDown_ValueChanged);
			// 
			// HeightLabel
			// 
			this.HeightLabel.AccessibleDescription = null;
			this.HeightLabel.AccessibleName = null;
			resources.ApplyResources(this.HeightLabel, "HeightLabel");
			this.HeightLabel.Font = null;
			this.HeightLabel.Name = "HeightLabel";
			// 
			// widthNumericUpDown
			// 
			this.widthNumericUpDown.AccessibleDescription = null;
			this.widthNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.widthNumericUpDown, "widthNumericUpDown");
			this.widthNumericUpDown.Font = null;
			this.widthNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.widthNumericUpDown.Name = "widthNumericUpDown";
			this.widthNumericUpDown.ValueChanged += new System.EventHandler(this.widthNumericUpDown_ValueChanged);
			// 
			// widthLabel
			// 
			this.widthLabel.AccessibleDescription = null;
			this.widthLabel.AccessibleName = null;
			resources.ApplyResources(this.widthLabel, "widthLabel");
			this.widthLabel.Font = null;
			this.widthLabel.Name = "widthLabel";
			// 
			// HorizontalSpacingNumericUpDown
			// 
			this.HorizontalSpacingNumericUpDown.AccessibleDescription = null;
			this.HorizontalSpacingNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.HorizontalSpacingNumericUpDown, "HorizontalSpacingNumericUpDown");
			this.HorizontalSpacingNumericUpDown.Font = null;
			this.HorizontalSpacingNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.HorizontalSpacingNumericUpDown.Name = "HorizontalSpacingNumericUpDown";
			this.HorizontalSpacingNumericUpDown.ValueChanged += new System.EventHandler(this.HorizontalSpacingNumericUpDown_ValueChanged);
			// 
			// HorizontalSpacingLabel
			// 
			this.HorizontalSpacingLabel.AccessibleDescription = null;
			this.HorizontalSpacingLabel.AccessibleName = null;
			resources.ApplyResources(this.HorizontalSpacingLabel, "HorizontalSpacingLabel");
			this.HorizontalSpacingLabel.Font = null;
			this.HorizontalSpacingLabel.Name = "HorizontalSpacingLabel";
			// 
			// VerticalSpacingNumericUpDown
			// 
			this.VerticalSpacingNumericUpDown.AccessibleDescription = null;
			this.VerticalSpacingNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.VerticalSpacingNumericUpDown, "VerticalSpacingNumericUpDown");
			this.VerticalSpacingNumericUpDown.Font = null;
			this.VerticalSpacingNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.VerticalSpacingNumericUpDown.Name = "VerticalSpacingNumericUpDown";
			this.VerticalSpacingNumericUpDown.ValueChanged += new System.EventHandler(this.VerticalSpacingNumericUpDown_ValueChanged);
			// 
			// VerticalSpacingLabel
			// 
			this.VerticalSpacingLabel.AccessibleDescription = null;
			this.VerticalSpacingLabel.AccessibleName = null;
			resources.ApplyResources(this.VerticalSpacingLabel, "VerticalSpacingLabel");
			this.VerticalSpacingLabel.Font = null;
			this.VerticalSpacingLabel.Name = "VerticalSpacingLabel";
			// 
			// XTopLeftLocationNumericUpDown
			// 
			this.XTopLeftLocationNumericUpDown.AccessibleDescription = null;
			this.XTopLeftLocationNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.XTopLeftLocationNumericUpDown, "XTopLeftLocationNumericUpDown");
			this.XTopLeftLocationNumericUpDown.Font = null;
			this.XTopLeftLocationNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.XTopLeftLocationNumericUpDown.Name = "XTopLeftLocationNumericUpDown";
			this.XTopLeftLocationNumericUpDown.ValueChanged += new System.EventHandler(this.XTopLeftLocationNumericUpDown_ValueChanged);
			// 
			// XTopLeftLocationLabel
			// 
			this.XTopLeftLocationLabel.AccessibleDescription = null;
			this.XTopLeftLocationLabel.AccessibleName = null;
			resources.ApplyResources(this.XTopLeftLocationLabel, "XTopLeftLocationLabel");
			this.XTopLeftLocationLabel.Font = null;
			this.XTopLeftLocationLabel.Name = "XTopLeftLocationLabel";
			// 
			// YTopLeftLocationNumericUpDown
			// 
			this.YTopLeftLocationNumericUpDown.AccessibleDescription = null;
			this.YTopLeftLocationNumericUpDown.AccessibleName = null;
			resources.ApplyResources(this.YTopLeftLocationNumericUpDown, "YTopLeftLocationNumericUpDown");
			this.YTopLeftLocationNumericUpDown.Font = null;
			this.YTopLeftLocationNumericUpDown.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.YTopLeftLocationNumericUpDown.Name = "YTopLeftLocationNumericUpDown";
			this.YTopLeftLocationNumericUpDown.ValueChanged += new System.EventHandler(this.YTopLeftLocationNumericUpDown_ValueChanged);
			// 
			// YTopLeftLocationLabel
			// 
			this.YTopLeftLocationLabel.AccessibleDescription = null;
			this.YTopLeftLocationLabel.AccessibleName = null;
			resources.ApplyResources(this.YTopLeftLocationLabel, "YTopLeftLocationLabel");
			this.YTopLeftLocationLabel.Font = null;
			this.YTopLeftLocationLabel.Name = "YTopLeftLocationLabel";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.Name = "label4";
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Font = null;
			this.label5.Name = "label5";
			// 
			// label6
			// 
			this.label6.AccessibleDescription = null;
			this.label6.AccessibleName = null;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Font = null;
			this.label6.Name = "label6";
			// 
			// label7
			// 
			this.label7.AccessibleDescription = null;
			this.label7.AccessibleName = null;
			resources.ApplyResources(this.label7, "label7");
			this.label7.Font = null;
			this.label7.Name = "label7";
			// 
			// label8
			// 
			this.label8.AccessibleDescription = null;
			this.label8.AccessibleName = null;
			resources.ApplyResources(this.label8, "label8");
			this.label8.Font = null;
			this.label8.Name = "label8";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// KeyboardComboBox
			// 
			this.KeyboardComboBox.AccessibleDescription = null;
			this.KeyboardComboBox.AccessibleName = null;
			resources.ApplyResources(this.KeyboardComboBox, "KeyboardComboBox");
			this.KeyboardComboBox.BackgroundImage = null;
			this.KeyboardComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.KeyboardComboBox.Font = null;
			this.KeyboardComboBox.FormattingEnabled = true;
			this.KeyboardComboBox.Name = "KeyboardComboBox";
			// 
			// ZoneComboBox
			// 
			this.ZoneComboBox.AccessibleDescription = null;
			this.ZoneComboBox.AccessibleName = null;
			resources.ApplyResources(this.ZoneComboBox, "ZoneComboBox");
			this.ZoneComboBox.BackgroundImage = null;
			this.ZoneComboBox.Font = null;
			this.ZoneComboBox.FormattingEnabled = true;
			this.ZoneComboBox.Name = "ZoneComboBox";
			this.ZoneComboBox.TextChanged += new System.EventHandler(this.ZoneComboBox_TextChanged);
			this.ZoneComboBox.SelectedIndexChanged += new System.EventHandler(this.ZoneComboBox_TextChanged);
			// 
			// SquareZoneGeneratorUC
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.ZoneComboBox);
			this.Controls.Add(this.KeyboardComboBox);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.YTopLeftLocationLabel);
			this.Controls.Add(this.VerticalSpacingLabel);
			this.Controls.Add(this.YTopLeftLocationNumericUpDown);
			this.Controls.Add(this.XTopLeftLocationLabel);
			this.Controls.Add(this.VerticalSpacingNumericUpDown);
			this.Controls.Add(this.XTopLeftLocationNumericUpDown);
			this.Controls.Add(this.HorizontalSpacingLabel);
			this.Controls.Add(this.HorizontalSpacingNumericUpDown);
			this.Controls.Add(this.widthLabel);
			this.Controls.Add(this.widthNumericUpDown);
			this.Controls.Add(this.HeightLabel);
			this.Controls.Add(this.HeightNumericUpDown);
			this.Controls.Add(this.RowsLabel);
			this.Controls.Add(this.RowsNumericUpDown);
			this.Controls.Add(this.ColumLabel);
			this.Controls.Add(this.columsNumericUpDown);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.NameLabel);
			this.Font = null;
			this.Name = "SquareZoneGeneratorUC";
			((System.ComponentModel.ISupportInitialize)(this.columsNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RowsNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HeightNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalSpacingNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VerticalSpacingNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.XTopLeftLocationNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.YTopLeftLocationNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.NumericUpDown columsNumericUpDown;
		private System.Windows.Forms.Label ColumLabel;
		private System.Windows.Forms.NumericUpDown RowsNumericUpDown;
		private System.Windows.Forms.Label RowsLabel;
		private System.Windows.Forms.NumericUpDown HeightNumericUpDown;
		private System.Windows.Forms.Label HeightLabel;
		private System.Windows.Forms.NumericUpDown widthNumericUpDown;
		private System.Windows.Forms.Label widthLabel;
		private System.Windows.Forms.NumericUpDown HorizontalSpacingNumericUpDown;
		private System.Windows.Forms.Label HorizontalSpacingLabel;
		private System.Windows.Forms.NumericUpDown VerticalSpacingNumericUpDown;
		private System.Windows.Forms.Label VerticalSpacingLabel;
		private System.Windows.Forms.NumericUpDown XTopLeftLocationNumericUpDown;
		private System.Windows.Forms.Label XTopLeftLocationLabel;
		private System.Windows.Forms.NumericUpDown YTopLeftLocationNumericUpDown;
		private System.Windows.Forms.Label YTopLeftLocationLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ComboBox KeyboardComboBox;
		internal System.Windows.Forms.ComboBox ZoneComboBox;
	}
}
