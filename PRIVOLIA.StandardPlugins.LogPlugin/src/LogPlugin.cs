using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.StandardPlugins.LogPlugin;
namespace PRIVOLIA.StandardPlugins.LogPlugin
{
	#region Log Plugin

	[PRIVOLIAPluginInfo("{2CDE15E7-437E-412e-99BF-005AD999119D}", PublicName = "Logger plugin", Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart, Categories = new string[] { "Advanced" })]
	public class LogPlugin : CVKPluginBase, CVK.Services.ILogService
	{
		#region Constante

		//static configuration vars 
		internal const string CONF_clearOnNuberOfFiles = "clearOnNuberOfFiles";
		internal const string CONF_clearOnDate = "clearOnDate";
		internal const string CONF_clearOnSize = "clearOnSize";
		internal const string CONF_clearNuberOfFiles = "clearNuberOfFiles";
		internal const string CONF_clearDate = "clearDate";
		internal const string CONF_clearSize = "clearSize";
		internal const string CONF_FormDisplay = "displayForm";
		internal const string CONF_FormLocationX = "FormLocationX";
		internal const string CONF_FormLocationY = "FormLocationY";
		internal const string CONF_FormSizeW = "FormSizeW";
		internal const string CONF_FormSizeH = "FormSizeH";
		#endregion

		#region Variable
		//the name of the log file
		internal string _filePath;
		private string _fileName;

		//the windows for display log
		Form _logForm;
		LogUserControl _logUC;
		#endregion

		#region public methods
		public override void Start()
		{
			// Must run before the file is created, because it sets the log folder and makes sure
			// it exists.
			initConfig();

			//create the file
			_fileName = System.DateTime.Now.ToFileTime() + ".txt";
			// The file time is a 64-bit count of 100-nanosecond ticks, so names sort by name in
			// creation order for as long as the digit count stays the same. Clear relies on that
			// ordering. Close releases the handle at once so AddLogLine can reopen the file for
			// appending.
			System.IO.File.Create(_filePath + _fileName).Close();

			//register to exception events
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
			// Each handler added here is removed in Stop. Without that, a second Start would add
			// it again and every error would be logged twice.
			PRIVOLIAContext.ExceptionRaised += PRIVOLIAContext_ExceptionRaised;

			// show form if asked
			if ((Boolean)Proxy.Config.User[CONF_FormDisplay]) ShowForm();
		}

		public override void Stop()
		{
			//unsubscribe unhandled exception and PRIVOLIA exception event
			AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
			// Handlers are removed before the form is hidden and the files are cleared, so no
			// error raised during cleanup is logged into a file that might be deleted.
			PRIVOLIAContext.ExceptionRaised -= PRIVOLIAContext_ExceptionRaised;

			//close gui component if any
			HideForm();

			//clear the old file
			Clear();
		}
		#endregion

		#region private method

		/// <summary>
		/// Load configuration with default if the file has not yet been created
		/// </summary>
		internal void initConfig()
		{
			//save path (used in editor)
			_filePath = Proxy.StoragePath + "log" + System.IO.Path.DirectorySeparatorChar;
			System.IO.Directory.CreateDirectory(_filePath);

			//set default config
			Proxy.Config.User.TryAdd(CONF_clearDate, 7);
			Proxy.Config.User.TryAdd(CONF_clearNuberOfFiles, 15);
			Proxy.Config.User.TryAdd(CONF_clearSize, 500);

			Proxy.Config.User.TryAdd(CONF_clearOnDate, true);
			Proxy.Config.User.TryAdd(CONF_clearOnNuberOfFiles, false);
			Proxy.Config.User.TryAdd(CONF_clearOnSize, false);

			Proxy.Config.User.TryAdd(CONF_FormDisplay, false);
			Proxy.Config.User.TryAdd(CONF_FormLocationX, 20);
			Proxy.Config.User.TryAdd(CONF_FormLocationY, 20);
			Proxy.Config.User.TryAdd(CONF_FormSizeH, 300);
			Proxy.Config.User.TryAdd(CONF_FormSizeW, 200);
		}

		/// <summary>
		/// write the exception raised in the privolia in the log file
		/// </summary>
		void PRIVOLIAContext_ExceptionRaised(object sender, PRIVOLIAExceptionEventArgs e)
		{
			AddLogLine("Exception cautch by : " + sender.ToString() + System.Environment.NewLine + e.UserMessage + System.Environment.NewLine + e.Exception.ToString());
		}

		/// <summary>
		/// write the exception raised in the program in the log file
		/// </summary>
		void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// The payload is an object rather than an exception, so ToString is used to describe
			// it.
			AddLogLine("\n<Crash>\n" + e.ExceptionObject.ToString() + "\n</Crash>");
		}

		/// <summary>
		/// add log lign to the log file and to the gui if displayed 
		/// </summary>
		public void AddLogLine(string logMessage)
		{
			// The local time is placed in front of the message, then a tab.
			logMessage = System.DateTime.Now.ToLocalTime() + "\t" + logMessage;

			// write to the uc if displayed
			if (_logUC != null) _logUC.AddLog(logMessage);

			//write to the file
			try
			{
				// The file is opened and closed again on every line, so the log holds no handle
				// between writes.
				using (System.IO.StreamWriter file = new System.IO.StreamWriter(_filePath + _fileName, true))
				{
					file.WriteLine(logMessage);
				}
			}
			catch (Exception ex)
			{
				//if error write it in the console
				Console.WriteLine("Error on logPlugin \n" + ex.ToString());
			}
		}

		/// <summary>
		/// Create the uc and display it ( if not yet displayed ) 
		/// </summary>
		internal void ShowForm()
		{
			// The control doubles as the "form is shown" flag, so a second call does nothing while
			// the window is open.
			if (_logUC == null)
			{
				_logUC = new LogUserControl();
				_logForm = new Form();
				_logForm.Controls.Add(_logUC);
				_logUC.Dock = DockStyle.Fill;
				_logForm.FormClosed += new FormClosedEventHandler(_logForm_FormClosed);

				_logForm.Size = new Size((Int32)Proxy.Config.User[CONF_FormSizeW], (Int32)Proxy.Config.User[CONF_FormSizeH]);
				_logForm.Show();
				// The location is set after Show, so the value saved in the config is the one the
				// window actually uses.
				_logForm.Location = new Point((Int32)Proxy.Config.User[CONF_FormLocationX], (Int32)Proxy.Config.User[CONF_FormLocationY]);
			}
		}

		/// <summary>
		/// Save the form size and position then hide it 
		/// </summary>
		internal void HideForm()
		{
			if (_logForm != null)
			{
				Proxy.Config.User[CONF_FormSizeW] = _logForm.Size.Width;
				Proxy.Config.User[CONF_FormSizeH] = _logForm.Size.Height;

				Proxy.Config.User[CONF_FormLocationX] = _logForm.Location.X;
				Proxy.Config.User[CONF_FormLocationY] = _logForm.Location.Y;

				_logForm.Close();
				// Both fields are cleared so that AddLogLine stops writing to the closed control
				// and ShowForm can build a new window.
				_logForm = null;
				_logUC = null;
			}
		}

		/// <summary>
		/// The window closed by its own close button is gone as after HideForm: AddLogLine stops
		/// writing to it and ShowForm can build a new one
		/// </summary>
		void _logForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_logForm = null;
			_logUC = null;
		}

		/// <summary>
		/// Delete old log file
		/// </summary>
		void Clear()
		{
			//load the file
			string[] files = System.IO.Directory.GetFiles(_filePath);

			// sort them if theyy are not in the good order (older first, newer last
			Array.Sort(files);

			#region limit by number of file 
			if ((Boolean)Proxy.Config.User[CONF_clearOnNuberOfFiles])
			{
				Int32 maxFile = (Int32)Proxy.Config.User[CONF_clearNuberOfFiles];
				//if the number of file is higher than the limit, delet the older
				for (Int32 i = 0; i < files.Length - maxFile; i++)
				{
					System.IO.File.Delete(files[i]);
				}
			}
			#endregion

			#region limit by size 
			if ((Boolean)Proxy.Config.User[CONF_clearOnSize])
			{
				// The setting is in kilobytes, so the default of 500 gives a limit of 512000
				// bytes.
				Int32 maxSizeInByte = (Int32)Proxy.Config.User[CONF_clearSize] * 1024;
				double dirSize = 0;

				//calculate the size of the file
				foreach (string item in files)
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(item);
					if (fi.Exists)
						dirSize += fi.Length;
				}

				//delete older file until the size of the folder is under the limit
				int i = 0;
				// Walks the name-sorted list from the oldest entry and keeps deleting until the
				// running total is at or under the limit. Files already removed by the count rule
				// still sit in the array, so they are skipped by the existence check and only
				// advance the index.
				while (dirSize > maxSizeInByte)
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(files[i]);
					if (fi.Exists)
					{
						dirSize -= fi.Length;
						System.IO.File.Delete(files[i]);
					}
					i++;
				}
			}
			#endregion

			#region limit by date
			if ((Boolean)Proxy.Config.User[CONF_clearOnDate])
			{
				DateTime conparaison = DateTime.Now;

				//calculate the maximum date
				conparaison = conparaison.AddDays(-(Int32)Proxy.Config.User[CONF_clearDate]);

				// Uses the same array as the rules above, so entries they already deleted are
				// still visited here.
				foreach (string item in files)
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(item);
					//if the file has been created before the maximum date , delete it 
					if (fi.CreationTime < conparaison)
						System.IO.File.Delete(item);
				}
			}
			#endregion
		}
		#endregion
	}
	#endregion

	#region Editor Plugin
	[PRIVOLIAPluginEditorInfo("{3AA58BB9-25B4-4dfa-9B30-4264B753FE48}", EditorOf = "{2CDE15E7-437E-412e-99BF-005AD999119D}",
			PublicName = "Log Plugin Editor", Categories = new string[] { "Editor" },
			Version = "1.0", AvailableTypes = PRIVOLIATypeDescriptor.User)]
	public class LogEditorPlugin : CVKPluginEditorBase
	{
		LogEditorUC _uc;
		LogPlugin _instance;

		public override Panel CreatePanel(PRIVOLIATypeDescriptor type, Object o)
		{
			// The editor works on the same plugin instance, which is why the window can be shown
			// or hidden live.
			_instance = (LogPlugin)EditedProxy.Instance;

			//if the plugin has never been started
			//init config
			_instance.initConfig();

			//create the ui control
			_uc = new LogEditorUC();

			//display plugin's config
			LoadValues();

			//subscrib to uc's event
			SubscribToEvents();

			//create a panel for handling it size
			Panel panel = new Panel();
			panel.Controls.Add(_uc);
			// The panel takes the control's designed size before docking, so the host sees a
			// sensible preferred size.
			panel.Size = _uc.Size;
			_uc.Dock = DockStyle.Fill;

			return panel;
		}

		/// <summary>
		/// LOad the asked value into the UC
		/// </summary>
		private void LoadValues()
		{
			_uc.CB_NuberOfFiles.Checked = (Boolean)EditedProxy.Config.User[LogPlugin.CONF_clearOnNuberOfFiles];
			_uc.CB_older.Checked = (Boolean)EditedProxy.Config.User[LogPlugin.CONF_clearOnDate];
			_uc.CB_showlog.Checked = (Boolean)EditedProxy.Config.User[LogPlugin.CONF_FormDisplay];
			_uc.CB_size.Checked = (Boolean)EditedProxy.Config.User[LogPlugin.CONF_clearOnSize];
			// Setting these values before SubscribToEvents keeps the initial load from writing
			// back to the config. A stored value outside the control's Minimum or Maximum makes
			// the assignment throw.
			_uc.nud_NuberOfFiles.Value = Convert.ToDecimal((Int32)EditedProxy.Config.User[LogPlugin.CONF_clearNuberOfFiles]);
			_uc.NUD_older.Value = Convert.ToDecimal((Int32)EditedProxy.Config.User[LogPlugin.CONF_clearDate]);
			_uc.NUD_size.Value = Convert.ToDecimal((Int32)EditedProxy.Config.User[LogPlugin.CONF_clearSize]);
		}

		/// <summary>
		/// Listen to uc event
		/// </summary>
		private void SubscribToEvents()
		{
			_uc.CB_NuberOfFiles.CheckedChanged += CB_NuberOfFiles_CheckedChanged;
			_uc.CB_older.CheckedChanged += CB_older_CheckedChanged;
			_uc.CB_showlog.CheckedChanged += CB_showlog_CheckedChanged;
			_uc.CB_size.CheckedChanged += CB_size_CheckedChanged;
			_uc.nud_NuberOfFiles.ValueChanged += nud_NuberOfFiles_ValueChanged;
			_uc.NUD_older.ValueChanged += NUD_older_ValueChanged;
			_uc.NUD_size.ValueChanged += NUD_size_ValueChanged;
			_uc.BT_browseFolder.Click += BT_browseFolder_Click;
		}

		/// <summary>
		/// open a explorer window showing the logs file
		/// </summary>
		void BT_browseFolder_Click(object sender, EventArgs e)
		{
			// This opens the folder that initConfig computed for the shared instance.
			System.Diagnostics.Process.Start("explorer.exe", _instance._filePath);
		}
		
		void NUD_size_ValueChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearSize] = Convert.ToInt32(_uc.NUD_size.Value);
		}

		void NUD_older_ValueChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearDate] = Convert.ToInt32(_uc.NUD_older.Value);
		}

		void nud_NuberOfFiles_ValueChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearNuberOfFiles] = Convert.ToInt32(_uc.nud_NuberOfFiles.Value);
		}

		void CB_size_CheckedChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearOnSize] =  _uc.CB_size.Checked;
		}

		void CB_older_CheckedChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearOnDate] =  _uc.CB_older.Checked;
		}

		void CB_NuberOfFiles_CheckedChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_clearOnNuberOfFiles] = _uc.CB_NuberOfFiles.Checked;
		}

		void CB_showlog_CheckedChanged(object sender, EventArgs e)
		{
			EditedProxy.Config.User[LogPlugin.CONF_FormDisplay] = _uc.CB_showlog.Checked;
			//if the plugin is running , show or hide the window
			if (_instance.Proxy.IsRunning)
			{
				if (_uc.CB_showlog.Checked) _instance.ShowForm();
				else _instance.HideForm();
			}
		}

	}
	#endregion
}
