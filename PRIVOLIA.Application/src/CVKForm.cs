/*
 * Runs as a hidden, minimized window whose only visible part is a tray icon, and whose tray menu
 * drives a CVKContext: loading and saving context files, switching the current keyboard, adding
 * plugin DLLs and opening the configuration form. OnLoad shows a splash while plugins are
 * discovered in the Plugins folder beside the assembly. It then loads the context passed to the
 * constructor, or restores the last one, auto-starts plugins and builds the keyboard submenu.
 * Events from the context come back here: ExceptionRaised shows an error balloon that opens the
 * exception details when clicked, and OnExitApplication disposes the form and ends the message
 * loop.
 */
using System;
using System.IO;
using System.Media;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using System.Drawing;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// A form that puts itself in the system tray.
    /// </summary>
    public class CVKForm : Form
    {
        #region Members


        /// <summary>
        /// Set only when the constructor's path names an existing file; while null, OnLoad restores
        /// the last context instead.
        /// </summary>
        private string _contextToload;                  // A context name to load, if any
        private CVKContext _ctx;                        // The current context.
        /// <summary>
        /// Reused by DisplayConfigurationForm until the user closes it and it is disposed, then a
        /// new one is made.
        /// </summary>
        private CVKConfigForm _configForm;              // The configuration Form, if any (only one is allowed).

        /// <summary>
        /// Reassigned for each keyboard in InitChoseMenu, so after a rebuild it holds only the last
        /// item built.
        /// </summary>
        private ToolStripMenuItem toolKeyBoard;
        /// <summary>
        /// The menu item carrying the logo image that marks the current keyboard; InitChoseMenu and
        /// OnToolKeyBoardClick both set it.
        /// </summary>
        private ToolStripMenuItem _lastToolStrip;

        private System.Windows.Forms.NotifyIcon systrayIcon;
        private System.Windows.Forms.ToolStripMenuItem menuSystrayItemOption;
        private System.Windows.Forms.ContextMenuStrip menu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuSystrayItemClose;
        private System.Windows.Forms.ToolStripMenuItem menuSystrayItemOpen;
        private System.Windows.Forms.ToolStripMenuItem mFileOpen;
        private System.Windows.Forms.ToolStripMenuItem mFileSaveAs;
        private System.Windows.Forms.ToolStripSeparator mFileSeparator;
        private System.Windows.Forms.ToolStripMenuItem mDLLOpen;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem aboutCVKToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem licenseToolStripMenuItem;
        private ToolStripMenuItem ChoseKeyboard;
        private ToolStripMenuItem ThanksItem;
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// The context handlers are attached before InitializeComponent, but ExceptionRaised needs
        /// systrayIcon, which exists only once that call has run.
        /// </summary>
        public CVKForm()
        {
            _ctx = new CVKContext();
            _ctx.OnExitApplication += OnExitApplication;
            _ctx.ExceptionRaised += ExceptionRaised;
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to the parameterless constructor first builds the context and controls; a path
        /// with no file behind it is ignored.
        /// </summary>
        public CVKForm(string ContextPath)
            : this()
        {
            if (File.Exists(ContextPath))
                _contextToload = ContextPath;
        }

        void ExceptionRaised(object sender, CVKExceptionEventArgs e)
        {
            // Removing before adding keeps exactly one subscription however many exceptions
            // arrive, since removing an absent handler does nothing.
            systrayIcon.BalloonTipClicked -= systrayIcon_ExceptionBalloonTipClicked;
            systrayIcon.BalloonTipClicked += systrayIcon_ExceptionBalloonTipClicked;
            // The Tag carries the exception to the click handler; a later exception overwrites it,
            // so a click shows the most recent one.
            systrayIcon.Tag = e.Exception;
            systrayIcon.BalloonTipIcon = ToolTipIcon.Error;
            systrayIcon.BalloonTipTitle = Application.CVKResources.ExceptionRaisedTitle;
            // An empty user message falls back to the exception's own message.
            systrayIcon.BalloonTipText = e.UserMessage != String.Empty ? e.UserMessage : e.Exception.Message;
            systrayIcon.ShowBalloonTip(10000);
        }

        void systrayIcon_ExceptionBalloonTipClicked(object sender, EventArgs e)
        {
            Exception ex = (Exception)systrayIcon.Tag;
            new ExceptionForm(ex).Show();
        }

        private static string GetRunningDirectory()
        {
            // The folder of the assembly file, used as the base for the Plugins folder.
            string runningDirectory = Path.GetDirectoryName(typeof(CVKForm).Assembly.Location);
            return runningDirectory;
        }

        void FileOpenClick(object sender, System.EventArgs e)
        {
            using (OpenFileDialog openFileDlg = new OpenFileDialog())
            {
                openFileDlg.Title = Application.CVKResources.selectKb;
                openFileDlg.Filter = "Xml files|*.xml";
                // The dialog starts in the folder of the current context file.
                openFileDlg.InitialDirectory = Path.GetDirectoryName(_ctx.ContextFileName);
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    _ctx.ContextLoad(openFileDlg.FileName);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The splash stays up for the whole block and is disposed once plugins, context and
            // menu are ready.
            using (CVKLoadingForm splash = new CVKLoadingForm(_ctx))
            {
                splash.Show();
                _ctx.PluginManager.DiscoverPlugins(Path.Combine(GetRunningDirectory(), "Plugins"), true);
                if (_contextToload == null)
                    _ctx.RestoreLastContext();
                else
                    _ctx.ContextLoad(_contextToload);
                _ctx.PluginManager.AutoStart(false);
                InitChoseMenu();
            }
        }

        private void InitChoseMenu()
        {
            // Clearing first keeps repeated rebuilds from duplicating items.
            ChoseKeyboard.DropDownItems.Clear();
            foreach (VKeyboard keyboard in _ctx)
            {

                toolKeyBoard = new ToolStripMenuItem(keyboard.Name);
                toolKeyBoard.Text = keyboard.Name;
                toolKeyBoard.Tag = keyboard;
                ChoseKeyboard.DropDownItems.AddRange(new ToolStripItem[] { 
                        toolKeyBoard
                });
                toolKeyBoard.Click += new System.EventHandler(OnToolKeyBoardClick);
                // Matched by name: with duplicate names every match gets the logo, and the last
                // match becomes _lastToolStrip.
                if (keyboard.Name == _ctx.CurrentKeyboard.Name)
                {
                    toolKeyBoard.Image = Application.CVKResources.logo_cvk_32x32;
                    _lastToolStrip = toolKeyBoard;
                }
            }
        }

        private void ChoseKeyboard_DropDownOpened(object sender, EventArgs e)
        {
            InitChoseMenu();
        }

        private void OnToolKeyBoardClick(object sender, EventArgs e)
        {
            // The previous marker is cleared before the clicked item is marked, so only one item
            // shows the logo.
            _lastToolStrip.Image = null;
            VKeyboard kb = (VKeyboard)(((ToolStripMenuItem)sender).Tag);
            ((ToolStripMenuItem)sender).Image = Application.CVKResources.logo_cvk_32x32;
            _ctx.CurrentKeyboard = kb;
            _lastToolStrip = (ToolStripMenuItem)sender;

        }
        private void OnSystrayIconMouseClick(object sender, MouseEventArgs e)
        {
            // A right click explicitly shows the tray menu.
            if (e.Button == MouseButtons.Right)
            {
                systrayIcon.ContextMenuStrip.Show();
            }
        }

        private void OnSystrayIconMouseDoubleClick(object sender, MouseEventArgs e)
        {
            DisplayConfigurationForm();
        }

        private void OnSystrayMenuItemOptionClick(object sender, System.EventArgs e)
        {
            DisplayConfigurationForm();
        }

        private void DisplayConfigurationForm()
        {
            // Only one configuration form exists at a time; a disposed one is replaced.
            if ((_configForm == null) || (_configForm.IsDisposed))
            {
                _configForm = new CVKConfigForm(_ctx.PluginManager);
                _configForm.Show();
            }
            // An existing visible form is brought to the front instead of being opened again.
            if (_configForm.Visible)
            {
                _configForm.Activate();
            }
        }

        private void OnSystrayMenuItemCloseClick(object sender, System.EventArgs e)
        {
            // Shutdown itself happens in OnExitApplication, which the constructor subscribed to
            // the context's exit event.
            _ctx.ExitApplication();
        }

        private void OnExitApplication(object sender, System.EventArgs e)
        {
            // Disposing first removes the tray icon through the Dispose override before the
            // message loop ends.
            this.Dispose();
            System.Windows.Forms.Application.Exit();
        }




        /// <summary>
        /// Verify if the file selected does not exists in Plugins folder
        /// and copy it in this folder. After, call PluginManager.DiscoverPlugins on the copied file.
        /// </summary>
        void DLLOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openPluginDlg = new OpenFileDialog())
            {
                openPluginDlg.Title = Application.CVKResources.selectPlugin;
                openPluginDlg.Filter = "Dll files|*.dll";
                string pathfolderPlugins = Path.Combine(GetRunningDirectory(), "Plugins");
                openPluginDlg.InitialDirectory = pathfolderPlugins;
                if (openPluginDlg.ShowDialog() == DialogResult.OK)
                {
                    // If the Plugins folder is missing, nothing happens after the dialog closes.
                    if (Directory.Exists(pathfolderPlugins))
                    {
                        // Only the file name is compared, so a different DLL with the same name
                        // counts as already present.
                        bool alreadyInPlugins = IfExist(Path.GetFileName(openPluginDlg.FileName));
                        if (!alreadyInPlugins)
                        {
                            // The DLL is copied into Plugins and discovery runs on the copy, then
                            // the user is asked to restart.
                            File.Copy(openPluginDlg.FileName, Path.Combine(pathfolderPlugins, Path.GetFileName(openPluginDlg.FileName)));
                            _ctx.PluginManager.DiscoverPlugins(Path.Combine(pathfolderPlugins, Path.GetFileName(openPluginDlg.FileName)));
                            MessageBox.Show(Application.CVKResources.restartCVK);
                        }
                        else
                        {
                            MessageBox.Show(Application.CVKResources.samePlugin);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// This Boolean fonction verify if the dll selected exist
        /// </summary>
        private bool IfExist(string selectedDll)
        {
            bool exist = false;
            // Every file is scanned, even after a match; the result is true if any name is exactly
            // equal.
            foreach (string f in Directory.GetFiles(Path.Combine(GetRunningDirectory(), "Plugins")))
            {
                if (selectedDll == Path.GetFileName(f))
                    exist = true;
            }
            return exist;
        }

        private void FileSaveAsClick(object sender, System.EventArgs e)
        {
            using (SaveFileDialog saveFileDlg = new SaveFileDialog())
            {
                saveFileDlg.Title = Application.CVKResources.saveKb;
                saveFileDlg.Filter = "Xml files|*.xml";
                // Unlike the open dialog, this one starts in the startup path, with the current
                // context file name filled in.
                saveFileDlg.InitialDirectory = System.Windows.Forms.Application.StartupPath;
                saveFileDlg.AddExtension = true;
                saveFileDlg.OverwritePrompt = true;
                saveFileDlg.ValidateNames = true;
                saveFileDlg.FileName = _ctx.ContextFileName;
                if (saveFileDlg.ShowDialog() == DialogResult.OK)
                {
                    _ctx.ContextSave(saveFileDlg.FileName);
                }
            }

        }
        private void CVKForm_Load(object sender, EventArgs e)
        {
            // Hidden on load, together with ShowInTaskbar false and the minimized state, so only
            // the tray icon appears.
            this.Visible = false;
        }

        private void OnAboutCVKToolStripMenuItemClick(object sender, EventArgs e)
        {
            AboutCVKForm about = AboutCVKForm.OpenAboutForm();
            about.Show();
        }

        private void OnLicenseToolStripMenuItemClick(object sender, EventArgs e)
        {
            CVKLicenseForm license = CVKLicenseForm.OpenLicenseForm();
            license.Show();
        }

        private void OnThanksItemClick(object sender, EventArgs e)
        {
            ThanksPage thanks = new ThanksPage();
            thanks.Show();
        }

        protected override void Dispose(bool disposing)
        {
            // The tray icon is disposed by hand together with the container, as the comment below
            // explains.
            if (disposing && (components != null))
            {
                components.Dispose();
                // Mono's NotifyIcon is not held by the container it is made with: left to its
                // finalizer, it leaves the tray after the X connection has closed.
                systrayIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tray icon and its menu tree; item texts and images come from the form's
        /// resources, and the Click handlers here connect each item to the methods above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVKForm));
            this.systrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuSystrayItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ChoseKeyboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mDLLOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSystrayItemOption = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ThanksItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutCVKToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSystrayItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // systrayIcon
            // 
            this.systrayIcon.ContextMenuStrip = this.menu;
            resources.ApplyResources(this.systrayIcon, "systrayIcon");
            this.systrayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSystrayIconMouseClick);
            this.systrayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnSystrayIconMouseDoubleClick);
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSystrayItemOpen,
            this.ChoseKeyboard,
            this.mDLLOpen,
            this.menuSystrayItemOption,
            this.toolStripSeparator1,
            this.ThanksItem,
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.menuSystrayItemClose});
            this.menu.Name = "systrayMenu";
            this.menu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            resources.ApplyResources(this.menu, "menu");
            // 
            // menuSystrayItemOpen
            // 
            this.menuSystrayItemOpen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileOpen,
            this.mFileSaveAs,
            this.mFileSeparator});
            resources.ApplyResources(this.menuSystrayItemOpen, "menuSystrayItemOpen");
            this.menuSystrayItemOpen.Name = "menuSystrayItemOpen";
            // 
            // mFileOpen
            // 
            this.mFileOpen.Name = "mFileOpen";
            resources.ApplyResources(this.mFileOpen, "mFileOpen");
            this.mFileOpen.Click += new System.EventHandler(this.FileOpenClick);
            // 
            // mFileSaveAs
            // 
            this.mFileSaveAs.Name = "mFileSaveAs";
            resources.ApplyResources(this.mFileSaveAs, "mFileSaveAs");
            this.mFileSaveAs.Click += new System.EventHandler(this.FileSaveAsClick);
            // 
            // mFileSeparator
            // 
            this.mFileSeparator.Name = "mFileSeparator";
            resources.ApplyResources(this.mFileSeparator, "mFileSeparator");
            // 
            // ChoseKeyboard
            // 
            this.ChoseKeyboard.Name = "ChoseKeyboard";
            resources.ApplyResources(this.ChoseKeyboard, "ChoseKeyboard");
            this.ChoseKeyboard.DropDownOpened += new System.EventHandler(this.ChoseKeyboard_DropDownOpened);
            // 
            // mDLLOpen
            // 
            this.mDLLOpen.Name = "mDLLOpen";
            resources.ApplyResources(this.mDLLOpen, "mDLLOpen");
            this.mDLLOpen.Click += new System.EventHandler(this.DLLOpen_Click);
            // 
            // menuSystrayItemOption
            // 
            resources.ApplyResources(this.menuSystrayItemOption, "menuSystrayItemOption");
            this.menuSystrayItemOption.Name = "menuSystrayItemOption";
            this.menuSystrayItemOption.Click += new System.EventHandler(this.OnSystrayMenuItemOptionClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ThanksItem
            // 
            this.ThanksItem.Name = "ThanksItem";
            resources.ApplyResources(this.ThanksItem, "ThanksItem");
            this.ThanksItem.Click += new System.EventHandler(this.OnThanksItemClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.toolStripSeparator2,
            this.licenseToolStripMenuItem,
            this.aboutCVKToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            resources.ApplyResources(this.licenseToolStripMenuItem, "licenseToolStripMenuItem");
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.OnLicenseToolStripMenuItemClick);
            // 
            // aboutCVKToolStripMenuItem
            // 
            this.aboutCVKToolStripMenuItem.Name = "aboutCVKToolStripMenuItem";
            resources.ApplyResources(this.aboutCVKToolStripMenuItem, "aboutCVKToolStripMenuItem");
            this.aboutCVKToolStripMenuItem.Click += new System.EventHandler(this.OnAboutCVKToolStripMenuItemClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuSystrayItemClose
            // 
            resources.ApplyResources(this.menuSystrayItemClose, "menuSystrayItemClose");
            this.menuSystrayItemClose.Name = "menuSystrayItemClose";
            this.menuSystrayItemClose.Click += new System.EventHandler(this.OnSystrayMenuItemCloseClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CVKForm";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.CVKForm_Load);
            this.menu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
