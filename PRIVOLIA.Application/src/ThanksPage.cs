/*
 * Shows a fixed thank-you sentence centred in a 400 by 120 window titled "Thanks"; both texts are
 * set in code, not taken from resources.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// The thanks window.
    /// </summary>
    public class ThanksPage : Form
    {
        public ThanksPage()
        {
            Label textLabel = new Label();
            textLabel.Dock = DockStyle.Fill;
            textLabel.TextAlign = ContentAlignment.MiddleCenter;
            textLabel.Text = "Thanks to everyone who helped build and test this program.";
            Controls.Add(textLabel);
            Text = "Thanks";
            ClientSize = new Size(400, 120);
        }
    }
}
