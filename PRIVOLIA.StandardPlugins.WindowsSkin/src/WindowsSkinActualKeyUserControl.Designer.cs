namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    partial class WindowsSkinActualKeyUserControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.gbActualKey = new System.Windows.Forms.GroupBox();
            this.bChangeIncludedPicture = new System.Windows.Forms.Button();
            this.cbMovePictureBox = new System.Windows.Forms.CheckBox();
            this.panKeySizeRepresentation = new System.Windows.Forms.Panel();
            this.pbIncluded = new System.Windows.Forms.PictureBox();
            this.cbIncludedPicture = new System.Windows.Forms.CheckBox();
            this.lblKeyUp = new System.Windows.Forms.Label();
            this.pbKeyDown = new System.Windows.Forms.PictureBox();
            this.lblKeyDown = new System.Windows.Forms.Label();
            this.pbKeyUp = new System.Windows.Forms.PictureBox();
            this.bChangeFont = new System.Windows.Forms.Button();
            this.tbFontOverview = new System.Windows.Forms.TextBox();
            this.PicDialog = new System.Windows.Forms.OpenFileDialog();
            this.FDialog = new System.Windows.Forms.FontDialog();
            this.gbActualKey.SuspendLayout();
            this.panKeySizeRepresentation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIncluded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbKeyDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbKeyUp)).BeginInit();
            this.SuspendLayout();
            // 
            // gbActualKey
            // 
            this.gbActualKey.AutoSize = true;
            this.gbActualKey.Controls.Add(this.bChangeIncludedPicture);
            this.gbActualKey.Controls.Add(this.cbMovePictureBox);
            this.gbActualKey.Controls.Add(this.panKeySizeRepresentation);
            this.gbActualKey.Controls.Add(this.cbIncludedPicture);
            this.gbActualKey.Controls.Add(this.lblKeyUp);
            this.gbActualKey.Controls.Add(this.pbKeyDown);
            this.gbActualKey.Controls.Add(this.lblKeyDown);
            this.gbActualKey.Controls.Add(this.pbKeyUp);
            this.gbActualKey.Controls.Add(this.bChangeFont);
            this.gbActualKey.Controls.Add(this.tbFontOverview);
            this.gbActualKey.Location = new System.Drawing.Point(3, 3);
            this.gbActualKey.Name = "gbActualKey";
            this.gbActualKey.Size = new System.Drawing.Size(425, 390);
            this.gbActualKey.TabIndex = 16;
            this.gbActualKey.TabStop = false;
            this.gbActualKey.Text = "Actual Key";
            // 
            // bChangeIncludedPicture
            // 
            this.bChangeIncludedPicture.Location = new System.Drawing.Point(21, 262);
            this.bChangeIncludedPicture.Name = "bChangeIncludedPicture";
            this.bChangeIncludedPicture.Size = new System.Drawing.Size(102, 23);
            this.bChangeIncludedPicture.TabIndex = 13;
            this.bChangeIncludedPicture.Text = "Change Picutre";
            this.bChangeIncludedPicture.UseVisualStyleBackColor = true;
            this.bChangeIncludedPicture.Click += new System.EventHandler(this.OnButtonChangePictureBoxClick);
            // 
            // cbMovePictureBox
            // 
            this.cbMovePictureBox.AutoSize = true;
            this.cbMovePictureBox.Location = new System.Drawing.Point(21, 239);
            this.cbMovePictureBox.Name = "cbMovePictureBox";
            this.cbMovePictureBox.Size = new System.Drawing.Size(106, 17);
            this.cbMovePictureBox.TabIndex = 12;
            this.cbMovePictureBox.Text = "Move the picture";
            this.cbMovePictureBox.UseVisualStyleBackColor = true;
            // 
            // panKeySizeRepresentation
            // 
            this.panKeySizeRepresentation.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panKeySizeRepresentation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panKeySizeRepresentation.Controls.Add(this.pbIncluded);
            this.panKeySizeRepresentation.Location = new System.Drawing.Point(177, 200);
            this.panKeySizeRepresentation.Name = "panKeySizeRepresentation";
            this.panKeySizeRepresentation.Size = new System.Drawing.Size(181, 132);
            this.panKeySizeRepresentation.TabIndex = 11;
            // 
            // pbIncluded
            // 
            this.pbIncluded.BackColor = System.Drawing.SystemColors.Control;
            this.pbIncluded.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbIncluded.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbIncluded.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbIncluded.Location = new System.Drawing.Point(42, 28);
            this.pbIncluded.Name = "pbIncluded";
            this.pbIncluded.Size = new System.Drawing.Size(93, 67);
            this.pbIncluded.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbIncluded.TabIndex = 3;
            this.pbIncluded.TabStop = false;
            this.pbIncluded.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnIncludedPictureBoxMouseMove);
            this.pbIncluded.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnIncludedPictureBoxMouseDown);
            this.pbIncluded.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnIncludedPictureBoxMouseUp);
            // 
            // cbIncludedPicture
            // 
            this.cbIncludedPicture.AutoSize = true;
            this.cbIncludedPicture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbIncludedPicture.Location = new System.Drawing.Point(21, 216);
            this.cbIncludedPicture.Name = "cbIncludedPicture";
            this.cbIncludedPicture.Size = new System.Drawing.Size(149, 17);
            this.cbIncludedPicture.TabIndex = 10;
            this.cbIncludedPicture.Text = "Enabled included picture :";
            this.cbIncludedPicture.UseVisualStyleBackColor = true;
            // 
            // lblKeyUp
            // 
            this.lblKeyUp.AutoSize = true;
            this.lblKeyUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblKeyUp.Location = new System.Drawing.Point(18, 94);
            this.lblKeyUp.Name = "lblKeyUp";
            this.lblKeyUp.Size = new System.Drawing.Size(84, 13);
            this.lblKeyUp.TabIndex = 3;
            this.lblKeyUp.Text = "Key Up Picture :";
            // 
            // pbKeyDown
            // 
            this.pbKeyDown.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbKeyDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbKeyDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbKeyDown.Location = new System.Drawing.Point(177, 19);
            this.pbKeyDown.Name = "pbKeyDown";
            this.pbKeyDown.Size = new System.Drawing.Size(52, 46);
            this.pbKeyDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbKeyDown.TabIndex = 1;
            this.pbKeyDown.TabStop = false;
            // 
            // lblKeyDown
            // 
            this.lblKeyDown.AutoSize = true;
            this.lblKeyDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblKeyDown.Location = new System.Drawing.Point(18, 39);
            this.lblKeyDown.Name = "lblKeyDown";
            this.lblKeyDown.Size = new System.Drawing.Size(98, 13);
            this.lblKeyDown.TabIndex = 4;
            this.lblKeyDown.Text = "Key Down Picture :";
            // 
            // pbKeyUp
            // 
            this.pbKeyUp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbKeyUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbKeyUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbKeyUp.Location = new System.Drawing.Point(177, 71);
            this.pbKeyUp.Name = "pbKeyUp";
            this.pbKeyUp.Size = new System.Drawing.Size(52, 46);
            this.pbKeyUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbKeyUp.TabIndex = 2;
            this.pbKeyUp.TabStop = false;
            // 
            // bChangeFont
            // 
            this.bChangeFont.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.bChangeFont.Location = new System.Drawing.Point(177, 123);
            this.bChangeFont.Name = "bChangeFont";
            this.bChangeFont.Size = new System.Drawing.Size(52, 36);
            this.bChangeFont.TabIndex = 5;
            this.bChangeFont.Text = "Change Font";
            this.bChangeFont.UseVisualStyleBackColor = true;
            // 
            // tbFontOverview
            // 
            this.tbFontOverview.Location = new System.Drawing.Point(21, 132);
            this.tbFontOverview.Name = "tbFontOverview";
            this.tbFontOverview.Size = new System.Drawing.Size(102, 20);
            this.tbFontOverview.TabIndex = 6;
            this.tbFontOverview.Text = "Font test";
            // 
            // PicDialog
            // 
            this.PicDialog.Filter = "Fichiers Images |*.jpg; *.bmp; *.png; *.gif;";
            // 
            // FDialog
            // 
            this.FDialog.FontMustExist = true;
            this.FDialog.ShowColor = true;
            // 
            // WindowsSkinActualKeyUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbActualKey);
            this.Name = "WindowsSkinActualKeyUserControl";
            this.Size = new System.Drawing.Size(444, 410);
            this.gbActualKey.ResumeLayout(false);
            this.gbActualKey.PerformLayout();
            this.panKeySizeRepresentation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbIncluded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbKeyDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbKeyUp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.GroupBox gbActualKey;
        private System.Windows.Forms.CheckBox cbIncludedPicture;
        internal System.Windows.Forms.Label lblKeyUp;
        internal System.Windows.Forms.PictureBox pbKeyDown;
        internal System.Windows.Forms.Label lblKeyDown;
        internal System.Windows.Forms.PictureBox pbKeyUp;
        internal System.Windows.Forms.Button bChangeFont;
        internal System.Windows.Forms.TextBox tbFontOverview;
        private System.Windows.Forms.OpenFileDialog PicDialog;
        private System.Windows.Forms.FontDialog FDialog;
        private System.Windows.Forms.CheckBox cbMovePictureBox;
        private System.Windows.Forms.Button bChangeIncludedPicture;
        internal System.Windows.Forms.PictureBox pbIncluded;
        private System.Windows.Forms.Panel panKeySizeRepresentation;
    }
}
