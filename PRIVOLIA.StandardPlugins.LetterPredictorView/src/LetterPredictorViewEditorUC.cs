/*
 * Builds a fixed-size 324 by 310 editor panel of labeled drop-down lists, a list view and buttons,
 * all created and positioned in InitializeComponent, which the constructor calls. The controls are
 * internal so code elsewhere in the assembly can fill them and attach handlers; none are attached
 * here.
 */
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.LetterPredictorView
{
    /// <summary>
    /// The letter predictor settings of a keyboard: its default zone, the modes that stand for
    /// Shift, Caps, Alt and Ctrl, its context key and its ordered dynamic keys (recorded by
    /// pressing them), and the button that reloads the stock keyboard.
    /// </summary>
    public class LetterPredictorViewEditorUC : UserControl
    {
        /// <summary>
        /// All six combo boxes use DropDownList style, so a value can only be picked from added
        /// items, never typed.
        /// </summary>
        internal ComboBox defaultZoneComboBox;
        internal ComboBox ShiftComboBox;
        internal ComboBox CapsComboBox;
        internal ComboBox AltComboBox;
        internal ComboBox CtrlComboBox;
        internal ComboBox ContextKeyComboBox;
        internal Button reccordButton;
        internal Button upButton;
        internal Button DownButton;
        internal Button DeleteButton;
        internal Button reloadKeyboardButton;
        /// <summary>
        /// Single selection with HideSelection off keeps the chosen key highlighted while the Up,
        /// Down or Delete button has focus.
        /// </summary>
        internal ListView DynamicsKeysListView;
        private Label label1, label2, label3, label4, label5, label6, dynamicKeysLabel;

        public LetterPredictorViewEditorUC()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.defaultZoneComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ShiftComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.CapsComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.AltComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CtrlComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ContextKeyComboBox = new System.Windows.Forms.ComboBox();
            this.reccordButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.DownButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.reloadKeyboardButton = new System.Windows.Forms.Button();
            this.dynamicKeysLabel = new System.Windows.Forms.Label();
            this.DynamicsKeysListView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.Text = "Default zone";
            // 
            // defaultZoneComboBox
            // 
            this.defaultZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultZoneComboBox.Location = new System.Drawing.Point(90, 8);
            this.defaultZoneComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 38);
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.Text = "Shift mode";
            // 
            // ShiftComboBox
            // 
            this.ShiftComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShiftComboBox.Location = new System.Drawing.Point(90, 35);
            this.ShiftComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 65);
            this.label3.Size = new System.Drawing.Size(80, 20);
            this.label3.Text = "Caps mode";
            // 
            // CapsComboBox
            // 
            this.CapsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CapsComboBox.Location = new System.Drawing.Point(90, 62);
            this.CapsComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 92);
            this.label4.Size = new System.Drawing.Size(80, 20);
            this.label4.Text = "Alt mode";
            // 
            // AltComboBox
            // 
            this.AltComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AltComboBox.Location = new System.Drawing.Point(90, 89);
            this.AltComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 119);
            this.label5.Size = new System.Drawing.Size(80, 20);
            this.label5.Text = "Ctrl mode";
            // 
            // CtrlComboBox
            // 
            this.CtrlComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CtrlComboBox.Location = new System.Drawing.Point(90, 116);
            this.CtrlComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 146);
            this.label6.Size = new System.Drawing.Size(80, 20);
            this.label6.Text = "Context key";
            // 
            // ContextKeyComboBox
            // 
            this.ContextKeyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContextKeyComboBox.Location = new System.Drawing.Point(90, 143);
            this.ContextKeyComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // reccordButton
            // 
            this.reccordButton.Location = new System.Drawing.Point(236, 192);
            this.reccordButton.Size = new System.Drawing.Size(80, 23);
            this.reccordButton.Text = "reccord";
            // 
            // upButton
            // 
            this.upButton.Location = new System.Drawing.Point(236, 221);
            this.upButton.Size = new System.Drawing.Size(80, 23);
            this.upButton.Text = "Up";
            // 
            // DownButton
            // 
            this.DownButton.Location = new System.Drawing.Point(236, 250);
            this.DownButton.Size = new System.Drawing.Size(80, 23);
            this.DownButton.Text = "Down";
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(236, 279);
            this.DeleteButton.Size = new System.Drawing.Size(80, 23);
            this.DeleteButton.Text = "Delete";
            // 
            // DynamicsKeysListView
            // 
            this.DynamicsKeysListView.HideSelection = false;
            this.DynamicsKeysListView.Location = new System.Drawing.Point(8, 192);
            this.DynamicsKeysListView.MultiSelect = false;
            this.DynamicsKeysListView.Size = new System.Drawing.Size(212, 110);
            this.DynamicsKeysListView.View = System.Windows.Forms.View.List;
            // 
            // dynamicKeysLabel
            // 
            this.dynamicKeysLabel.Location = new System.Drawing.Point(8, 172);
            this.dynamicKeysLabel.Size = new System.Drawing.Size(212, 18);
            this.dynamicKeysLabel.Text = "Dynamic keys (in order)";
            // 
            // reloadKeyboardButton
            // 
            this.reloadKeyboardButton.Location = new System.Drawing.Point(236, 8);
            this.reloadKeyboardButton.Size = new System.Drawing.Size(80, 36);
            this.reloadKeyboardButton.Text = "Reload keyboard";
            // 
            // LetterPredictorViewEditorUC
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.defaultZoneComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ShiftComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.CapsComboBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.AltComboBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.CtrlComboBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.ContextKeyComboBox);
            this.Controls.Add(this.reccordButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.DownButton);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.dynamicKeysLabel);
            this.Controls.Add(this.DynamicsKeysListView);
            this.Controls.Add(this.reloadKeyboardButton);
            this.Size = new System.Drawing.Size(324, 310);
            this.ResumeLayout(false);
        }
    }
}
