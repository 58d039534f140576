/*
 * Docks the generator's panel to fill the form above a 40 pixel button strip. OK and Cancel set
 * DialogResult, and Enter and Escape trigger them as the accept and cancel buttons.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Dialog that hosts a generator's control in <see cref="MainPanel"/>; OK closes it with
	/// DialogResult.OK.
	/// </summary>
	public class VisualEditorPluginGeneratorForm : Form
	{
		internal Panel MainPanel;
		private Panel buttonsPanel;
		private Button buttonOk;
		private Button buttonCancel;

		public VisualEditorPluginGeneratorForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.MainPanel = new System.Windows.Forms.Panel();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(10, 8);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.Text = "OK";
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(95, 8);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonsPanel.Controls.Add(this.buttonOk);
			this.buttonsPanel.Controls.Add(this.buttonCancel);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Height = 40;
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.buttonsPanel);
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generator";
			this.ResumeLayout(false);
		}
	}
}
