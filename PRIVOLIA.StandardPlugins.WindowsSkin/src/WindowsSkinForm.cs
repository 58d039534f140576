/*
 * A skin window for a plugin, driven by an ICVKLivePluginProxy whose CVKContext handles saving,
 * loading and exiting and whose Config.User holds placement settings. The context menu saves or
 * loads the context as an XML file, asks before exiting, and opens a configuration window that
 * hosts a WindowsSkinUserControl. FindBestLocation and FindBestSize place the window from saved
 * values or from screen ratios, and DockingEffects snaps it to the edges of the primary working
 * area. MinimizeMe records the current bounds and MaximizeMe puts them back, so MinimizeMe has to
 * run first.
 */
using System;
using System.Collections.Generic;

using PRIVOLIA.Kernel.Plugin;
using System.Windows.Forms;
using PRIVOLIA.GraphicBasic;
using System.Resources;
using PRIVOLIA.StandardPlugins.WindowsSkin.Res;
using System.IO;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    internal class WindowsSkinForm : CVKFormBase
    {
        #region Fields

        /// <summary>
        /// Gives access to CVKContext for the menu actions and to Config.User for the placement
        /// keys.
        /// </summary>
        private ICVKLivePluginProxy _proxy;
        private ContextMenuStrip ContextSkinMenu;


        /// <summary>
        /// Created in the constructor so that the Visible check in OnSkinConfigurationMenuClick
        /// never meets null.
        /// </summary>
        private Form skinConfigForm;

        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem skinConfigurationToolStripMenuItem;
        private ToolStripMenuItem extensionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        
        #endregion

        #region Constructor

        internal WindowsSkinForm(ICVKLivePluginProxy proxy)
        {
            this.InitializeComponent();
            this.Name = "WindowsSkinForm";
            this.MinimumSize = new System.Drawing.Size(150, 150);
            this._proxy = proxy;
            // Overrides the Opacity of 1 that InitializeComponent sets, so the window starts fully
            // transparent.
            this.Opacity = 0;
            skinConfigForm = new Form();
        }
        #endregion

        #region Methods

        internal void HideMenu()
        {
            this.ContextSkinMenu.Hide();
        }

        internal void ShowMenu(Point mouseClick)
        {
            // The point is in screen coordinates, and the menu opens above it and to its right.
            ContextSkinMenu.Show(mouseClick, ToolStripDropDownDirection.AboveRight);
        }

        internal bool MenuOpened
        {
            get
            {
                return ContextSkinMenu.Visible;
            }
        }

        #endregion

        #region Menu Methods


        private void SaveAsMenuClick(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Sauvez un clavier";
                dialog.Filter = "Xml files|*.xml";
                dialog.AddExtension = true;
                dialog.AutoUpgradeEnabled = true;
                dialog.OverwritePrompt = true;
                dialog.ValidateNames = true;
                // Starts from the current context file name, and OverwritePrompt asks before
                // replacing an existing file.
                dialog.FileName = _proxy.CVKContext.ContextFileName;
                if (dialog.ShowDialog() == DialogResult.OK)
                    _proxy.CVKContext.ContextSave(dialog.FileName);
            }
        }

        private void LoadMenuClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Selectionnez un clavier";
                dialog.Filter = "Xml files|*.xml";
                string initialDir = _proxy.CVKContext.ContextFileName;
                if (initialDir != null)
                {
                    // Climbs up the path until it finds an existing folder, e.g. "C:\keys\a.xml"
                    // is not a folder, so it becomes "C:\keys". Path.GetDirectoryName returns null
                    // at a root, which ends the loop.
                    while (initialDir != null && !Directory.Exists(initialDir) && initialDir.Length > 0)
                        initialDir = Path.GetDirectoryName(initialDir);
                }
                // Falls back to the Desktop when there is no file name or no existing parent
                // folder.
                if (initialDir == null || initialDir.Length == 0)
                    initialDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                dialog.InitialDirectory = initialDir;
                if (dialog.ShowDialog() == DialogResult.OK)
                    _proxy.CVKContext.ContextLoad(dialog.FileName);
            }
        }

        private void OnExitMenuClick(object sender, EventArgs e)
        {
            // Only a Yes answer exits the application.
            if (MessageBox.Show(this, Res.WindowsSkinPlugin.ExitMessage, "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
                _proxy.CVKContext.ExitApplication();
        }

        private void OnSkinConfigurationMenuClick(object sender, EventArgs e)
        {
            // A modeless form is disposed when it is closed and cannot be shown again, so a hidden
            // one is replaced by a new form; a visible one just gets the focus.
            if (!skinConfigForm.Visible)
            {
                skinConfigForm = new Form();
                // The as-cast passes null when the proxy does not implement
                // ICVKLiveEditedPluginProxy.
                WindowsSkinUserControl userControl = new WindowsSkinUserControl(_proxy as ICVKLiveEditedPluginProxy);
                skinConfigForm.Controls.Add(userControl);
                // Sizes the client area so the whole control fits.
                skinConfigForm.ClientSize = userControl.Size;    
                skinConfigForm.Show();
            }
            else
                skinConfigForm.Focus();
        }

        #endregion

        #region Location Methods

        internal void FindBestLocation()
        {
            Point newLocation;
            // A saved location takes precedence over the ratio-based position.
            if(_proxy.Config.User["SkinLocationSaved"] != null)
                newLocation = (Point)_proxy.Config.User["SkinLocationSaved"];
            else
            {
                float widthRatio,heightRatio;
                // The values must be boxed floats; any other type makes the unboxing cast throw.
                widthRatio = (float)_proxy.Config.User["WidthRatio"];
                heightRatio = (float)_proxy.Config.User["HeightRatio"];
                int TaskBarHeight, deltaX, deltaY;
                TaskBarHeight = Screen.PrimaryScreen.Bounds.Height - Screen.PrimaryScreen.WorkingArea.Height;
                // Centres the window horizontally, e.g. a width of 1920 and a ratio of 0.5 give
                // (1920 × 0.5) / 2 = 480.
                deltaX = (int)(Screen.PrimaryScreen.WorkingArea.Width * (1 - widthRatio) / 2);
                // With a working height of 1040, a bounds height of 1080 (so a taskbar of 40) and
                // a ratio of 0.4, this gives 1040 × 0.6 − 40 × 0.4 = 608.
                deltaY = (int)(Screen.PrimaryScreen.WorkingArea.Height * (1 - heightRatio) - TaskBarHeight * heightRatio);
                newLocation = new Point(deltaX,deltaY);
            }
            this.Location = newLocation;
	    }

        internal void FindBestSize()
        {
            Size newSize;
            if (_proxy.Config.User["SkinSizeSaved"] != null)
                newSize = (Size)_proxy.Config.User["SkinSizeSaved"];
            else
            {
                float widthRatio, heightRatio;
                widthRatio = (float)_proxy.Config.User["WidthRatio"];
                heightRatio = (float)_proxy.Config.User["HeightRatio"];
                // Each dimension is truncated by the int cast, e.g. 1920 × 0.5 = 960 and 1040 ×
                // 0.4 = 416.
                newSize = new Size((int) (Screen.PrimaryScreen.WorkingArea.Width * widthRatio), (int) (Screen.PrimaryScreen.WorkingArea.Height * heightRatio));
            }
            this.Size = newSize;
        }

        /// <summary>
        /// The right and bottom edges are measured as the working area's Width and Height, counted
        /// from the origin.
        /// </summary>
        internal void DockingEffects(int dockingSensivity)
        {
           
            Rectangle workingRectangle = Screen.PrimaryScreen.WorkingArea;
            Point actualLocation = this.Location;
            
            // This chain snaps at most one edge, checked in the order left, top, right, bottom.
            // Both chains test actualLocation as it was before any move.
            if (actualLocation.X < dockingSensivity)
                this.Location = new Point(0, this.Location.Y);
            else if (actualLocation.Y < dockingSensivity)
                this.Location = new Point(actualLocation.X, 0);
            else if (actualLocation.X + this.Width > workingRectangle.Width - dockingSensivity)
                this.Location = new Point(workingRectangle.Width - this.Width, this.Location.Y);
            else if (actualLocation.Y + this.Height > workingRectangle.Height - dockingSensivity)
                this.Location = new Point(actualLocation.X, workingRectangle.Height - this.Height);
           
            // Corners override the single-edge snap, e.g. with a sensitivity of 20, (10,5) first
            // becomes (0,5) and then (0,0).
            if (actualLocation.X < dockingSensivity && actualLocation.Y < dockingSensivity)
                this.Location = new Point(0, 0);
            else if (actualLocation.X + this.Width > workingRectangle.Width - dockingSensivity && actualLocation.Y < dockingSensivity)
                this.Location = new Point(workingRectangle.Width - this.Width, 0);
            else if (actualLocation.X < dockingSensivity && actualLocation.Y + this.Height > workingRectangle.Height - dockingSensivity)
                this.Location = new Point(0, workingRectangle.Height - this.Height);
            else if (actualLocation.X + this.Width > workingRectangle.Width - dockingSensivity && actualLocation.Y + this.Height > workingRectangle.Height - dockingSensivity)
                this.Location = new Point(workingRectangle.Width - this.Width, workingRectangle.Height - this.Height);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns ContextSkinMenu, so disposing it also disposes the menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsSkinForm));
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.skinConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extensionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextSkinMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // ContextSkinMenu
            // 
            this.ContextSkinMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem1,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.ContextSkinMenu.Name = "ContextSkinMenu";
            resources.ApplyResources(this.ContextSkinMenu, "ContextSkinMenu");
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.action_save1;
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsMenuClick);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.folder_new1;
            resources.ApplyResources(this.loadToolStripMenuItem, "loadToolStripMenuItem");
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.LoadMenuClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.icon_component;
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.skinConfigurationToolStripMenuItem,
            this.extensionsToolStripMenuItem});
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // skinConfigurationToolStripMenuItem
            // 
            this.skinConfigurationToolStripMenuItem.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.icon_extension;
            resources.ApplyResources(this.skinConfigurationToolStripMenuItem, "skinConfigurationToolStripMenuItem");
            this.skinConfigurationToolStripMenuItem.Name = "skinConfigurationToolStripMenuItem";
            this.skinConfigurationToolStripMenuItem.Click += new System.EventHandler(this.OnSkinConfigurationMenuClick);
            // 
            // extensionsToolStripMenuItem
            // 
            this.extensionsToolStripMenuItem.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.list_extensions;
            resources.ApplyResources(this.extensionsToolStripMenuItem, "extensionsToolStripMenuItem");
            this.extensionsToolStripMenuItem.Name = "extensionsToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::PRIVOLIA.GraphicBasic.Properties.GraphicResources.action_stop;
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitMenuClick);
            // 
            // WindowsSkinForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "WindowsSkinForm";
            this.Opacity = 1D;
            this.ResumeLayout(false);

        }
        #endregion
        #region Members
        /// <summary>
        /// These stay empty until MinimizeMe records the normal bounds.
        /// </summary>
        private Point _skinLocation;
        private Size _skinSize;
        #endregion
        internal Point RealSkinLocation
        {
            get
            {
                // Point.Empty is (0,0), so a recorded position of exactly (0,0) also falls back to
                // the current Location.
                if (_skinLocation == Point.Empty)
                    return this.Location;
                return _skinLocation;
                
            }
        }

        internal Size RealSkinSize
        {
            get
            {

                // Same rule as RealSkinLocation: the size captured by MinimizeMe, or the current
                // one when nothing was captured. FindBestSize restores it as the window's Size.
                if (_skinSize == Size.Empty)
                    return this.Size;
                return _skinSize;
            }
        }

        /// <summary>
        /// Records the normal bounds before the window shrinks.
        /// </summary>
        internal void MinimizeMe() {
            _skinLocation = this.Location;
            _skinSize = Size;

            // Places the window 180 pixels in from the bottom-right of the working area, e.g.
            // (1740, 860) on a 1920×1040 working area.
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - 180,Screen.PrimaryScreen.WorkingArea.Height - 180);
            // MinimumSize is the 150×150 set in the constructor.
            this.Size = MinimumSize;
            this.ShowBorder = false;
        }

        internal void MaximizeMe()
        {
            // Before any MinimizeMe call these fields are empty, giving (0,0) and a size clamped
            // up to MinimumSize.
            this.Location = _skinLocation;
            this.Size = _skinSize;
            this.ShowBorder = true;
        }


    }
}
