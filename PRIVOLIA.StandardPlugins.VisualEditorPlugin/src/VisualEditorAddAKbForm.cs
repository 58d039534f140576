/*
 * Lays out a fixed tool window with a keyboard name box, free-text width and height boxes and an
 * OK button. The OK button sets no DialogResult and has no handler in this class.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Asks the name and size of a new keyboard.
	/// </summary>
	public class VisualEditorAddAKbForm : Form
	{
		private Label labelName;
		private Label labelWidth;
		private Label labelHeight;
		internal TextBox textBox_keyboardName;
		internal TextBox textBox_width;
		internal TextBox textBox_height;
		internal Button buttonOk;

		public VisualEditorAddAKbForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.labelWidth = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.textBox_keyboardName = new System.Windows.Forms.TextBox();
			this.textBox_width = new System.Windows.Forms.TextBox();
			this.textBox_height = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.labelName.Location = new System.Drawing.Point(10, 13);
			this.labelName.Size = new System.Drawing.Size(90, 20);
			this.labelName.Text = "Keyboard name";
			this.textBox_keyboardName.Location = new System.Drawing.Point(105, 10);
			this.textBox_keyboardName.Size = new System.Drawing.Size(150, 20);
			this.labelWidth.Location = new System.Drawing.Point(10, 41);
			this.labelWidth.Size = new System.Drawing.Size(90, 20);
			this.labelWidth.Text = "Width";
			this.textBox_width.Location = new System.Drawing.Point(105, 38);
			this.textBox_width.Size = new System.Drawing.Size(60, 20);
			this.labelHeight.Location = new System.Drawing.Point(10, 69);
			this.labelHeight.Size = new System.Drawing.Size(90, 20);
			this.labelHeight.Text = "Height";
			this.textBox_height.Location = new System.Drawing.Point(105, 66);
			this.textBox_height.Size = new System.Drawing.Size(60, 20);
			this.buttonOk.Location = new System.Drawing.Point(180, 95);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.Text = "OK";
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBox_keyboardName);
			this.Controls.Add(this.labelWidth);
			this.Controls.Add(this.textBox_width);
			this.Controls.Add(this.labelHeight);
			this.Controls.Add(this.textBox_height);
			this.Controls.Add(this.buttonOk);
			this.ClientSize = new System.Drawing.Size(270, 130);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = "Add a keyboard";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
