/*
 * Lays out a fixed tool window with one zone name box and an OK button, which sets no DialogResult
 * and has no handler here.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Asks the name of a new zone.
	/// </summary>
	public class VisualEditorAddAZoneForm : Form
	{
		private Label labelName;
		internal TextBox textBox_zoneName;
		internal Button buttonOk;

		public VisualEditorAddAZoneForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBox_zoneName = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.labelName.Location = new System.Drawing.Point(10, 13);
			this.labelName.Size = new System.Drawing.Size(70, 20);
			this.labelName.Text = "Zone name";
			this.textBox_zoneName.Location = new System.Drawing.Point(85, 10);
			this.textBox_zoneName.Size = new System.Drawing.Size(150, 20);
			this.buttonOk.Location = new System.Drawing.Point(160, 40);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.Text = "OK";
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBox_zoneName);
			this.Controls.Add(this.buttonOk);
			this.ClientSize = new System.Drawing.Size(250, 75);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = "Add a zone";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
