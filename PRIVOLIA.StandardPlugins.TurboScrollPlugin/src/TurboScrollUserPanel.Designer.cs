using System.Windows.Forms;
namespace PRIVOLIA.StandardPlugins.TurboScrollPlugin
{
    public partial class TurboScrollUserPanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TurboScrollUserPanel));
            this.recordButton = new System.Windows.Forms.Button();
            this.keysListComboBox = new System.Windows.Forms.ComboBox();
            this.description = new System.Windows.Forms.Label();
            this.fastSpeed = new System.Windows.Forms.Label();
            this.lowSpeed = new System.Windows.Forms.Label();
            this.fastSpeedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.lowSpeedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.unit1 = new System.Windows.Forms.Label();
            this.unit2 = new System.Windows.Forms.Label();
            this.longClickLabel = new System.Windows.Forms.Label();
            this.longClickNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.unit3 = new System.Windows.Forms.Label();
            this.keyboardContacterLabel = new System.Windows.Forms.Label();
            this.mouseActivatedCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.fastSpeedNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowSpeedNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.longClickNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // recordButton
            // 
            this.recordButton.AccessibleDescription = null;
            this.recordButton.AccessibleName = null;
            resources.ApplyResources(this.recordButton, "recordButton");
            this.recordButton.BackgroundImage = null;
            this.recordButton.Font = null;
            this.recordButton.Name = "recordButton";
            this.recordButton.UseVisualStyleBackColor = true;
            // 
            // keysListComboBox
            // 
            this.keysListComboBox.AccessibleDescription = null;
            this.keysListComboBox.AccessibleName = null;
            resources.ApplyResources(this.keysListComboBox, "keysListComboBox");
            this.keysListComboBox.BackgroundImage = null;
            this.keysListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keysListComboBox.Font = null;
            this.keysListComboBox.FormattingEnabled = true;
            this.keysListComboBox.Name = "keysListComboBox";
            // 
            // description
            // 
            this.description.AccessibleDescription = null;
            this.description.AccessibleName = null;
            resources.ApplyResources(this.description, "description");
            this.description.Font = null;
            this.description.Name = "description";
            // 
            // fastSpeed
            // 
            this.fastSpeed.AccessibleDescription = null;
            this.fastSpeed.AccessibleName = null;
            resources.ApplyResources(this.fastSpeed, "fastSpeed");
            this.fastSpeed.Font = null;
            this.fastSpeed.Name = "fastSpeed";
            // 
            // lowSpeed
            // 
            this.lowSpeed.AccessibleDescription = null;
            this.lowSpeed.AccessibleName = null;
            resources.ApplyResources(this.lowSpeed, "lowSpeed");
            this.lowSpeed.Font = null;
            this.lowSpeed.Name = "lowSpeed";
            // 
            // fastSpeedNumericUpDown
            // 
            this.fastSpeedNumericUpDown.AccessibleDescription = null;
            this.fastSpeedNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.fastSpeedNumericUpDown, "fastSpeedNumericUpDown");
            this.fastSpeedNumericUpDown.Font = null;
            this.fastSpeedNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.fastSpeedNumericUpDown.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.fastSpeedNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.fastSpeedNumericUpDown.Name = "fastSpeedNumericUpDown";
            this.fastSpeedNumericUpDown.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // lowSpeedNumericUpDown
            // 
            this.lowSpeedNumericUpDown.AccessibleDescription = null;
            this.lowSpeedNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.lowSpeedNumericUpDown, "lowSpeedNumericUpDown");
            this.lowSpeedNumericUpDown.Font = null;
            this.lowSpeedNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.lowSpeedNumericUpDown.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.lowSpeedNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.lowSpeedNumericUpDown.Name = "lowSpeedNumericUpDown";
            this.lowSpeedNumericUpDown.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // unit1
            // 
            this.unit1.AccessibleDescription = null;
            this.unit1.AccessibleName = null;
            resources.ApplyResources(this.unit1, "unit1");
            this.unit1.Font = null;
            this.unit1.Name = "unit1";
            // 
            // unit2
            // 
            this.unit2.AccessibleDescription = null;
            this.unit2.AccessibleName = null;
            resources.ApplyResources(this.unit2, "unit2");
            this.unit2.Font = null;
            this.unit2.Name = "unit2";
            // 
            // longClickLabel
            // 
            this.longClickLabel.AccessibleDescription = null;
            this.longClickLabel.AccessibleName = null;
            resources.ApplyResources(this.longClickLabel, "longClickLabel");
            this.longClickLabel.Font = null;
            this.longClickLabel.Name = "longClickLabel";
            // 
            // longClickNumericUpDown
            // 
            this.longClickNumericUpDown.AccessibleDescription = null;
            this.longClickNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.longClickNumericUpDown, "longClickNumericUpDown");
            this.longClickNumericUpDown.Font = null;
            this.longClickNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.longClickNumericUpDown.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.longClickNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.longClickNumericUpDown.Name = "longClickNumericUpDown";
            this.longClickNumericUpDown.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // unit3
            // 
            this.unit3.AccessibleDescription = null;
            this.unit3.AccessibleName = null;
            resources.ApplyResources(this.unit3, "unit3");
            this.unit3.Font = null;
            this.unit3.Name = "unit3";
            // 
            // keyboardContacterLabel
            // 
            this.keyboardContacterLabel.AccessibleDescription = null;
            this.keyboardContacterLabel.AccessibleName = null;
            resources.ApplyResources(this.keyboardContacterLabel, "keyboardContacterLabel");
            this.keyboardContacterLabel.Font = null;
            this.keyboardContacterLabel.Name = "keyboardContacterLabel";
            // 
            // mouseActivatedCheckBox
            // 
            this.mouseActivatedCheckBox.AccessibleDescription = null;
            this.mouseActivatedCheckBox.AccessibleName = null;
            resources.ApplyResources(this.mouseActivatedCheckBox, "mouseActivatedCheckBox");
            this.mouseActivatedCheckBox.BackgroundImage = null;
            this.mouseActivatedCheckBox.Font = null;
            this.mouseActivatedCheckBox.Name = "mouseActivatedCheckBox";
            this.mouseActivatedCheckBox.UseVisualStyleBackColor = true;
            // 
            // TurboScrollUserPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.keysListComboBox);
            this.Controls.Add(this.mouseActivatedCheckBox);
            this.Controls.Add(this.unit3);
            this.Controls.Add(this.unit2);
            this.Controls.Add(this.unit1);
            this.Controls.Add(this.longClickNumericUpDown);
            this.Controls.Add(this.lowSpeedNumericUpDown);
            this.Controls.Add(this.keyboardContacterLabel);
            this.Controls.Add(this.longClickLabel);
            this.Controls.Add(this.fastSpeedNumericUpDown);
            this.Controls.Add(this.lowSpeed);
            this.Controls.Add(this.fastSpeed);
            this.Controls.Add(this.description);
            this.Controls.Add(this.recordButton);
            this.Font = null;
            this.Name = "TurboScrollUserPanel";
            ((System.ComponentModel.ISupportInitialize)(this.fastSpeedNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowSpeedNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.longClickNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Button recordButton;
        private System.Windows.Forms.Label description;
        private System.Windows.Forms.Label fastSpeed;
        private System.Windows.Forms.Label lowSpeed;
        internal System.Windows.Forms.NumericUpDown fastSpeedNumericUpDown;
        internal System.Windows.Forms.NumericUpDown lowSpeedNumericUpDown;
        private System.Windows.Forms.Label unit1;
        private System.Windows.Forms.Label unit2;
        private System.Windows.Forms.Label longClickLabel;
        internal System.Windows.Forms.NumericUpDown longClickNumericUpDown;
        private System.Windows.Forms.Label unit3;
        private System.Windows.Forms.Label keyboardContacterLabel;
        internal System.Windows.Forms.CheckBox mouseActivatedCheckBox;
        internal System.Windows.Forms.ComboBox keysListComboBox;
    }
}
