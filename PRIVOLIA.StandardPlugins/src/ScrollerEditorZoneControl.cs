using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel;

namespace PRIVOLIA.StandardPlugins
{
	/// <summary>
	/// The zone panel of the scroller's editor: whether the zone captures the scan (keeps it on its
	/// keys until a long input).
	/// </summary>
	public class ScrollerEditorZoneControl : UserControl
	{
		internal CheckBox CaptureCheckBox;

		public ScrollerEditorZoneControl(ScrollerPlugin plugin, VKeyboardZone zone)
		{
			object capture = plugin.Proxy.Config[zone]["ScrollCaptureZone"];
			CaptureCheckBox = new CheckBox();
			CaptureCheckBox.Text = "The zone captures the scan";
			CaptureCheckBox.Location = new Point(10, 10);
			CaptureCheckBox.Size = new Size(280, 24);
			CaptureCheckBox.Checked = capture != null && (bool)capture;
			CaptureCheckBox.CheckedChanged += delegate { plugin.SetScrollCaptureState(zone, CaptureCheckBox.Checked); };
			Controls.Add(CaptureCheckBox);
			Size = new Size(300, 45);
		}
	}
}
