/*
 * Builds the settings panel and fills its key drop-down list with every value of the Windows Forms
 * Keys enumeration.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace PRIVOLIA.StandardPlugins.TurboScrollPlugin
{
    public partial class TurboScrollUserPanel : UserControl
    {
        public TurboScrollUserPanel()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the combo box; items are stored as
            // Keys values rather than strings.
            foreach (Keys key in Enum.GetValues(typeof(Keys)))
            {
                this.keysListComboBox.Items.Add(key);
            }
        }

      
    }
}
