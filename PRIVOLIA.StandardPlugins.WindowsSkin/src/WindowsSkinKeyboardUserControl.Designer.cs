namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    partial class WindowsSkinKeyboardUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsSkinKeyboardUserControl));
            this.PicDialog = new System.Windows.Forms.OpenFileDialog();
            this.FDialog = new System.Windows.Forms.FontDialog();
            this.ColorDialogForBorder = new System.Windows.Forms.ColorDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lblOutterBorderColor = new System.Windows.Forms.Label();
            this.lblInnerBorderColor = new System.Windows.Forms.Label();
            this.pbSecondBorderColor = new System.Windows.Forms.PictureBox();
            this.pbFirstBorderColor = new System.Windows.Forms.PictureBox();
            this.ShowBordersCheckBox = new System.Windows.Forms.CheckBox();
            this.IsTransparencyCheckBox = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.BackgroundPictureBox = new System.Windows.Forms.PictureBox();
            this.LabelResizableCheckbox = new System.Windows.Forms.CheckBox();
            this.ShowLabelsCheckbox = new System.Windows.Forms.CheckBox();
            this.ImageTransparencyCheckBox = new System.Windows.Forms.CheckBox();
            this.OpenFDButton = new System.Windows.Forms.Button();
            this.IsHoverEffects = new System.Windows.Forms.CheckBox();
            this.TypeFont = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.UpImagePictureBox = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.DownImagePictureBox = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSecondBorderColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirstBorderColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DownImagePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // FDialog
            // 
            this.FDialog.FontMustExist = true;
            this.FDialog.ShowColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.lblOutterBorderColor);
            this.groupBox1.Controls.Add(this.lblInnerBorderColor);
            this.groupBox1.Controls.Add(this.pbSecondBorderColor);
            this.groupBox1.Controls.Add(this.pbFirstBorderColor);
            this.groupBox1.Controls.Add(this.ShowBordersCheckBox);
            this.groupBox1.Controls.Add(this.IsTransparencyCheckBox);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.BackgroundPictureBox);
            this.groupBox1.Controls.Add(this.LabelResizableCheckbox);
            this.groupBox1.Controls.Add(this.ShowLabelsCheckbox);
            this.groupBox1.Controls.Add(this.ImageTransparencyCheckBox);
            this.groupBox1.Controls.Add(this.OpenFDButton);
            this.groupBox1.Controls.Add(this.IsHoverEffects);
            this.groupBox1.Controls.Add(this.TypeFont);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.UpImagePictureBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.DownImagePictureBox);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Image = global::PRIVOLIA.StandardPlugins.WindowsSkin.Properties.Resources.icon_alert;
            this.pictureBox3.InitialImage = global::PRIVOLIA.StandardPlugins.WindowsSkin.Properties.Resources.icon_alert;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // lblOutterBorderColor
            // 
            resources.ApplyResources(this.lblOutterBorderColor, "lblOutterBorderColor");
            this.lblOutterBorderColor.Name = "lblOutterBorderColor";
            // 
            // lblInnerBorderColor
            // 
            resources.ApplyResources(this.lblInnerBorderColor, "lblInnerBorderColor");
            this.lblInnerBorderColor.Name = "lblInnerBorderColor";
            // 
            // pbSecondBorderColor
            // 
            this.pbSecondBorderColor.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbSecondBorderColor, "pbSecondBorderColor");
            this.pbSecondBorderColor.Name = "pbSecondBorderColor";
            this.pbSecondBorderColor.TabStop = false;
            // 
            // pbFirstBorderColor
            // 
            this.pbFirstBorderColor.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbFirstBorderColor, "pbFirstBorderColor");
            this.pbFirstBorderColor.Name = "pbFirstBorderColor";
            this.pbFirstBorderColor.TabStop = false;
            // 
            // ShowBordersCheckBox
            // 
            resources.ApplyResources(this.ShowBordersCheckBox, "ShowBordersCheckBox");
            this.ShowBordersCheckBox.Name = "ShowBordersCheckBox";
            this.ShowBordersCheckBox.UseVisualStyleBackColor = true;
            // 
            // IsTransparencyCheckBox
            // 
            resources.ApplyResources(this.IsTransparencyCheckBox, "IsTransparencyCheckBox");
            this.IsTransparencyCheckBox.Name = "IsTransparencyCheckBox";
            this.IsTransparencyCheckBox.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // BackgroundPictureBox
            // 
            this.BackgroundPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.BackgroundPictureBox, "BackgroundPictureBox");
            this.BackgroundPictureBox.Name = "BackgroundPictureBox";
            this.BackgroundPictureBox.TabStop = false;
            // 
            // LabelResizableCheckbox
            // 
            resources.ApplyResources(this.LabelResizableCheckbox, "LabelResizableCheckbox");
            this.LabelResizableCheckbox.Name = "LabelResizableCheckbox";
            this.LabelResizableCheckbox.UseVisualStyleBackColor = true;
            // 
            // ShowLabelsCheckbox
            // 
            resources.ApplyResources(this.ShowLabelsCheckbox, "ShowLabelsCheckbox");
            this.ShowLabelsCheckbox.Name = "ShowLabelsCheckbox";
            this.ShowLabelsCheckbox.UseVisualStyleBackColor = true;
            // 
            // ImageTransparencyCheckBox
            // 
            resources.ApplyResources(this.ImageTransparencyCheckBox, "ImageTransparencyCheckBox");
            this.ImageTransparencyCheckBox.Name = "ImageTransparencyCheckBox";
            this.ImageTransparencyCheckBox.UseVisualStyleBackColor = true;
            // 
            // OpenFDButton
            // 
            resources.ApplyResources(this.OpenFDButton, "OpenFDButton");
            this.OpenFDButton.Name = "OpenFDButton";
            this.OpenFDButton.UseVisualStyleBackColor = true;
            // 
            // IsHoverEffects
            // 
            resources.ApplyResources(this.IsHoverEffects, "IsHoverEffects");
            this.IsHoverEffects.Name = "IsHoverEffects";
            this.IsHoverEffects.UseVisualStyleBackColor = true;
            // 
            // TypeFont
            // 
            resources.ApplyResources(this.TypeFont, "TypeFont");
            this.TypeFont.Name = "TypeFont";
            this.TypeFont.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // UpImagePictureBox
            // 
            this.UpImagePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.UpImagePictureBox, "UpImagePictureBox");
            this.UpImagePictureBox.Name = "UpImagePictureBox";
            this.UpImagePictureBox.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // DownImagePictureBox
            // 
            this.DownImagePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.DownImagePictureBox, "DownImagePictureBox");
            this.DownImagePictureBox.Name = "DownImagePictureBox";
            this.DownImagePictureBox.TabStop = false;
            // 
            // WindowsSkinKeyboardUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "WindowsSkinKeyboardUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSecondBorderColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirstBorderColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DownImagePictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog PicDialog;
        private System.Windows.Forms.FontDialog FDialog;
        private System.Windows.Forms.ColorDialog ColorDialogForBorder;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblOutterBorderColor;
        private System.Windows.Forms.Label lblInnerBorderColor;
        private System.Windows.Forms.PictureBox pbSecondBorderColor;
        private System.Windows.Forms.PictureBox pbFirstBorderColor;
        private System.Windows.Forms.CheckBox ShowBordersCheckBox;
        private System.Windows.Forms.CheckBox IsTransparencyCheckBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox BackgroundPictureBox;
        private System.Windows.Forms.CheckBox LabelResizableCheckbox;
        private System.Windows.Forms.CheckBox ShowLabelsCheckbox;
        private System.Windows.Forms.CheckBox ImageTransparencyCheckBox;
        private System.Windows.Forms.Button OpenFDButton;
        private System.Windows.Forms.CheckBox IsHoverEffects;
        private System.Windows.Forms.TextBox TypeFont;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox UpImagePictureBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox DownImagePictureBox;
    }
}
