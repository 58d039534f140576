namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    partial class AutoScrollKeyboardUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoScrollKeyboardUserControl));
            this.panelCommands = new System.Windows.Forms.Panel();
            this.bSupprGNSelected = new System.Windows.Forms.Button();
            this.bResetAll = new System.Windows.Forms.Button();
            this.tbCreateGroupName = new System.Windows.Forms.TextBox();
            this.bCreateGroupName = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.ListKeysW = new System.Windows.Forms.ListBox();
            this.ListGroupsName = new System.Windows.Forms.ListBox();
            this.ListKeysByGroupsName = new System.Windows.Forms.ListBox();
            this.panelPrincipal = new System.Windows.Forms.Panel();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCommands
            // 
            this.panelCommands.AccessibleDescription = null;
            this.panelCommands.AccessibleName = null;
            resources.ApplyResources(this.panelCommands, "panelCommands");
            this.panelCommands.BackgroundImage = null;
            this.panelCommands.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelCommands.Controls.Add(this.bSupprGNSelected);
            this.panelCommands.Controls.Add(this.bResetAll);
            this.panelCommands.Controls.Add(this.tbCreateGroupName);
            this.panelCommands.Controls.Add(this.bCreateGroupName);
            this.panelCommands.Controls.Add(this.label6);
            this.panelCommands.Controls.Add(this.label1);
            this.panelCommands.Controls.Add(this.label7);
            this.panelCommands.Controls.Add(this.ListKeysW);
            this.panelCommands.Controls.Add(this.ListGroupsName);
            this.panelCommands.Controls.Add(this.ListKeysByGroupsName);
            this.panelCommands.Font = null;
            this.panelCommands.Name = "panelCommands";
            // 
            // bSupprGNSelected
            // 
            this.bSupprGNSelected.AccessibleDescription = null;
            this.bSupprGNSelected.AccessibleName = null;
            resources.ApplyResources(this.bSupprGNSelected, "bSupprGNSelected");
            this.bSupprGNSelected.BackgroundImage = global::PRIVOLIA.StandardPlugins.AutoScroll.Properties.Resources._1004;
            this.bSupprGNSelected.Font = null;
            this.bSupprGNSelected.Name = "bSupprGNSelected";
            this.bSupprGNSelected.UseVisualStyleBackColor = true;
            // 
            // bResetAll
            // 
            this.bResetAll.AccessibleDescription = null;
            this.bResetAll.AccessibleName = null;
            resources.ApplyResources(this.bResetAll, "bResetAll");
            this.bResetAll.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bResetAll.BackgroundImage = null;
            this.bResetAll.Font = null;
            this.bResetAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bResetAll.Name = "bResetAll";
            this.bResetAll.UseVisualStyleBackColor = false;
            // 
            // tbCreateGroupName
            // 
            this.tbCreateGroupName.AccessibleDescription = null;
            this.tbCreateGroupName.AccessibleName = null;
            resources.ApplyResources(this.tbCreateGroupName, "tbCreateGroupName");
            this.tbCreateGroupName.BackgroundImage = null;
            this.tbCreateGroupName.Font = null;
            this.tbCreateGroupName.Name = "tbCreateGroupName";
            // 
            // bCreateGroupName
            // 
            this.bCreateGroupName.AccessibleDescription = null;
            this.bCreateGroupName.AccessibleName = null;
            resources.ApplyResources(this.bCreateGroupName, "bCreateGroupName");
            this.bCreateGroupName.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bCreateGroupName.BackgroundImage = null;
            this.bCreateGroupName.Font = null;
            this.bCreateGroupName.Name = "bCreateGroupName";
            this.bCreateGroupName.UseVisualStyleBackColor = false;
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // ListKeysW
            // 
            this.ListKeysW.AccessibleDescription = null;
            this.ListKeysW.AccessibleName = null;
            resources.ApplyResources(this.ListKeysW, "ListKeysW");
            this.ListKeysW.BackgroundImage = null;
            this.ListKeysW.Font = null;
            this.ListKeysW.Name = "ListKeysW";
            // 
            // ListGroupsName
            // 
            this.ListGroupsName.AccessibleDescription = null;
            this.ListGroupsName.AccessibleName = null;
            resources.ApplyResources(this.ListGroupsName, "ListGroupsName");
            this.ListGroupsName.BackgroundImage = null;
            this.ListGroupsName.Font = null;
            this.ListGroupsName.Name = "ListGroupsName";
            // 
            // ListKeysByGroupsName
            // 
            this.ListKeysByGroupsName.AccessibleDescription = null;
            this.ListKeysByGroupsName.AccessibleName = null;
            resources.ApplyResources(this.ListKeysByGroupsName, "ListKeysByGroupsName");
            this.ListKeysByGroupsName.BackgroundImage = null;
            this.ListKeysByGroupsName.Font = null;
            this.ListKeysByGroupsName.Name = "ListKeysByGroupsName";
            // 
            // panelPrincipal
            // 
            this.panelPrincipal.AccessibleDescription = null;
            this.panelPrincipal.AccessibleName = null;
            resources.ApplyResources(this.panelPrincipal, "panelPrincipal");
            this.panelPrincipal.BackColor = System.Drawing.Color.AliceBlue;
            this.panelPrincipal.BackgroundImage = null;
            this.panelPrincipal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelPrincipal.Font = null;
            this.panelPrincipal.Name = "panelPrincipal";
            // 
            // trackBar1
            // 
            this.trackBar1.AccessibleDescription = null;
            this.trackBar1.AccessibleName = null;
            resources.ApplyResources(this.trackBar1, "trackBar1");
            this.trackBar1.BackgroundImage = null;
            this.trackBar1.Font = null;
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Value = 1;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // AutoScrollKeyboardUserControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.panelCommands);
            this.Controls.Add(this.panelPrincipal);
            this.Font = null;
            this.Name = "AutoScrollKeyboardUserControl";
            this.panelCommands.ResumeLayout(false);
            this.panelCommands.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Panel panelCommands;
        internal System.Windows.Forms.Panel panelPrincipal;
        internal System.Windows.Forms.Button bCreateGroupName;
        internal System.Windows.Forms.Button bResetAll;
        internal System.Windows.Forms.Button bSupprGNSelected;
        internal System.Windows.Forms.ListBox ListKeysW;
        internal System.Windows.Forms.ListBox ListGroupsName;
        internal System.Windows.Forms.ListBox ListKeysByGroupsName;
        internal System.Windows.Forms.TextBox tbCreateGroupName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;

    }
}
