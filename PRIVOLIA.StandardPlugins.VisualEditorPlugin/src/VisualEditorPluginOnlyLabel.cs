using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Shows a single line of text in place of the extension list.
	/// </summary>
	public class VisualEditorPluginOnlyLabel : UserControl
	{
		private Label label;

		public VisualEditorPluginOnlyLabel(string text)
		{
			this.label = new Label();
			this.label.Dock = DockStyle.Top;
			this.label.Text = text;
			this.Controls.Add(this.label);
			this.Dock = DockStyle.Fill;
		}
	}
}
