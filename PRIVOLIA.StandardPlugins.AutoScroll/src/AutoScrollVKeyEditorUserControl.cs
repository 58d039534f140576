using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    /// <summary>
    /// Key panel of the AutoScroll plugin: the name of the group the key is scanned in.
    /// </summary>
    internal class AutoScrollVKeyEditorUserControl : UserControl
    {
        internal TextBox tbGroupName;

        public AutoScrollVKeyEditorUserControl()
        {
            Label label = new Label();
            label.Text = "Group name :";
            label.Location = new Point(10, 12);
            label.Size = new Size(90, 20);
            tbGroupName = new TextBox();
            tbGroupName.Name = "tbGroupName";
            tbGroupName.Location = new Point(105, 10);
            tbGroupName.Size = new Size(150, 20);
            Controls.Add(label);
            Controls.Add(tbGroupName);
            Size = new Size(265, 40);
        }
    }
}
