using System;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.LogPlugin
{
	/// <summary>
	/// Shows the log lines in the log window.
	/// </summary>
	public class LogUserControl : UserControl
	{
		internal TextBox TB_log;

		public LogUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds a line at the end of the log; may be called from any thread.
		/// </summary>
		public void AddLog(string logLine)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<string>(AddLog), logLine);
				return;
			}
			TB_log.AppendText(logLine + Environment.NewLine);
		}

		private void InitializeComponent()
		{
			this.TB_log = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// TB_log
			// 
			this.TB_log.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TB_log.Multiline = true;
			this.TB_log.ReadOnly = true;
			this.TB_log.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.TB_log.WordWrap = false;
			// 
			// LogUserControl
			// 
			this.Controls.Add(this.TB_log);
			this.Size = new System.Drawing.Size(200, 300);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
