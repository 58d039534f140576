using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// A borderless overlay over the primary screen, its client origin at the screen's (0,0), on
    /// which the radar line and the cross are drawn; its background lets the screen show through.
    /// </summary>
    public class PointerDeviceRadarForm : Form
    {
        public PointerDeviceRadarForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.Bounds;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
        }

        /// <summary>
        /// Shown, the overlay leaves the focus to the window the pointer works on.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
