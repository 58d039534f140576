/*
 * Builds a settings panel with three checkbox and number pairs for limits on old log files, a log
 * window checkbox and a folder button. No handlers are attached here, so other classes of the
 * assembly read and react through the internal fields.
 */
using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.LogPlugin
{
	/// <summary>
	/// The settings of the logger: the cleaning rules of the old log files, the log window and
	/// the button that opens the log folder.
	/// </summary>
	public class LogEditorUC : UserControl
	{
		internal CheckBox CB_NuberOfFiles;
		internal CheckBox CB_older;
		internal CheckBox CB_size;
		internal CheckBox CB_showlog;
		/// <summary>
		/// Accepts 1 to 1000 and starts at 15; typed values outside the range are clamped to it.
		/// </summary>
		internal NumericUpDown nud_NuberOfFiles;
		internal NumericUpDown NUD_older;
		internal NumericUpDown NUD_size;
		internal Button BT_browseFolder;

		public LogEditorUC()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.CB_NuberOfFiles = new System.Windows.Forms.CheckBox();
			this.CB_older = new System.Windows.Forms.CheckBox();
			this.CB_size = new System.Windows.Forms.CheckBox();
			this.CB_showlog = new System.Windows.Forms.CheckBox();
			this.nud_NuberOfFiles = new System.Windows.Forms.NumericUpDown();
			this.NUD_older = new System.Windows.Forms.NumericUpDown();
			this.NUD_size = new System.Windows.Forms.NumericUpDown();
			this.BT_browseFolder = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nud_NuberOfFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_older)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_size)).BeginInit();
			this.SuspendLayout();
			// 
			// CB_NuberOfFiles
			// 
			this.CB_NuberOfFiles.Location = new System.Drawing.Point(8, 8);
			this.CB_NuberOfFiles.Size = new System.Drawing.Size(200, 20);
			this.CB_NuberOfFiles.Text = "Keep at most this number of files";
			// 
			// nud_NuberOfFiles
			// 
			this.nud_NuberOfFiles.Location = new System.Drawing.Point(216, 8);
			this.nud_NuberOfFiles.Maximum = new decimal(1000);
			this.nud_NuberOfFiles.Minimum = new decimal(1);
			this.nud_NuberOfFiles.Size = new System.Drawing.Size(70, 20);
			this.nud_NuberOfFiles.Value = new decimal(15);
			// 
			// CB_older
			// 
			this.CB_older.Location = new System.Drawing.Point(8, 36);
			this.CB_older.Size = new System.Drawing.Size(200, 20);
			this.CB_older.Text = "Delete files older than (days)";
			// 
			// NUD_older
			// 
			this.NUD_older.Location = new System.Drawing.Point(216, 36);
			this.NUD_older.Maximum = new decimal(3650);
			this.NUD_older.Minimum = new decimal(1);
			this.NUD_older.Size = new System.Drawing.Size(70, 20);
			this.NUD_older.Value = new decimal(7);
			// 
			// CB_size
			// 
			this.CB_size.Location = new System.Drawing.Point(8, 64);
			this.CB_size.Size = new System.Drawing.Size(200, 20);
			this.CB_size.Text = "Keep at most this size (KB)";
			// 
			// NUD_size
			// 
			this.NUD_size.Location = new System.Drawing.Point(216, 64);
			this.NUD_size.Maximum = new decimal(100000);
			this.NUD_size.Minimum = new decimal(1);
			this.NUD_size.Size = new System.Drawing.Size(70, 20);
			this.NUD_size.Value = new decimal(500);
			// 
			// CB_showlog
			// 
			this.CB_showlog.Location = new System.Drawing.Point(8, 92);
			this.CB_showlog.Size = new System.Drawing.Size(200, 20);
			this.CB_showlog.Text = "Show log window";
			// 
			// BT_browseFolder
			// 
			this.BT_browseFolder.Location = new System.Drawing.Point(8, 120);
			this.BT_browseFolder.Size = new System.Drawing.Size(140, 23);
			this.BT_browseFolder.Text = "Browse log folder";
			// 
			// LogEditorUC
			// 
			this.Controls.Add(this.CB_NuberOfFiles);
			this.Controls.Add(this.nud_NuberOfFiles);
			this.Controls.Add(this.CB_older);
			this.Controls.Add(this.NUD_older);
			this.Controls.Add(this.CB_size);
			this.Controls.Add(this.NUD_size);
			this.Controls.Add(this.CB_showlog);
			this.Controls.Add(this.BT_browseFolder);
			this.Size = new System.Drawing.Size(300, 152);
			((System.ComponentModel.ISupportInitialize)(this.nud_NuberOfFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_older)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NUD_size)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
