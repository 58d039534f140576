using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Window glued to the right edge of the editor, with one tab for the extensions of the
	/// selected object and one for those of its layout.
	/// </summary>
	public class VisualEditorExtensionWindow : Form
	{
		private TabControl tabControl;
		internal TabPage tabPageExtensions;
		internal TabPage tabPageLayoutExtensions;

		public VisualEditorExtensionWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Places the window against the right edge of the editor window, at its height.
		/// </summary>
		public void UpdateWindow(Point editorLocation, Size editorSize)
		{
			this.Location = new Point(editorLocation.X + editorSize.Width, editorLocation.Y);
			this.Size = new Size(this.Size.Width, editorSize.Height);
		}

		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageExtensions = new System.Windows.Forms.TabPage();
			this.tabPageLayoutExtensions = new System.Windows.Forms.TabPage();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageExtensions);
			this.tabControl.Controls.Add(this.tabPageLayoutExtensions);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPageExtensions.Text = "Extensions";
			this.tabPageLayoutExtensions.Text = "Layout extensions";
			// 
			// VisualEditorExtensionWindow
			// 
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Size = new System.Drawing.Size(320, 390);
			this.Text = "Extensions";
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
