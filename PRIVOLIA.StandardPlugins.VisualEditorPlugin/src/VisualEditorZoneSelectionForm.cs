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
		internal Button button1;

		public VisualEditorZoneSelectionForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.listBox_selectAZone = new System.Windows.Forms.ListBox();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.listBox_selectAZone.Location = new System.Drawing.Point(10, 10);
			this.listBox_selectAZone.Size = new System.Drawing.Size(200, 130);
			this.button1.Location = new System.Drawing.Point(135, 148);
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.Text = "OK";
			this.Controls.Add(this.listBox_selectAZone);
			this.Controls.Add(this.button1);
			this.ClientSize = new System.Drawing.Size(220, 180);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = "Select a zone";
			this.ResumeLayout(false);
		}
	}
}
