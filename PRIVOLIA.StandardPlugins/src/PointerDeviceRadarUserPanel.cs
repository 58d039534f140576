/*
 * A Windows Forms user control that lays out settings for a radar-style pointer on five tabs: a
 * read-only key display with a button to define it, a line color button and swatch, rotation and
 * movement speeds, the time between cross rotations, an optional drag-and-drop timer, and an arrow
 * step in pixels. No clicks are handled and no values are read here; the internal fields let other
 * code in the assembly do that.
 */
#region using

using System.Windows.Forms;

#endregion

namespace PRIVOLIA.StandardPlugins
{
	/// <summary>
	/// Description résumée de PointerDeviceRadarUserPanel.
	/// </summary>
	public class PointerDeviceRadarUserPanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.Button btnDefineKey;
		/// <summary>
		/// Read-only, so the shown key changes only when code sets it.
		/// </summary>
		internal System.Windows.Forms.TextBox defineKeyTextBox;
		private System.Windows.Forms.Label label3;
		internal System.Windows.Forms.TabControl tabControl1;
		internal System.Windows.Forms.TabPage tabPage1;
		internal System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;

		/// <summary>
		/// Range 10 to 1000 in steps of 10, starting at 10; setting Value outside that range from
		/// code throws.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown rotateSpeedUpDown;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;

		internal System.Windows.Forms.NumericUpDown mouseSpeedUpDown;

		internal System.Windows.Forms.TabPage tabPage3;
		internal System.Windows.Forms.TabPage tabPage4;
		internal System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// The last int 65536 sets a decimal scale of 1, so step and minimum are 0.1; the range is
		/// 0.1 to 10, starting at 1.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown rotateCrossUpDown;

		/// <summary>
		/// Starts at red; the swatch beside it gets no color here.
		/// </summary>
		internal System.Windows.Forms.ColorDialog colorDialog1;
		internal System.Windows.Forms.Button btnColor;
		internal System.Windows.Forms.PictureBox pictureBox_Color;
		internal System.Windows.Forms.CheckBox dragAndDropCheckBox;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Range 0.1 to 60 seconds, starting at 0.1.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown dragAndDropUpDown;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Whole pixels from 1 to 300, starting at 1.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown arrowUpDown;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;

		public PointerDeviceRadarUserPanel()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			label3 = new System.Windows.Forms.Label();
			defineKeyTextBox = new System.Windows.Forms.TextBox();
			btnDefineKey = new System.Windows.Forms.Button();
			tabControl1 = new System.Windows.Forms.TabControl();
			tabPage1 = new System.Windows.Forms.TabPage();
			pictureBox_Color = new System.Windows.Forms.PictureBox();
			btnColor = new System.Windows.Forms.Button();
			tabPage2 = new System.Windows.Forms.TabPage();
			label2 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			rotateSpeedUpDown = new System.Windows.Forms.NumericUpDown();
			label4 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			mouseSpeedUpDown = new System.Windows.Forms.NumericUpDown();
			tabPage3 = new System.Windows.Forms.TabPage();
			rotateCrossUpDown = new System.Windows.Forms.NumericUpDown();
			label7 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			tabPage4 = new System.Windows.Forms.TabPage();
			label9 = new System.Windows.Forms.Label();
			dragAndDropUpDown = new System.Windows.Forms.NumericUpDown();
			label8 = new System.Windows.Forms.Label();
			dragAndDropCheckBox = new System.Windows.Forms.CheckBox();
			tabPage5 = new System.Windows.Forms.TabPage();
			arrowUpDown = new System.Windows.Forms.NumericUpDown();
			label11 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			colorDialog1 = new System.Windows.Forms.ColorDialog();
			tabControl1.SuspendLayout();
			tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox_Color)).BeginInit();
			tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(rotateSpeedUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(mouseSpeedUpDown)).BeginInit();
			tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(rotateCrossUpDown)).BeginInit();
			tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dragAndDropUpDown)).BeginInit();
			tabPage5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(arrowUpDown)).BeginInit();
			SuspendLayout();
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(6, 9);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(97, 13);
            label3.TabIndex = 9;
            label3.Text = "Contacteur actuel :";
			// 
			// defineKeyTextBox
			// 
			defineKeyTextBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
			defineKeyTextBox.Location = new System.Drawing.Point(109, 6);
			defineKeyTextBox.Name = "defineKeyTextBox";
			defineKeyTextBox.ReadOnly = true;
			defineKeyTextBox.Size = new System.Drawing.Size(120, 20);
			defineKeyTextBox.TabIndex = 6;
			defineKeyTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// btnDefineKey
			// 
			btnDefineKey.Location = new System.Drawing.Point(9, 32);
            btnDefineKey.Name = "btnDefineKey";
			btnDefineKey.Size = new System.Drawing.Size(142, 22);
			btnDefineKey.TabIndex = 5;
            btnDefineKey.Text = "Définir le contacteur";
			btnDefineKey.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			tabControl1.Controls.Add(tabPage1);
			tabControl1.Controls.Add(tabPage2);
			tabControl1.Controls.Add(tabPage3);
			tabControl1.Controls.Add(tabPage4);
			tabControl1.Controls.Add(tabPage5);
			tabControl1.Location = new System.Drawing.Point(3, 3);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new System.Drawing.Size(303, 151);
			tabControl1.TabIndex = 4;
			// 
			// tabPage1
			// 
			tabPage1.Controls.Add(pictureBox_Color);
			tabPage1.Controls.Add(btnColor);
			tabPage1.Controls.Add(label3);
			tabPage1.Controls.Add(defineKeyTextBox);
			tabPage1.Controls.Add(btnDefineKey);
			tabPage1.Location = new System.Drawing.Point(4, 22);
			tabPage1.Name = "tabPage1";
			tabPage1.Padding = new System.Windows.Forms.Padding(3);
			tabPage1.Size = new System.Drawing.Size(295, 125);
			tabPage1.TabIndex = 0;
			tabPage1.Text = "Principal";
			tabPage1.UseVisualStyleBackColor = true;
			// 
			// pictureBox_Color
			// 
			pictureBox_Color.Location = new System.Drawing.Point(177, 82);
			pictureBox_Color.Name = "pictureBox_Color";
			pictureBox_Color.Size = new System.Drawing.Size(51, 21);
			pictureBox_Color.TabIndex = 11;
			pictureBox_Color.TabStop = false;
			// 
			// btnColor
			// 
			btnColor.Location = new System.Drawing.Point(9, 80);
			btnColor.Name = "btnColor";
			btnColor.Size = new System.Drawing.Size(142, 24);
			btnColor.TabIndex = 10;
            btnColor.Text = "Couleur du trait";
			btnColor.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			tabPage2.Controls.Add(label2);
			tabPage2.Controls.Add(label5);
			tabPage2.Controls.Add(rotateSpeedUpDown);
			tabPage2.Controls.Add(label4);
			tabPage2.Controls.Add(label1);
			tabPage2.Controls.Add(mouseSpeedUpDown);
			tabPage2.Location = new System.Drawing.Point(4, 22);
			tabPage2.Name = "tabPage2";
			tabPage2.Padding = new System.Windows.Forms.Padding(3);
			tabPage2.Size = new System.Drawing.Size(295, 125);
			tabPage2.TabIndex = 1;
			tabPage2.Text = "Radar";
			tabPage2.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(6, 34);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(126, 13);
			label2.TabIndex = 1;
			label2.Text = "Vitesse du déplacement :";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(189, 34);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(28, 13);
			label5.TabIndex = 8;
			label5.Text = "px/s";
			// 
			// rotateSpeedUpDown
			// 
			rotateSpeedUpDown.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			rotateSpeedUpDown.Location = new System.Drawing.Point(137, 6);
			rotateSpeedUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			rotateSpeedUpDown.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			rotateSpeedUpDown.Name = "rotateSpeedUpDown";
			rotateSpeedUpDown.Size = new System.Drawing.Size(46, 20);
			rotateSpeedUpDown.TabIndex = 3;
			rotateSpeedUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(189, 8);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(28, 13);
			label4.TabIndex = 7;
			label4.Text = "px/s";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(100, 13);
			label1.TabIndex = 0;
			label1.Text = "Vitesse de rotation :";
			// 
			// mouseSpeedUpDown
			// 
			mouseSpeedUpDown.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			mouseSpeedUpDown.Location = new System.Drawing.Point(138, 32);
			mouseSpeedUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			mouseSpeedUpDown.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			mouseSpeedUpDown.Name = "mouseSpeedUpDown";
			mouseSpeedUpDown.Size = new System.Drawing.Size(45, 20);
			mouseSpeedUpDown.TabIndex = 4;
			mouseSpeedUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// tabPage3
			// 
			tabPage3.Controls.Add(rotateCrossUpDown);
			tabPage3.Controls.Add(label7);
			tabPage3.Controls.Add(label6);
			tabPage3.Location = new System.Drawing.Point(4, 22);
			tabPage3.Name = "tabPage3";
			tabPage3.Size = new System.Drawing.Size(295, 125);
			tabPage3.TabIndex = 2;
			tabPage3.Text = "Croix";
			tabPage3.UseVisualStyleBackColor = true;
			// 
			// rotateCrossUpDown
			// 
			rotateCrossUpDown.DecimalPlaces = 1;
			rotateCrossUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			rotateCrossUpDown.Location = new System.Drawing.Point(158, 12);
			rotateCrossUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			rotateCrossUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
			rotateCrossUpDown.Name = "rotateCrossUpDown";
			rotateCrossUpDown.Size = new System.Drawing.Size(51, 20);
			rotateCrossUpDown.TabIndex = 11;
			rotateCrossUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(215, 14);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(53, 13);
			label7.TabIndex = 1;
			label7.Text = "secondes";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(3, 14);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(149, 13);
			label6.TabIndex = 0;
			label6.Text = "Temps entre chaque rotation :";
			// 
			// tabPage4
			// 
			tabPage4.Controls.Add(label9);
			tabPage4.Controls.Add(dragAndDropUpDown);
			tabPage4.Controls.Add(label8);
			tabPage4.Controls.Add(dragAndDropCheckBox);
			tabPage4.Location = new System.Drawing.Point(4, 22);
			tabPage4.Name = "tabPage4";
			tabPage4.Size = new System.Drawing.Size(295, 125);
			tabPage4.TabIndex = 3;
			tabPage4.Text = "Drag & Drop";
			tabPage4.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(137, 39);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(53, 13);
			label9.TabIndex = 3;
			label9.Text = "secondes";
			// 
			// dragAndDropUpDown
			// 
			dragAndDropUpDown.DecimalPlaces = 1;
			dragAndDropUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			dragAndDropUpDown.Location = new System.Drawing.Point(85, 37);
			dragAndDropUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			dragAndDropUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
			dragAndDropUpDown.Name = "dragAndDropUpDown";
			dragAndDropUpDown.Size = new System.Drawing.Size(46, 20);
			dragAndDropUpDown.TabIndex = 2;
			dragAndDropUpDown.Value = new decimal(new int[] { 1, 0, 0, 65536 });
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(3, 39);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(76, 13);
			label8.TabIndex = 1;
			label8.Text = "Temps définit :";
			// 
			// dragAndDropCheckBox
			// 
			dragAndDropCheckBox.AutoSize = true;
			dragAndDropCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			dragAndDropCheckBox.Location = new System.Drawing.Point(3, 14);
			dragAndDropCheckBox.Name = "dragAndDropCheckBox";
			dragAndDropCheckBox.Size = new System.Drawing.Size(97, 17);
			dragAndDropCheckBox.TabIndex = 0;
			dragAndDropCheckBox.Text = "Utiliser un timer";
			dragAndDropCheckBox.UseVisualStyleBackColor = true;
			// 
			// tabPage5
			// 
			tabPage5.Controls.Add(arrowUpDown);
			tabPage5.Controls.Add(label11);
			tabPage5.Controls.Add(label10);
			tabPage5.Location = new System.Drawing.Point(4, 22);
			tabPage5.Name = "tabPage5";
			tabPage5.Size = new System.Drawing.Size(295, 125);
			tabPage5.TabIndex = 4;
			tabPage5.Text = "Direction fléchée";
			tabPage5.UseVisualStyleBackColor = true;
			// 
			// arrowUpDown
			// 
			arrowUpDown.Location = new System.Drawing.Point(91, 15);
			arrowUpDown.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
			arrowUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			arrowUpDown.Name = "arrowUpDown";
			arrowUpDown.Size = new System.Drawing.Size(55, 20);
			arrowUpDown.TabIndex = 2;
			arrowUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(152, 17);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(28, 13);
			label11.TabIndex = 1;
			label11.Text = "pixel";
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(9, 17);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(76, 13);
			label10.TabIndex = 0;
			label10.Text = "Déplacement :";
			// 
			// colorDialog1
			// 
			colorDialog1.Color = System.Drawing.Color.Red;
			// 
			// PointerDeviceRadarUserPanel
			// 
			Controls.Add(tabControl1);
			Name = "PointerDeviceRadarUserPanel";
			Size = new System.Drawing.Size(310, 157);
			tabControl1.ResumeLayout(false);
			tabPage1.ResumeLayout(false);
			tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox_Color)).EndInit();
			tabPage2.ResumeLayout(false);
			tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(rotateSpeedUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(mouseSpeedUpDown)).EndInit();
			tabPage3.ResumeLayout(false);
			tabPage3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(rotateCrossUpDown)).EndInit();
			tabPage4.ResumeLayout(false);
			tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(dragAndDropUpDown)).EndInit();
			tabPage5.ResumeLayout(false);
			tabPage5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(arrowUpDown)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}

}
