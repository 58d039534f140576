using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// The about window.
    /// </summary>
    public class AboutCVKForm : Form
    {
        private static AboutCVKForm _form;              // The window, if any (only one is open at a time).

        private AboutCVKForm()
        {
            Label textLabel = new Label();
            textLabel.Dock = DockStyle.Fill;
            textLabel.TextAlign = ContentAlignment.MiddleCenter;
            textLabel.Text = "PRIVOLIA, an on-screen keyboard that lives in the system tray.";
            Controls.Add(textLabel);
            Text = "About";
            ClientSize = new Size(400, 120);
        }

        /// <summary>
        /// Returns the about window, made anew once the previous one has been closed.
        /// </summary>
        public static AboutCVKForm OpenAboutForm()
        {
            if ((_form == null) || (_form.IsDisposed))
                _form = new AboutCVKForm();
            return _form;
        }
    }
}
