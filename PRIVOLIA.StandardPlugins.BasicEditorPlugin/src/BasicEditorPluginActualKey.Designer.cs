namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin {
    partial class BasicEditorPluginActualKey {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicEditorPluginActualKey));
            this.groupBoxPressed = new System.Windows.Forms.GroupBox();
            this.textBoxPressedCommand = new System.Windows.Forms.TextBox();
            this.labelPressedCommand = new System.Windows.Forms.Label();
            this.groupBoxDown = new System.Windows.Forms.GroupBox();
            this.labelDownLabel = new System.Windows.Forms.Label();
            this.textBoxDownLabel = new System.Windows.Forms.TextBox();
            this.textBoxDownCommand = new System.Windows.Forms.TextBox();
            this.labelDownCommand = new System.Windows.Forms.Label();
            this.groupBoxUp = new System.Windows.Forms.GroupBox();
            this.labelUpLabel = new System.Windows.Forms.Label();
            this.textBoxUpLabel = new System.Windows.Forms.TextBox();
            this.textBoxUpCommand = new System.Windows.Forms.TextBox();
            this.labelUpCommand = new System.Windows.Forms.Label();
            this.groupBoxPressed.SuspendLayout();
            this.groupBoxDown.SuspendLayout();
            this.groupBoxUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPressed
            // 
            this.groupBoxPressed.Controls.Add(this.textBoxPressedCommand);
            this.groupBoxPressed.Controls.Add(this.labelPressedCommand);
            resources.ApplyResources(this.groupBoxPressed, "groupBoxPressed");
            this.groupBoxPressed.Name = "groupBoxPressed";
            this.groupBoxPressed.TabStop = false;
            // 
            // textBoxPressedCommand
            // 
            this.textBoxPressedCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxPressedCommand, "textBoxPressedCommand");
            this.textBoxPressedCommand.Name = "textBoxPressedCommand";
            // 
            // labelPressedCommand
            // 
            resources.ApplyResources(this.labelPressedCommand, "labelPressedCommand");
            this.labelPressedCommand.Name = "labelPressedCommand";
            // 
            // groupBoxDown
            // 
            this.groupBoxDown.Controls.Add(this.labelDownLabel);
            this.groupBoxDown.Controls.Add(this.textBoxDownLabel);
            this.groupBoxDown.Controls.Add(this.textBoxDownCommand);
            this.groupBoxDown.Controls.Add(this.labelDownCommand);
            resources.ApplyResources(this.groupBoxDown, "groupBoxDown");
            this.groupBoxDown.Name = "groupBoxDown";
            this.groupBoxDown.TabStop = false;
            // 
            // labelDownLabel
            // 
            resources.ApplyResources(this.labelDownLabel, "labelDownLabel");
            this.labelDownLabel.Name = "labelDownLabel";
            // 
            // textBoxDownLabel
            // 
            this.textBoxDownLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxDownLabel, "textBoxDownLabel");
            this.textBoxDownLabel.Name = "textBoxDownLabel";
            // 
            // textBoxDownCommand
            // 
            this.textBoxDownCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxDownCommand, "textBoxDownCommand");
            this.textBoxDownCommand.Name = "textBoxDownCommand";
            // 
            // labelDownCommand
            // 
            resources.ApplyResources(this.labelDownCommand, "labelDownCommand");
            this.labelDownCommand.Name = "labelDownCommand";
            // 
            // groupBoxUp
            // 
            this.groupBoxUp.Controls.Add(this.labelUpLabel);
            this.groupBoxUp.Controls.Add(this.textBoxUpLabel);
            this.groupBoxUp.Controls.Add(this.textBoxUpCommand);
            this.groupBoxUp.Controls.Add(this.labelUpCommand);
            resources.ApplyResources(this.groupBoxUp, "groupBoxUp");
            this.groupBoxUp.Name = "groupBoxUp";
            this.groupBoxUp.TabStop = false;
            // 
            // labelUpLabel
            // 
            resources.ApplyResources(this.labelUpLabel, "labelUpLabel");
            this.labelUpLabel.Name = "labelUpLabel";
            // 
            // textBoxUpLabel
            // 
            this.textBoxUpLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxUpLabel, "textBoxUpLabel");
            this.textBoxUpLabel.Name = "textBoxUpLabel";
            // 
            // textBoxUpCommand
            // 
            this.textBoxUpCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxUpCommand, "textBoxUpCommand");
            this.textBoxUpCommand.Name = "textBoxUpCommand";
            // 
            // labelUpCommand
            // 
            resources.ApplyResources(this.labelUpCommand, "labelUpCommand");
            this.labelUpCommand.Name = "labelUpCommand";
            // 
            // BasicEditorPluginActualKey
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxPressed);
            this.Controls.Add(this.groupBoxDown);
            this.Controls.Add(this.groupBoxUp);
            this.Name = "BasicEditorPluginActualKey";
            this.groupBoxPressed.ResumeLayout(false);
            this.groupBoxPressed.PerformLayout();
            this.groupBoxDown.ResumeLayout(false);
            this.groupBoxDown.PerformLayout();
            this.groupBoxUp.ResumeLayout(false);
            this.groupBoxUp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxPressed;
        internal System.Windows.Forms.TextBox textBoxPressedCommand;
        private System.Windows.Forms.Label labelPressedCommand;
        private System.Windows.Forms.GroupBox groupBoxDown;
        private System.Windows.Forms.Label labelDownLabel;
        internal System.Windows.Forms.TextBox textBoxDownLabel;
        internal System.Windows.Forms.TextBox textBoxDownCommand;
        private System.Windows.Forms.Label labelDownCommand;
        private System.Windows.Forms.GroupBox groupBoxUp;
        private System.Windows.Forms.Label labelUpLabel;
        internal System.Windows.Forms.TextBox textBoxUpLabel;
        internal System.Windows.Forms.TextBox textBoxUpCommand;
        private System.Windows.Forms.Label labelUpCommand;

    }
}
