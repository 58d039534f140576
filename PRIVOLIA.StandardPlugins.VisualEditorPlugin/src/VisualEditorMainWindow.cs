/*
 * Builds the editor window and offers helpers that switch the label edit panel between its states.
 * The panel starts hidden; ShowConfigurationItems reveals it, and EditUpLabel or EditDownLabel
 * then opens one edit row at a time. Every control other code needs is internal, so handlers
 * attached outside this class drive the window.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// Main window of the visual editor: menus, a header with the zone tools, grid size,
	/// magnetization and zoom, the middle zone that holds the keys, the position label and the
	/// label edit panel. <see cref="VisualEditor"/> wires every event.
	/// </summary>
	public class VisualEditorMainWindow : Form
	{
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileToolStripMenuItem;
		internal ToolStripMenuItem openAContextToolStripMenuItem;
		internal ToolStripMenuItem saveCurrentContextToolStripMenuItem;
		private ToolStripMenuItem keyboardToolStripMenuItem;
		internal ToolStripMenuItem addAKeyboardToolStripMenuItem;
		internal ToolStripMenuItem deleteCurrentKeyboardToolStripMenuItem;
		internal ToolStripMenuItem ListOfKeyboardsToolStripMenuItem;
		private ToolStripMenuItem editToolStripMenuItem;
		internal ToolStripMenuItem copyToolStripMenuItem;
		internal ToolStripMenuItem cutToolStripMenuItem;
		internal ToolStripMenuItem pasteToolStripMenuItem;
		internal ToolStripMenuItem removeToolStripMenuItem;
		internal ToolStripMenuItem addAKeyToolStripMenuItem;
		internal ToolStripMenuItem addAZoneToolStripMenuItem;
		/// <summary>
		/// Starts hidden, so the square zone generator cannot be reached from the menu until it is
		/// made visible.
		/// </summary>
		internal ToolStripMenuItem generatorToolStripMenuItem;
		internal ToolStripMenuItem squareGeneratorToolStripMenuItem;
		internal Panel HeaderPanel;
		internal Button AddAZone;
		internal Button DeleteZone;
		internal Button AddAKey;
		internal Button DeleteKeys;
		/// <summary>
		/// DropDownList style lets the user pick only listed zones, never type a new name.
		/// </summary>
		internal ComboBox BoxZones;
		private Label gridSizeLabel;
		internal TextBox gridSize_textbox;
		internal CheckBox Checkbox_Magnetization;
		/// <summary>
		/// Ranges from 1 to 8 and starts at 4.
		/// </summary>
		internal TrackBar ratioBar;
		internal Label HeaderLine;
		internal Panel MiddleZone;
		internal Label LabelPosition;
		/// <summary>
		/// Starts hidden and has no location set, so it shows at the form's top-left unless moved.
		/// </summary>
		internal Panel labelEditionPanel;
		internal Button _editUplabel;
		internal Button _editDownlabel;
		internal TextBox _upLabelTextBox;
		internal TextBox _downLabelTextBox;
		internal Button _buttonValidateUpEditionLabel;
		internal Button _buttonValidateDownEditionLabel;

		public VisualEditorMainWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hides the label text boxes and their validate buttons.
		/// </summary>
		public void HideConfigurationItems()
		{
			_upLabelTextBox.Hide();
			_buttonValidateUpEditionLabel.Hide();
			_downLabelTextBox.Hide();
			_buttonValidateDownEditionLabel.Hide();
		}

		/// <summary>
		/// Shows the label edit panel above the keys.
		/// </summary>
		public void ShowConfigurationItems()
		{
			// BringToFront keeps the panel over MiddleZone and its keys even if the z-order
			// changed after construction.
			labelEditionPanel.Show();
			labelEditionPanel.BringToFront();
		}

		/// <summary>
		/// Shows the up label in its text box, with its validate button.
		/// </summary>
		public void EditUpLabel(string label)
		{
			// Hiding first keeps the two rows exclusive: opening the up label closes a pending
			// down label edit, whose text stays in its box.
			HideConfigurationItems();
			_upLabelTextBox.Text = label;
			_upLabelTextBox.Show();
			_buttonValidateUpEditionLabel.Show();
		}

		/// <summary>
		/// Shows the down label in its text box, with its validate button.
		/// </summary>
		public void EditDownLabel(string label)
		{
			// Same order as EditUpLabel, so an open up label row is closed before this one shows.
			HideConfigurationItems();
			_downLabelTextBox.Text = label;
			_downLabelTextBox.Show();
			_buttonValidateDownEditionLabel.Show();
		}

		private void InitializeComponent()
		{
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openAContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveCurrentContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.keyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addAKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteCurrentKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ListOfKeyboardsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addAKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addAZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.generatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.squareGeneratorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.HeaderPanel = new System.Windows.Forms.Panel();
			this.AddAZone = new System.Windows.Forms.Button();
			this.DeleteZone = new System.Windows.Forms.Button();
			this.AddAKey = new System.Windows.Forms.Button();
			this.DeleteKeys = new System.Windows.Forms.Button();
			this.BoxZones = new System.Windows.Forms.ComboBox();
			this.gridSizeLabel = new System.Windows.Forms.Label();
			this.gridSize_textbox = new System.Windows.Forms.TextBox();
			this.Checkbox_Magnetization = new System.Windows.Forms.CheckBox();
			this.ratioBar = new System.Windows.Forms.TrackBar();
			this.HeaderLine = new System.Windows.Forms.Label();
			this.MiddleZone = new System.Windows.Forms.Panel();
			this.LabelPosition = new System.Windows.Forms.Label();
			this.labelEditionPanel = new System.Windows.Forms.Panel();
			this._editUplabel = new System.Windows.Forms.Button();
			this._editDownlabel = new System.Windows.Forms.Button();
			this._upLabelTextBox = new System.Windows.Forms.TextBox();
			this._downLabelTextBox = new System.Windows.Forms.TextBox();
			this._buttonValidateUpEditionLabel = new System.Windows.Forms.Button();
			this._buttonValidateDownEditionLabel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.ratioBar)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.fileToolStripMenuItem.Text = "File";
			this.openAContextToolStripMenuItem.Text = "Open a context...";
			this.saveCurrentContextToolStripMenuItem.Text = "Save current context as...";
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.openAContextToolStripMenuItem, this.saveCurrentContextToolStripMenuItem });
			this.keyboardToolStripMenuItem.Text = "Keyboard";
			this.addAKeyboardToolStripMenuItem.Text = "Add a keyboard...";
			this.deleteCurrentKeyboardToolStripMenuItem.Text = "Delete current keyboard";
			this.ListOfKeyboardsToolStripMenuItem.Text = "Keyboards";
			this.keyboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.addAKeyboardToolStripMenuItem, this.deleteCurrentKeyboardToolStripMenuItem, this.ListOfKeyboardsToolStripMenuItem });
			this.editToolStripMenuItem.Text = "Edit";
			this.copyToolStripMenuItem.Text = "Copy";
			this.cutToolStripMenuItem.Text = "Cut";
			this.pasteToolStripMenuItem.Text = "Paste";
			this.removeToolStripMenuItem.Text = "Remove";
			this.addAKeyToolStripMenuItem.Text = "Add a key";
			this.addAZoneToolStripMenuItem.Text = "Add a zone";
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.copyToolStripMenuItem, this.cutToolStripMenuItem, this.pasteToolStripMenuItem, this.removeToolStripMenuItem, this.addAKeyToolStripMenuItem, this.addAZoneToolStripMenuItem });
			this.generatorToolStripMenuItem.Text = "Generator";
			this.generatorToolStripMenuItem.Visible = false;
			this.squareGeneratorToolStripMenuItem.Text = "Square zone...";
			this.generatorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.squareGeneratorToolStripMenuItem });
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileToolStripMenuItem, this.keyboardToolStripMenuItem, this.editToolStripMenuItem, this.generatorToolStripMenuItem });
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Size = new System.Drawing.Size(912, 24);
			// 
			// HeaderPanel
			// 
			this.AddAZone.Location = new System.Drawing.Point(5, 8);
			this.AddAZone.Size = new System.Drawing.Size(90, 23);
			this.AddAZone.Text = "Add a zone";
			this.DeleteZone.Location = new System.Drawing.Point(100, 8);
			this.DeleteZone.Size = new System.Drawing.Size(90, 23);
			this.DeleteZone.Text = "Delete zone";
			this.BoxZones.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BoxZones.Location = new System.Drawing.Point(195, 9);
			this.BoxZones.Size = new System.Drawing.Size(150, 21);
			this.AddAKey.Location = new System.Drawing.Point(355, 8);
			this.AddAKey.Size = new System.Drawing.Size(90, 23);
			this.AddAKey.Text = "Add a key";
			this.DeleteKeys.Location = new System.Drawing.Point(450, 8);
			this.DeleteKeys.Size = new System.Drawing.Size(90, 23);
			this.DeleteKeys.Text = "Delete keys";
			this.gridSizeLabel.Location = new System.Drawing.Point(550, 12);
			this.gridSizeLabel.Size = new System.Drawing.Size(55, 20);
			this.gridSizeLabel.Text = "Grid size";
			// Starts empty so that VisualEditor.Start setting the panel's grid size raises TextChanged.
			this.gridSize_textbox.Location = new System.Drawing.Point(605, 9);
			this.gridSize_textbox.Size = new System.Drawing.Size(40, 20);
			this.Checkbox_Magnetization.Location = new System.Drawing.Point(655, 9);
			this.Checkbox_Magnetization.Size = new System.Drawing.Size(100, 22);
			this.Checkbox_Magnetization.Text = "Magnetic grid";
			this.ratioBar.Location = new System.Drawing.Point(765, 3);
			this.ratioBar.Size = new System.Drawing.Size(140, 45);
			this.ratioBar.Minimum = 1;
			this.ratioBar.Maximum = 8;
			this.ratioBar.Value = 4;
			this.HeaderPanel.Controls.Add(this.AddAZone);
			this.HeaderPanel.Controls.Add(this.DeleteZone);
			this.HeaderPanel.Controls.Add(this.BoxZones);
			this.HeaderPanel.Controls.Add(this.AddAKey);
			this.HeaderPanel.Controls.Add(this.DeleteKeys);
			this.HeaderPanel.Controls.Add(this.gridSizeLabel);
			this.HeaderPanel.Controls.Add(this.gridSize_textbox);
			this.HeaderPanel.Controls.Add(this.Checkbox_Magnetization);
			this.HeaderPanel.Controls.Add(this.ratioBar);
			this.HeaderPanel.Location = new System.Drawing.Point(0, 26);
			this.HeaderPanel.Size = new System.Drawing.Size(912, 50);
			// 
			// HeaderLine
			// 
			this.HeaderLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.HeaderLine.Location = new System.Drawing.Point(0, 80);
			this.HeaderLine.Size = new System.Drawing.Size(912, 2);
			// 
			// MiddleZone
			// 
			this.MiddleZone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MiddleZone.Location = new System.Drawing.Point(7, 110);
			this.MiddleZone.Size = new System.Drawing.Size(890, 225);
			// 
			// LabelPosition
			// 
			this.LabelPosition.Location = new System.Drawing.Point(7, 345);
			this.LabelPosition.Size = new System.Drawing.Size(400, 15);
			// 
			// labelEditionPanel
			// 
			this._editUplabel.Location = new System.Drawing.Point(3, 3);
			this._editUplabel.Size = new System.Drawing.Size(90, 23);
			this._editUplabel.Text = "Up label";
			this._editDownlabel.Location = new System.Drawing.Point(3, 29);
			this._editDownlabel.Size = new System.Drawing.Size(90, 23);
			this._editDownlabel.Text = "Down label";
			this._upLabelTextBox.Location = new System.Drawing.Point(98, 4);
			this._upLabelTextBox.Size = new System.Drawing.Size(80, 20);
			this._buttonValidateUpEditionLabel.Location = new System.Drawing.Point(182, 3);
			this._buttonValidateUpEditionLabel.Size = new System.Drawing.Size(35, 23);
			this._buttonValidateUpEditionLabel.Text = "OK";
			this._downLabelTextBox.Location = new System.Drawing.Point(98, 30);
			this._downLabelTextBox.Size = new System.Drawing.Size(80, 20);
			this._buttonValidateDownEditionLabel.Location = new System.Drawing.Point(182, 29);
			this._buttonValidateDownEditionLabel.Size = new System.Drawing.Size(35, 23);
			this._buttonValidateDownEditionLabel.Text = "OK";
			this.labelEditionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelEditionPanel.Controls.Add(this._editUplabel);
			this.labelEditionPanel.Controls.Add(this._editDownlabel);
			this.labelEditionPanel.Controls.Add(this._upLabelTextBox);
			this.labelEditionPanel.Controls.Add(this._downLabelTextBox);
			this.labelEditionPanel.Controls.Add(this._buttonValidateUpEditionLabel);
			this.labelEditionPanel.Controls.Add(this._buttonValidateDownEditionLabel);
			this.labelEditionPanel.Size = new System.Drawing.Size(222, 56);
			this.labelEditionPanel.Visible = false;
			// 
			// VisualEditorMainWindow
			// 
			this.Controls.Add(this.labelEditionPanel);
			this.Controls.Add(this.MiddleZone);
			this.Controls.Add(this.LabelPosition);
			this.Controls.Add(this.HeaderLine);
			this.Controls.Add(this.HeaderPanel);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
			this.Size = new System.Drawing.Size(920, 390);
			this.Text = "Visual Editor";
			((System.ComponentModel.ISupportInitialize)(this.ratioBar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
