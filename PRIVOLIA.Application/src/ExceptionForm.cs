/*
 * Displays the full text of an exception, with its type, message and stack trace, in a read-only,
 * scrollable box that fills a 600 by 300 window titled by the ExceptionRaisedTitle resource.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// Shows the message and the stack of an exception.
    /// </summary>
    public class ExceptionForm : Form
    {
        private TextBox detailsBox;

        public ExceptionForm(Exception ex)
        {
            detailsBox = new TextBox();
            detailsBox.Multiline = true;
            detailsBox.ReadOnly = true;
            detailsBox.ScrollBars = ScrollBars.Both;
            detailsBox.Dock = DockStyle.Fill;
            // ex must not be null, since ToString is called on it here.
            detailsBox.Text = ex.ToString();
            Controls.Add(detailsBox);
            Text = CVKResources.ExceptionRaisedTitle;
            ClientSize = new Size(600, 300);
        }
    }
}
