/*
 * Fills this page from one key object: its up and down labels go into text boxes, and its up, down
 * and pressed command lists are joined into one text box each. The key itself is kept in Tag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin {
    /// <summary>
    /// Eigenschaftenseite für den Editor-Plugin.
    /// </summary>
    public partial class BasicEditorPluginActualKey : UserControl {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="ActualKey">Variable, die von der eigentlichen Steuerung übergeben wird.</param>
        public BasicEditorPluginActualKey(PRIVOLIA.Kernel.VActualKey ActualKey) {
            InitializeComponent();

            // Keeps the passed key in Tag, so the object this page was built from stays reachable
            // through the control.
            this.Tag = ActualKey;

            this.textBoxUpLabel.Text = ActualKey.UpLabel;
            foreach (string Command in ActualKey.OnKeyUpCommands) {
                // Every command, the last included, is followed by a newline, so commands A and B
                // give "A", newline, "B", newline.
                this.textBoxUpCommand.Text += Command + Environment.NewLine;
            }
            this.textBoxDownLabel.Text = ActualKey.DownLabel;
            foreach (string Command in ActualKey.OnKeyDownCommands) {
                this.textBoxDownCommand.Text += Command + Environment.NewLine;
            }
            // The pressed section has no label box, so only its commands are shown.
            foreach (string Command in ActualKey.OnKeyPressedCommands) {
                this.textBoxPressedCommand.Text += Command + Environment.NewLine;
            }
        }

    }
}
