/*
 * Builds a fixed tool window that holds a zone list box and an OK button. Both fields are
 * internal, so code in the same assembly can reach them.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Lets the user pick the zone that receives a new or pasted key.
	/// </summary>
	public class VisualEditorZoneSelectionForm : Form
	{
		internal ListBox listBox_selectAZone;
		internal Button buttonOk;

		public VisualEditorZoneSelectionForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.listBox_selectAZone = new System.Windows.Forms.ListBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.listBox_selectAZone.Location = new System.Drawing.Point(10, 10);
			this.listBox_selectAZone.Size = new System.Drawing.Size(200, 130);
			this.buttonOk.Location = new System.Drawing.Point(135, 148);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.Text = "OK";
			this.Controls.Add(this.listBox_selectAZone);
			this.Controls.Add(this.buttonOk);
			this.ClientSize = new System.Drawing.Size(220, 180);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = "Select a zone";
			this.ResumeLayout(false);
		}
	}
}
