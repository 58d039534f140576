using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Scrollable list of the <see cref="VisualEditorPluginExtensionPlugin"/> of the editors of
	/// one object.
	/// </summary>
	public class VisualEditorPluginExtension : UserControl
	{
		public VisualEditorPluginExtension()
		{
			this.AutoScroll = true;
			this.Dock = DockStyle.Fill;
		}
	}
}
