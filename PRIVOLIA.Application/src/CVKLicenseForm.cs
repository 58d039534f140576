using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// The licence window.
    /// </summary>
    public class CVKLicenseForm : Form
    {
        private static CVKLicenseForm _form;              // The window, if any (only one is open at a time).

        private CVKLicenseForm()
        {
            Label textLabel = new Label();
            textLabel.Dock = DockStyle.Fill;
            textLabel.TextAlign = ContentAlignment.MiddleCenter;
            textLabel.Text = "This program is used under the terms of its licence.";
            Controls.Add(textLabel);
            Text = "License";
            ClientSize = new Size(400, 120);
        }

        /// <summary>
        /// Returns the licence window, made anew once the previous one has been closed.
        /// </summary>
        public static CVKLicenseForm OpenLicenseForm()
        {
            if ((_form == null) || (_form.IsDisposed))
                _form = new CVKLicenseForm();
            return _form;
        }
    }
}
