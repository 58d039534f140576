using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Dialog that shows the options panel of one editor plugin.
	/// </summary>
	public class VisualEditorPluginExtensionForm : Form
	{
		public VisualEditorPluginExtensionForm()
		{
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Plugin options";
		}
	}
}
