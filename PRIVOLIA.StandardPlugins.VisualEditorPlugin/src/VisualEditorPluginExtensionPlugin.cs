/*
 * Shows one plugin's details in a fixed 285 by 62 card and keeps its panel on the options button.
 * AddPluginPanel must run before the card shows anything, since the labels and icon start empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// One editor plugin in the extension list: its icon, name, version and description, and a
	/// button that opens its panel.
	/// </summary>
	public class VisualEditorPluginExtensionPlugin : UserControl
	{
		private PictureBox pictureBoxIcon;
		private Label labelName;
		private Label labelVersion;
		private Label labelDescription;
		internal Button buttonOptions;

		public VisualEditorPluginExtensionPlugin()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the plugin's information; the options button carries the panel (null when the
		/// plugin has none) in its Tag.
		/// </summary>
		public void AddPluginPanel(Panel panel, string name, string version, string description, Bitmap icon)
		{
			// Zoom scales any bitmap to fit the 48 by 48 box while keeping its proportions; a null
			// icon leaves the box blank.
			this.pictureBoxIcon.Image = icon;
			this.labelName.Text = name;
			this.labelVersion.Text = version;
			this.labelDescription.Text = description;
			// No handler is attached here, so code that reads Tag must cast it to Panel and expect
			// null.
			this.buttonOptions.Tag = panel;
		}

		private void InitializeComponent()
		{
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.buttonOptions = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.pictureBoxIcon.Location = new System.Drawing.Point(3, 3);
			this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
			this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.labelName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.labelName.Location = new System.Drawing.Point(57, 3);
			this.labelName.Size = new System.Drawing.Size(170, 16);
			this.labelVersion.Location = new System.Drawing.Point(230, 3);
			this.labelVersion.Size = new System.Drawing.Size(50, 16);
			this.labelDescription.Location = new System.Drawing.Point(57, 20);
			this.labelDescription.Size = new System.Drawing.Size(220, 16);
			this.buttonOptions.Location = new System.Drawing.Point(200, 36);
			this.buttonOptions.Size = new System.Drawing.Size(75, 22);
			this.buttonOptions.Text = "Options";
			this.Controls.Add(this.pictureBoxIcon);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.buttonOptions);
			this.Size = new System.Drawing.Size(285, 62);
			this.ResumeLayout(false);
		}
	}
}
