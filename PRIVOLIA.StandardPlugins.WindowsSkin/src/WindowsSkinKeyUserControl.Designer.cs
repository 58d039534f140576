namespace PRIVOLIA.StandardPlugins.WindowsSkin {
    partial class WindowsSkinKeyUserControl {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsSkinKeyUserControl));
            this.PicDialog = new System.Windows.Forms.OpenFileDialog();
            this.FDialog = new System.Windows.Forms.FontDialog();
            this.TypeFont = new System.Windows.Forms.TextBox();
            this.OpenFDButton = new System.Windows.Forms.Button();
            this.DownImagePictureBox = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.UpImagePictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ImageTransparencyCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.ShowLabelCheckbox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.DownImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpImagePictureBox)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // PicDialog
            // 
            resources.ApplyResources(this.PicDialog, "PicDialog");
            // 
            // FDialog
            // 
            this.FDialog.FontMustExist = true;
            this.FDialog.ShowColor = true;
            // 
            // TypeFont
            // 
            this.TypeFont.AccessibleDescription = null;
            this.TypeFont.AccessibleName = null;
            resources.ApplyResources(this.TypeFont, "TypeFont");
            this.TypeFont.BackgroundImage = null;
            this.TypeFont.Font = null;
            this.TypeFont.Name = "TypeFont";
            // 
            // OpenFDButton
            // 
            this.OpenFDButton.AccessibleDescription = null;
            this.OpenFDButton.AccessibleName = null;
            resources.ApplyResources(this.OpenFDButton, "OpenFDButton");
            this.OpenFDButton.BackgroundImage = null;
            this.OpenFDButton.Name = "OpenFDButton";
            this.OpenFDButton.UseVisualStyleBackColor = true;
            // 
            // DownImagePictureBox
            // 
            this.DownImagePictureBox.AccessibleDescription = null;
            this.DownImagePictureBox.AccessibleName = null;
            resources.ApplyResources(this.DownImagePictureBox, "DownImagePictureBox");
            this.DownImagePictureBox.BackgroundImage = null;
            this.DownImagePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DownImagePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DownImagePictureBox.Font = null;
            this.DownImagePictureBox.ImageLocation = null;
            this.DownImagePictureBox.Name = "DownImagePictureBox";
            this.DownImagePictureBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // UpImagePictureBox
            // 
            this.UpImagePictureBox.AccessibleDescription = null;
            this.UpImagePictureBox.AccessibleName = null;
            resources.ApplyResources(this.UpImagePictureBox, "UpImagePictureBox");
            this.UpImagePictureBox.BackgroundImage = null;
            this.UpImagePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.UpImagePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.UpImagePictureBox.Font = null;
            this.UpImagePictureBox.ImageLocation = null;
            this.UpImagePictureBox.Name = "UpImagePictureBox";
            this.UpImagePictureBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ImageTransparencyCheckBox
            // 
            this.ImageTransparencyCheckBox.AccessibleDescription = null;
            this.ImageTransparencyCheckBox.AccessibleName = null;
            resources.ApplyResources(this.ImageTransparencyCheckBox, "ImageTransparencyCheckBox");
            this.ImageTransparencyCheckBox.BackgroundImage = null;
            this.ImageTransparencyCheckBox.Name = "ImageTransparencyCheckBox";
            this.ImageTransparencyCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.AccessibleDescription = null;
            this.groupBox6.AccessibleName = null;
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.BackgroundImage = null;
            this.groupBox6.Controls.Add(this.ShowLabelCheckbox);
            this.groupBox6.Controls.Add(this.DownImagePictureBox);
            this.groupBox6.Controls.Add(this.ImageTransparencyCheckBox);
            this.groupBox6.Controls.Add(this.label1);
            this.groupBox6.Controls.Add(this.UpImagePictureBox);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.OpenFDButton);
            this.groupBox6.Controls.Add(this.TypeFont);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // ShowLabelCheckbox
            // 
            this.ShowLabelCheckbox.AccessibleDescription = null;
            this.ShowLabelCheckbox.AccessibleName = null;
            resources.ApplyResources(this.ShowLabelCheckbox, "ShowLabelCheckbox");
            this.ShowLabelCheckbox.BackgroundImage = null;
            this.ShowLabelCheckbox.Name = "ShowLabelCheckbox";
            this.ShowLabelCheckbox.UseVisualStyleBackColor = true;
            // 
            // WindowsSkinKeyUserControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox6);
            this.Font = null;
            this.Name = "WindowsSkinKeyUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.DownImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpImagePictureBox)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.OpenFileDialog PicDialog;
        private System.Windows.Forms.FontDialog FDialog;
        internal System.Windows.Forms.TextBox TypeFont;
        internal System.Windows.Forms.Button OpenFDButton;
        internal System.Windows.Forms.PictureBox DownImagePictureBox;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.PictureBox UpImagePictureBox;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.CheckBox ImageTransparencyCheckBox;
        internal System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox ShowLabelCheckbox;
    }
}
