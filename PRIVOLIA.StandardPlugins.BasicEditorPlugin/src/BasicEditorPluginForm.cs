/*
 * Keeps a WinForms tree in step with a keyboard model made of keyboards, zones, keys, modes and
 * layouts, and also builds the surrounding menus, status bar and context menus. Each public method
 * applies one model change to the tree: it adds, renames or removes a node, marks the current
 * keyboard or layout in bold, or swaps an icon to show that an item is cut. Every node is reached
 * by chaining string lookups on Name from the top-level keyboard node, with each name first passed
 * through CheckDefault. Parents must therefore exist before their children are added: the keyboard
 * node, then its layout nodes, then zones, then keys, then mode nodes. The Level1 and Level2
 * status labels are shared with the rename methods, which update them only when they show the item
 * being renamed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PRIVOLIA.Kernel;

namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin
{
    /// <summary>
    /// Le formulaire principal de l'éditeur
    /// </summary>
    public class BasicEditorPluginForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The form holds one tree in which each keyboard node has two group nodes, Zones and
        /// Layouts. Every layout node repeats the keyboard's zones and keys. Nodes are looked up by
        /// Name, so each Name must match the model name after it has passed through CheckDefault.
        /// </summary>
        public BasicEditorPluginForm()
        {
            // Every control, including mainTreeView and the image list, is created here, so no
            // tree method can be called before the constructor has run.
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This container owns the image list and the context menus, which are created with it, so
        /// disposing the container releases them too.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The owned components are released only on an explicit dispose. A finalizer call, where
        /// disposing is false, goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container before it is configured and resumed at the end,
        /// so the controls are arranged once rather than after each property change. Text, sizes
        /// and placement come from the localized resources through ApplyResources. The image list
        /// keys are set by position, and the tree methods rely on that order: 1 keyboard, 2 zones
        /// group, 3 layouts group, 4 zone, 5 layout, 6 key, 7 mode, and 8 to 11 the black variants
        /// of 1, 4, 5 and 6.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicEditorPluginForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.mainTreeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelLevel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLevel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLevel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLevel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLevel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuStripContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripKeyboard = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setKeyboardCurrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cutKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripZone = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorZone = new System.Windows.Forms.ToolStripSeparator();
            this.cutZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripKey = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addActualKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorKey = new System.Windows.Forms.ToolStripSeparator();
            this.cutKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripKeyboardZones = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripLayouts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteKeyboardLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripLayout = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setLayoutCurrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cutKeyboardLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyKeyboardLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripActualKey = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeActualKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateActualKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.squareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripKeyLayout = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addActualKeyLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripActualKeyLayout = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeActualKeyLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.contextMenuStripContext.SuspendLayout();
            this.contextMenuStripKeyboard.SuspendLayout();
            this.contextMenuStripZone.SuspendLayout();
            this.contextMenuStripKey.SuspendLayout();
            this.contextMenuStripKeyboardZones.SuspendLayout();
            this.contextMenuStripLayouts.SuspendLayout();
            this.contextMenuStripLayout.SuspendLayout();
            this.contextMenuStripActualKey.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.contextMenuStripKeyLayout.SuspendLayout();
            this.contextMenuStripActualKeyLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.AccessibleDescription = null;
            this.splitContainer.AccessibleName = null;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.BackgroundImage = null;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Font = null;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.AccessibleDescription = null;
            this.splitContainer.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            this.splitContainer.Panel1.BackgroundImage = null;
            this.splitContainer.Panel1.Controls.Add(this.mainTreeView);
            this.splitContainer.Panel1.Font = null;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AccessibleDescription = null;
            this.splitContainer.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Panel2.BackgroundImage = null;
            this.splitContainer.Panel2.Font = null;
            // 
            // mainTreeView
            // 
            this.mainTreeView.AccessibleDescription = null;
            this.mainTreeView.AccessibleName = null;
            resources.ApplyResources(this.mainTreeView, "mainTreeView");
            this.mainTreeView.BackgroundImage = null;
            this.mainTreeView.Font = null;
            this.mainTreeView.FullRowSelect = true;
            this.mainTreeView.HideSelection = false;
            this.mainTreeView.ImageList = this.imageList;
            this.mainTreeView.Name = "mainTreeView";
            // 
            // imageList
            // 
            this.imageList.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageList.ImageStrip")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "application_home.png");
            this.imageList.Images.SetKeyName(1, "keyboard.png");
            this.imageList.Images.SetKeyName(2, "application_view_tile.png");
            this.imageList.Images.SetKeyName(3, "layers.png");
            this.imageList.Images.SetKeyName(4, "shape_group.png");
            this.imageList.Images.SetKeyName(5, "layout.png");
            this.imageList.Images.SetKeyName(6, "shape_handles.png");
            this.imageList.Images.SetKeyName(7, "mouse.png");
            this.imageList.Images.SetKeyName(8, "black_keyboard.png");
            this.imageList.Images.SetKeyName(9, "black_shape_group.png");
            this.imageList.Images.SetKeyName(10, "black_layout.png");
            this.imageList.Images.SetKeyName(11, "black_shape_handles.png");
            // 
            // statusStripMain
            // 
            this.statusStripMain.AccessibleDescription = null;
            this.statusStripMain.AccessibleName = null;
            resources.ApplyResources(this.statusStripMain, "statusStripMain");
            this.statusStripMain.BackgroundImage = null;
            this.statusStripMain.Font = null;
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelLevel1,
            this.toolStripStatusLabelLevel2,
            this.toolStripStatusLabelLevel3,
            this.toolStripStatusLabelLevel4,
            this.toolStripStatusLabelLevel5});
            this.statusStripMain.Name = "statusStripMain";
            // 
            // toolStripStatusLabelLevel1
            // 
            this.toolStripStatusLabelLevel1.AccessibleDescription = null;
            this.toolStripStatusLabelLevel1.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabelLevel1, "toolStripStatusLabelLevel1");
            this.toolStripStatusLabelLevel1.BackgroundImage = null;
            this.toolStripStatusLabelLevel1.Name = "toolStripStatusLabelLevel1";
            // 
            // toolStripStatusLabelLevel2
            // 
            this.toolStripStatusLabelLevel2.AccessibleDescription = null;
            this.toolStripStatusLabelLevel2.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabelLevel2, "toolStripStatusLabelLevel2");
            this.toolStripStatusLabelLevel2.BackgroundImage = null;
            this.toolStripStatusLabelLevel2.Name = "toolStripStatusLabelLevel2";
            // 
            // toolStripStatusLabelLevel3
            // 
            this.toolStripStatusLabelLevel3.AccessibleDescription = null;
            this.toolStripStatusLabelLevel3.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabelLevel3, "toolStripStatusLabelLevel3");
            this.toolStripStatusLabelLevel3.BackgroundImage = null;
            this.toolStripStatusLabelLevel3.Name = "toolStripStatusLabelLevel3";
            // 
            // toolStripStatusLabelLevel4
            // 
            this.toolStripStatusLabelLevel4.AccessibleDescription = null;
            this.toolStripStatusLabelLevel4.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabelLevel4, "toolStripStatusLabelLevel4");
            this.toolStripStatusLabelLevel4.BackgroundImage = null;
            this.toolStripStatusLabelLevel4.Name = "toolStripStatusLabelLevel4";
            // 
            // toolStripStatusLabelLevel5
            // 
            this.toolStripStatusLabelLevel5.AccessibleDescription = null;
            this.toolStripStatusLabelLevel5.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabelLevel5, "toolStripStatusLabelLevel5");
            this.toolStripStatusLabelLevel5.BackgroundImage = null;
            this.toolStripStatusLabelLevel5.Name = "toolStripStatusLabelLevel5";
            // 
            // contextMenuStripContext
            // 
            this.contextMenuStripContext.AccessibleDescription = null;
            this.contextMenuStripContext.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripContext, "contextMenuStripContext");
            this.contextMenuStripContext.BackgroundImage = null;
            this.contextMenuStripContext.Font = null;
            this.contextMenuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKeyboardToolStripMenuItem,
            this.toolStripSeparator1,
            this.pasteKeyboardToolStripMenuItem});
            this.contextMenuStripContext.Name = "contextMenuStripKeyboard";
            // 
            // addKeyboardToolStripMenuItem
            // 
            this.addKeyboardToolStripMenuItem.AccessibleDescription = null;
            this.addKeyboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addKeyboardToolStripMenuItem, "addKeyboardToolStripMenuItem");
            this.addKeyboardToolStripMenuItem.BackgroundImage = null;
            this.addKeyboardToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addKeyboardToolStripMenuItem.Name = "addKeyboardToolStripMenuItem";
            this.addKeyboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // pasteKeyboardToolStripMenuItem
            // 
            this.pasteKeyboardToolStripMenuItem.AccessibleDescription = null;
            this.pasteKeyboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteKeyboardToolStripMenuItem, "pasteKeyboardToolStripMenuItem");
            this.pasteKeyboardToolStripMenuItem.BackgroundImage = null;
            this.pasteKeyboardToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.paste_plain;
            this.pasteKeyboardToolStripMenuItem.Name = "pasteKeyboardToolStripMenuItem";
            this.pasteKeyboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripKeyboard
            // 
            this.contextMenuStripKeyboard.AccessibleDescription = null;
            this.contextMenuStripKeyboard.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripKeyboard, "contextMenuStripKeyboard");
            this.contextMenuStripKeyboard.BackgroundImage = null;
            this.contextMenuStripKeyboard.Font = null;
            this.contextMenuStripKeyboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setKeyboardCurrentToolStripMenuItem,
            this.toolStripSeparator2,
            this.cutKeyboardToolStripMenuItem,
            this.copyKeyboardToolStripMenuItem,
            this.removeKeyboardToolStripMenuItem});
            this.contextMenuStripKeyboard.Name = "contextMenuStripZone";
            // 
            // setKeyboardCurrentToolStripMenuItem
            // 
            this.setKeyboardCurrentToolStripMenuItem.AccessibleDescription = null;
            this.setKeyboardCurrentToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.setKeyboardCurrentToolStripMenuItem, "setKeyboardCurrentToolStripMenuItem");
            this.setKeyboardCurrentToolStripMenuItem.BackgroundImage = null;
            this.setKeyboardCurrentToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.resultset_next;
            this.setKeyboardCurrentToolStripMenuItem.Name = "setKeyboardCurrentToolStripMenuItem";
            this.setKeyboardCurrentToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // cutKeyboardToolStripMenuItem
            // 
            this.cutKeyboardToolStripMenuItem.AccessibleDescription = null;
            this.cutKeyboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cutKeyboardToolStripMenuItem, "cutKeyboardToolStripMenuItem");
            this.cutKeyboardToolStripMenuItem.BackgroundImage = null;
            this.cutKeyboardToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.cut;
            this.cutKeyboardToolStripMenuItem.Name = "cutKeyboardToolStripMenuItem";
            this.cutKeyboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // copyKeyboardToolStripMenuItem
            // 
            this.copyKeyboardToolStripMenuItem.AccessibleDescription = null;
            this.copyKeyboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyKeyboardToolStripMenuItem, "copyKeyboardToolStripMenuItem");
            this.copyKeyboardToolStripMenuItem.BackgroundImage = null;
            this.copyKeyboardToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.page_copy;
            this.copyKeyboardToolStripMenuItem.Name = "copyKeyboardToolStripMenuItem";
            this.copyKeyboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // removeKeyboardToolStripMenuItem
            // 
            this.removeKeyboardToolStripMenuItem.AccessibleDescription = null;
            this.removeKeyboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeKeyboardToolStripMenuItem, "removeKeyboardToolStripMenuItem");
            this.removeKeyboardToolStripMenuItem.BackgroundImage = null;
            this.removeKeyboardToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeKeyboardToolStripMenuItem.Name = "removeKeyboardToolStripMenuItem";
            this.removeKeyboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripZone
            // 
            this.contextMenuStripZone.AccessibleDescription = null;
            this.contextMenuStripZone.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripZone, "contextMenuStripZone");
            this.contextMenuStripZone.BackgroundImage = null;
            this.contextMenuStripZone.Font = null;
            this.contextMenuStripZone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKeyToolStripMenuItem,
            this.toolStripSeparatorZone,
            this.cutZoneToolStripMenuItem,
            this.copyZoneToolStripMenuItem,
            this.pasteKeyToolStripMenuItem,
            this.removeZoneToolStripMenuItem});
            this.contextMenuStripZone.Name = "contextMenuStripKey";
            // 
            // addKeyToolStripMenuItem
            // 
            this.addKeyToolStripMenuItem.AccessibleDescription = null;
            this.addKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addKeyToolStripMenuItem, "addKeyToolStripMenuItem");
            this.addKeyToolStripMenuItem.BackgroundImage = null;
            this.addKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addKeyToolStripMenuItem.Name = "addKeyToolStripMenuItem";
            this.addKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparatorZone
            // 
            this.toolStripSeparatorZone.AccessibleDescription = null;
            this.toolStripSeparatorZone.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparatorZone, "toolStripSeparatorZone");
            this.toolStripSeparatorZone.Name = "toolStripSeparatorZone";
            // 
            // cutZoneToolStripMenuItem
            // 
            this.cutZoneToolStripMenuItem.AccessibleDescription = null;
            this.cutZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cutZoneToolStripMenuItem, "cutZoneToolStripMenuItem");
            this.cutZoneToolStripMenuItem.BackgroundImage = null;
            this.cutZoneToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.cut;
            this.cutZoneToolStripMenuItem.Name = "cutZoneToolStripMenuItem";
            this.cutZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // copyZoneToolStripMenuItem
            // 
            this.copyZoneToolStripMenuItem.AccessibleDescription = null;
            this.copyZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyZoneToolStripMenuItem, "copyZoneToolStripMenuItem");
            this.copyZoneToolStripMenuItem.BackgroundImage = null;
            this.copyZoneToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.page_copy;
            this.copyZoneToolStripMenuItem.Name = "copyZoneToolStripMenuItem";
            this.copyZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // pasteKeyToolStripMenuItem
            // 
            this.pasteKeyToolStripMenuItem.AccessibleDescription = null;
            this.pasteKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteKeyToolStripMenuItem, "pasteKeyToolStripMenuItem");
            this.pasteKeyToolStripMenuItem.BackgroundImage = null;
            this.pasteKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.paste_plain;
            this.pasteKeyToolStripMenuItem.Name = "pasteKeyToolStripMenuItem";
            this.pasteKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // removeZoneToolStripMenuItem
            // 
            this.removeZoneToolStripMenuItem.AccessibleDescription = null;
            this.removeZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeZoneToolStripMenuItem, "removeZoneToolStripMenuItem");
            this.removeZoneToolStripMenuItem.BackgroundImage = null;
            this.removeZoneToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeZoneToolStripMenuItem.Name = "removeZoneToolStripMenuItem";
            this.removeZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripKey
            // 
            this.contextMenuStripKey.AccessibleDescription = null;
            this.contextMenuStripKey.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripKey, "contextMenuStripKey");
            this.contextMenuStripKey.BackgroundImage = null;
            this.contextMenuStripKey.Font = null;
            this.contextMenuStripKey.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addActualKeyToolStripMenuItem,
            this.toolStripSeparatorKey,
            this.cutKeyToolStripMenuItem,
            this.copyKeyToolStripMenuItem,
            this.removeKeyToolStripMenuItem});
            this.contextMenuStripKey.Name = "contextMenuStripKey";
            // 
            // addActualKeyToolStripMenuItem
            // 
            this.addActualKeyToolStripMenuItem.AccessibleDescription = null;
            this.addActualKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addActualKeyToolStripMenuItem, "addActualKeyToolStripMenuItem");
            this.addActualKeyToolStripMenuItem.BackgroundImage = null;
            this.addActualKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addActualKeyToolStripMenuItem.Name = "addActualKeyToolStripMenuItem";
            this.addActualKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparatorKey
            // 
            this.toolStripSeparatorKey.AccessibleDescription = null;
            this.toolStripSeparatorKey.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparatorKey, "toolStripSeparatorKey");
            this.toolStripSeparatorKey.Name = "toolStripSeparatorKey";
            // 
            // cutKeyToolStripMenuItem
            // 
            this.cutKeyToolStripMenuItem.AccessibleDescription = null;
            this.cutKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cutKeyToolStripMenuItem, "cutKeyToolStripMenuItem");
            this.cutKeyToolStripMenuItem.BackgroundImage = null;
            this.cutKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.cut;
            this.cutKeyToolStripMenuItem.Name = "cutKeyToolStripMenuItem";
            this.cutKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // copyKeyToolStripMenuItem
            // 
            this.copyKeyToolStripMenuItem.AccessibleDescription = null;
            this.copyKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyKeyToolStripMenuItem, "copyKeyToolStripMenuItem");
            this.copyKeyToolStripMenuItem.BackgroundImage = null;
            this.copyKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.page_copy;
            this.copyKeyToolStripMenuItem.Name = "copyKeyToolStripMenuItem";
            this.copyKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // removeKeyToolStripMenuItem
            // 
            this.removeKeyToolStripMenuItem.AccessibleDescription = null;
            this.removeKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeKeyToolStripMenuItem, "removeKeyToolStripMenuItem");
            this.removeKeyToolStripMenuItem.BackgroundImage = null;
            this.removeKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeKeyToolStripMenuItem.Name = "removeKeyToolStripMenuItem";
            this.removeKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripKeyboardZones
            // 
            this.contextMenuStripKeyboardZones.AccessibleDescription = null;
            this.contextMenuStripKeyboardZones.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripKeyboardZones, "contextMenuStripKeyboardZones");
            this.contextMenuStripKeyboardZones.BackgroundImage = null;
            this.contextMenuStripKeyboardZones.Font = null;
            this.contextMenuStripKeyboardZones.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addZoneToolStripMenuItem,
            this.toolStripSeparator4,
            this.pasteZoneToolStripMenuItem});
            this.contextMenuStripKeyboardZones.Name = "contextMenuStripKeyboardZones";
            // 
            // addZoneToolStripMenuItem
            // 
            this.addZoneToolStripMenuItem.AccessibleDescription = null;
            this.addZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addZoneToolStripMenuItem, "addZoneToolStripMenuItem");
            this.addZoneToolStripMenuItem.BackgroundImage = null;
            this.addZoneToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addZoneToolStripMenuItem.Name = "addZoneToolStripMenuItem";
            this.addZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // pasteZoneToolStripMenuItem
            // 
            this.pasteZoneToolStripMenuItem.AccessibleDescription = null;
            this.pasteZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteZoneToolStripMenuItem, "pasteZoneToolStripMenuItem");
            this.pasteZoneToolStripMenuItem.BackgroundImage = null;
            this.pasteZoneToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.paste_plain;
            this.pasteZoneToolStripMenuItem.Name = "pasteZoneToolStripMenuItem";
            this.pasteZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripLayouts
            // 
            this.contextMenuStripLayouts.AccessibleDescription = null;
            this.contextMenuStripLayouts.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripLayouts, "contextMenuStripLayouts");
            this.contextMenuStripLayouts.BackgroundImage = null;
            this.contextMenuStripLayouts.Font = null;
            this.contextMenuStripLayouts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addLayoutToolStripMenuItem,
            this.toolStripSeparator5,
            this.pasteKeyboardLayoutToolStripMenuItem});
            this.contextMenuStripLayouts.Name = "contextMenuStripLayouts";
            // 
            // addLayoutToolStripMenuItem
            // 
            this.addLayoutToolStripMenuItem.AccessibleDescription = null;
            this.addLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addLayoutToolStripMenuItem, "addLayoutToolStripMenuItem");
            this.addLayoutToolStripMenuItem.BackgroundImage = null;
            this.addLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addLayoutToolStripMenuItem.Name = "addLayoutToolStripMenuItem";
            this.addLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.AccessibleDescription = null;
            this.toolStripSeparator5.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // pasteKeyboardLayoutToolStripMenuItem
            // 
            this.pasteKeyboardLayoutToolStripMenuItem.AccessibleDescription = null;
            this.pasteKeyboardLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteKeyboardLayoutToolStripMenuItem, "pasteKeyboardLayoutToolStripMenuItem");
            this.pasteKeyboardLayoutToolStripMenuItem.BackgroundImage = null;
            this.pasteKeyboardLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.paste_plain;
            this.pasteKeyboardLayoutToolStripMenuItem.Name = "pasteKeyboardLayoutToolStripMenuItem";
            this.pasteKeyboardLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripLayout
            // 
            this.contextMenuStripLayout.AccessibleDescription = null;
            this.contextMenuStripLayout.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripLayout, "contextMenuStripLayout");
            this.contextMenuStripLayout.BackgroundImage = null;
            this.contextMenuStripLayout.Font = null;
            this.contextMenuStripLayout.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setLayoutCurrentToolStripMenuItem,
            this.toolStripSeparator3,
            this.cutKeyboardLayoutToolStripMenuItem,
            this.copyKeyboardLayoutToolStripMenuItem,
            this.removeToolStripMenuItem});
            this.contextMenuStripLayout.Name = "contextMenuStripLayout";
            // 
            // setLayoutCurrentToolStripMenuItem
            // 
            this.setLayoutCurrentToolStripMenuItem.AccessibleDescription = null;
            this.setLayoutCurrentToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.setLayoutCurrentToolStripMenuItem, "setLayoutCurrentToolStripMenuItem");
            this.setLayoutCurrentToolStripMenuItem.BackgroundImage = null;
            this.setLayoutCurrentToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.resultset_next;
            this.setLayoutCurrentToolStripMenuItem.Name = "setLayoutCurrentToolStripMenuItem";
            this.setLayoutCurrentToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // cutKeyboardLayoutToolStripMenuItem
            // 
            this.cutKeyboardLayoutToolStripMenuItem.AccessibleDescription = null;
            this.cutKeyboardLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cutKeyboardLayoutToolStripMenuItem, "cutKeyboardLayoutToolStripMenuItem");
            this.cutKeyboardLayoutToolStripMenuItem.BackgroundImage = null;
            this.cutKeyboardLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.cut;
            this.cutKeyboardLayoutToolStripMenuItem.Name = "cutKeyboardLayoutToolStripMenuItem";
            this.cutKeyboardLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // copyKeyboardLayoutToolStripMenuItem
            // 
            this.copyKeyboardLayoutToolStripMenuItem.AccessibleDescription = null;
            this.copyKeyboardLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyKeyboardLayoutToolStripMenuItem, "copyKeyboardLayoutToolStripMenuItem");
            this.copyKeyboardLayoutToolStripMenuItem.BackgroundImage = null;
            this.copyKeyboardLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.page_copy;
            this.copyKeyboardLayoutToolStripMenuItem.Name = "copyKeyboardLayoutToolStripMenuItem";
            this.copyKeyboardLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.AccessibleDescription = null;
            this.removeToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.BackgroundImage = null;
            this.removeToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripActualKey
            // 
            this.contextMenuStripActualKey.AccessibleDescription = null;
            this.contextMenuStripActualKey.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripActualKey, "contextMenuStripActualKey");
            this.contextMenuStripActualKey.BackgroundImage = null;
            this.contextMenuStripActualKey.Font = null;
            this.contextMenuStripActualKey.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeActualKeyToolStripMenuItem,
            this.duplicateActualKeyToolStripMenuItem});
            this.contextMenuStripActualKey.Name = "contextMenuStripActualKey";
            // 
            // removeActualKeyToolStripMenuItem
            // 
            this.removeActualKeyToolStripMenuItem.AccessibleDescription = null;
            this.removeActualKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeActualKeyToolStripMenuItem, "removeActualKeyToolStripMenuItem");
            this.removeActualKeyToolStripMenuItem.BackgroundImage = null;
            this.removeActualKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeActualKeyToolStripMenuItem.Name = "removeActualKeyToolStripMenuItem";
            this.removeActualKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // duplicateActualKeyToolStripMenuItem
            // 
            this.duplicateActualKeyToolStripMenuItem.AccessibleDescription = null;
            this.duplicateActualKeyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.duplicateActualKeyToolStripMenuItem, "duplicateActualKeyToolStripMenuItem");
            this.duplicateActualKeyToolStripMenuItem.BackgroundImage = null;
            this.duplicateActualKeyToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.page_copy;
            this.duplicateActualKeyToolStripMenuItem.Name = "duplicateActualKeyToolStripMenuItem";
            this.duplicateActualKeyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AccessibleDescription = null;
            this.tableLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.BackgroundImage = null;
            this.tableLayoutPanel.Controls.Add(this.statusStripMain, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.splitContainer, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.menuStrip, 0, 0);
            this.tableLayoutPanel.Font = null;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            // 
            // menuStrip
            // 
            this.menuStrip.AccessibleDescription = null;
            this.menuStrip.AccessibleName = null;
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.BackgroundImage = null;
            this.menuStrip.Font = null;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
            this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AccessibleDescription = null;
            this.fileToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.BackgroundImage = null;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.AccessibleDescription = null;
            this.newToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.BackgroundImage = null;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.AccessibleDescription = null;
            this.openToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.BackgroundImage = null;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.AccessibleDescription = null;
            this.saveToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.BackgroundImage = null;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.AccessibleDescription = null;
            this.editToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.BackgroundImage = null;
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.generatorToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.AccessibleDescription = null;
            this.cutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.BackgroundImage = null;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.AccessibleDescription = null;
            this.copyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.BackgroundImage = null;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.AccessibleDescription = null;
            this.pasteToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.BackgroundImage = null;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // generatorToolStripMenuItem
            // 
            this.generatorToolStripMenuItem.AccessibleDescription = null;
            this.generatorToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.generatorToolStripMenuItem, "generatorToolStripMenuItem");
            this.generatorToolStripMenuItem.BackgroundImage = null;
            this.generatorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.squareToolStripMenuItem});
            this.generatorToolStripMenuItem.Name = "generatorToolStripMenuItem";
            this.generatorToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // squareToolStripMenuItem
            // 
            this.squareToolStripMenuItem.AccessibleDescription = null;
            this.squareToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.squareToolStripMenuItem, "squareToolStripMenuItem");
            this.squareToolStripMenuItem.BackgroundImage = null;
            this.squareToolStripMenuItem.Name = "squareToolStripMenuItem";
            this.squareToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripKeyLayout
            // 
            this.contextMenuStripKeyLayout.AccessibleDescription = null;
            this.contextMenuStripKeyLayout.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripKeyLayout, "contextMenuStripKeyLayout");
            this.contextMenuStripKeyLayout.BackgroundImage = null;
            this.contextMenuStripKeyLayout.Font = null;
            this.contextMenuStripKeyLayout.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addActualKeyLayoutToolStripMenuItem});
            this.contextMenuStripKeyLayout.Name = "contextMenuStripKeyLayout";
            // 
            // addActualKeyLayoutToolStripMenuItem
            // 
            this.addActualKeyLayoutToolStripMenuItem.AccessibleDescription = null;
            this.addActualKeyLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.addActualKeyLayoutToolStripMenuItem, "addActualKeyLayoutToolStripMenuItem");
            this.addActualKeyLayoutToolStripMenuItem.BackgroundImage = null;
            this.addActualKeyLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.add;
            this.addActualKeyLayoutToolStripMenuItem.Name = "addActualKeyLayoutToolStripMenuItem";
            this.addActualKeyLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contextMenuStripActualKeyLayout
            // 
            this.contextMenuStripActualKeyLayout.AccessibleDescription = null;
            this.contextMenuStripActualKeyLayout.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripActualKeyLayout, "contextMenuStripActualKeyLayout");
            this.contextMenuStripActualKeyLayout.BackgroundImage = null;
            this.contextMenuStripActualKeyLayout.Font = null;
            this.contextMenuStripActualKeyLayout.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeActualKeyLayoutToolStripMenuItem});
            this.contextMenuStripActualKeyLayout.Name = "contextMenuStripActualKeyLayout";
            // 
            // removeActualKeyLayoutToolStripMenuItem
            // 
            this.removeActualKeyLayoutToolStripMenuItem.AccessibleDescription = null;
            this.removeActualKeyLayoutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeActualKeyLayoutToolStripMenuItem, "removeActualKeyLayoutToolStripMenuItem");
            this.removeActualKeyLayoutToolStripMenuItem.BackgroundImage = null;
            this.removeActualKeyLayoutToolStripMenuItem.Image = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.delete;
            this.removeActualKeyLayoutToolStripMenuItem.Name = "removeActualKeyLayoutToolStripMenuItem";
            this.removeActualKeyLayoutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // BasicEditorPluginForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel);
            this.Font = null;
            this.Icon = null;
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "BasicEditorPluginForm";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.contextMenuStripContext.ResumeLayout(false);
            this.contextMenuStripKeyboard.ResumeLayout(false);
            this.contextMenuStripZone.ResumeLayout(false);
            this.contextMenuStripKey.ResumeLayout(false);
            this.contextMenuStripKeyboardZones.ResumeLayout(false);
            this.contextMenuStripLayouts.ResumeLayout(false);
            this.contextMenuStripLayout.ResumeLayout(false);
            this.contextMenuStripActualKey.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.contextMenuStripKeyLayout.ResumeLayout(false);
            this.contextMenuStripActualKeyLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Panel1 holds the tree and keeps its size when the form is resized, so Panel2 takes the
        /// extra space.
        /// </summary>
        internal System.Windows.Forms.SplitContainer splitContainer;
        /// <summary>
        /// This is the single tree that every method edits. Its top-level nodes are keyboards, and
        /// HideSelection is off so the selected node stays highlighted when the tree loses focus.
        /// </summary>
        internal System.Windows.Forms.TreeView mainTreeView;
        /// <summary>
        /// Menu items are internal, so other code in the same assembly can reach them, for example
        /// to attach handlers.
        /// </summary>
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripContext;
        internal System.Windows.Forms.ToolStripMenuItem addKeyboardToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripKeyboard;
        internal System.Windows.Forms.ToolStripMenuItem removeKeyboardToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripZone;
        internal System.Windows.Forms.ToolStripMenuItem addKeyToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem removeZoneToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripKey;
        internal System.Windows.Forms.ToolStripMenuItem removeKeyToolStripMenuItem;
        internal System.Windows.Forms.StatusStrip statusStripMain;
        /// <summary>
        /// This label shows the selected keyboard's name. RenamedKeyboardTreeNode compares it with
        /// the node's old Name.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLevel1;
        /// <summary>
        /// This label shows the selected zone or layout name, and both the zone rename and the
        /// layout rename compare against it.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLevel2;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLevel3;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLevel4;
        internal System.Windows.Forms.ToolStripMenuItem setKeyboardCurrentToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripKeyboardZones;
        internal System.Windows.Forms.ToolStripMenuItem addZoneToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripLayouts;
        internal System.Windows.Forms.ToolStripMenuItem addLayoutToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripLayout;
        internal System.Windows.Forms.ToolStripMenuItem setLayoutCurrentToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem addActualKeyToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripActualKey;
        internal System.Windows.Forms.ToolStripMenuItem removeActualKeyToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// The tree icons are indexes into this list, so adding or reordering images here shifts
        /// every ImageIndex used below.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        internal System.Windows.Forms.ToolStripMenuItem cutKeyToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem copyKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorZone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorKey;
        internal System.Windows.Forms.ToolStripMenuItem pasteKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem pasteKeyboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripMenuItem cutKeyboardToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem copyKeyboardToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem cutZoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripMenuItem copyZoneToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem pasteZoneToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem cutKeyboardLayoutToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem copyKeyboardLayoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripMenuItem pasteKeyboardLayoutToolStripMenuItem;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLevel5;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem addActualKeyLayoutToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripKeyLayout;
        internal System.Windows.Forms.ToolStripMenuItem removeActualKeyLayoutToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripActualKeyLayout;
        internal System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem squareToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem generatorToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem duplicateActualKeyToolStripMenuItem;

        #endregion

        /// <summary>
        /// Efface l'arborescence
        /// </summary>
        public void RemoveContext()
        {
            // This removes every keyboard node. The status bar labels keep whatever text they last
            // showed.
            this.mainTreeView.Nodes.Clear();
        }

        #region KeyboardTreeNode

        /// <summary>
        /// Ajoute un clavier à l'arborescence
        /// </summary>
        /// <param name="Keyboard">Le clavier à ajouter</param>
        public void AddKeyboardTreeNode(VKeyboard Keyboard)
        {
            // An empty keyboard name is shown and keyed as the Default resource text. Image 1 is
            // the normal keyboard icon, and cutting swaps it to 8.
            TreeNode KeyboardTreeNode = new TreeNode(this.CheckDefault(Keyboard.Name), 1, 1);
            // Text and Name start out equal, and the rename methods keep them equal.
            KeyboardTreeNode.Name = this.CheckDefault(Keyboard.Name);
            // The Tag holds the model object itself, so the rename can find this node by reference
            // after the name has changed.
            KeyboardTreeNode.Tag = Keyboard;

            // Both group nodes are tagged with the keyboard itself. They are found by their
            // resource name, so that text must stay unique among a keyboard's children.
            TreeNode ZonesKeyboardTreeNode = new TreeNode(PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones, 2, 2);
            ZonesKeyboardTreeNode.Name = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones;
            ZonesKeyboardTreeNode.Tag = Keyboard;
            // The Zones group is added before Layouts, but every lookup goes by name, so sibling
            // order does not matter here.
            KeyboardTreeNode.Nodes.AddRange(new TreeNode[] { ZonesKeyboardTreeNode });

            TreeNode LayoutsKeyboardTreeNode = new TreeNode(PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts, 3, 3);
            LayoutsKeyboardTreeNode.Name = PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts;
            LayoutsKeyboardTreeNode.Tag = Keyboard;
            KeyboardTreeNode.Nodes.AddRange(new TreeNode[] { LayoutsKeyboardTreeNode });

            // The keyboard node must already be in the tree here, because the Add*TreeNode calls
            // below all start their lookup from mainTreeView.Nodes[keyboardname].
            this.mainTreeView.Nodes.AddRange(new TreeNode[] { KeyboardTreeNode });

            // Layouts are added before zones. AddKeyboardZoneTreeNode puts a copy of each zone
            // under every layout node, found by name, so those layout nodes have to exist first.
            foreach (VKeyboardLayout KeyboardLayout in Keyboard.Layouts)
            {
                // Each call also reapplies the bold mark on the layouts added so far.
                this.AddKeyboardLayoutTreeNode(KeyboardLayout, Keyboard);
            }
            // This is called again after the loop because the layouts have just been added.
            // AddKeyboardLayoutTreeNode also calls it once per layout.
            this.ChangeCurrentLayoutTreeNode(Keyboard);

            foreach (VKeyboardZone KeyboardZone in Keyboard.Zones)
            {
                // Each zone call also fills in that zone's keys, the key mode nodes, and the
                // copies of all of these under every layout node.
                this.AddKeyboardZoneTreeNode(KeyboardZone, Keyboard);
            }
        }

        /// <summary>
        /// Retire un clavier de l'arborescence
        /// </summary>
        /// <param name="KeyboardName">Le nom du clavier à retirer</param>
        public void RemoveKeyboardTreeNode(string KeyboardName)
        {
            // The string indexer returns null when no node has that name, which is why this check
            // is here. The other lookups in this form chain without a check and throw
            // NullReferenceException when a name is missing.
            TreeNode node = this.mainTreeView.Nodes[this.CheckDefault(KeyboardName)];
            // A keyboard that was never added is ignored here instead of raising an error.
            if (node != null)
            {
                node.Remove();
            }
        }

        /// <summary>
        /// Renomme un clavier
        /// </summary>
        /// <param name="Keyboard">Clavier que l'on renomme</param>
        public void RenamedKeyboardTreeNode(VKeyboard Keyboard)
        {
            string name = this.CheckDefault(Keyboard.Name);
            // Nodes are matched by Tag because Keyboard.Name already holds the new name while the
            // node still carries the old one.
            foreach (TreeNode node in this.mainTreeView.Nodes)
            {
                // The Tag is compared by reference, so only the node built for this exact keyboard
                // object is renamed.
                if (node.Tag == Keyboard)
                {
                    // Level 1 shows the selected keyboard's name. It follows the rename only when
                    // it was showing this keyboard.
                    if (node.Name == this.toolStripStatusLabelLevel1.Text)
                    {
                        this.toolStripStatusLabelLevel1.Text = name;
                    }

                    // Text and Name are both updated, because every later lookup goes through
                    // Name.
                    node.Text = name;
                    // After this, RemoveKeyboardTreeNode and the other lookups find the node under
                    // its new normalized name.
                    node.Name = name;
                }
            }
        }

        /// <summary>
        /// Change le clavier courant
        /// </summary>
        /// <param name="Keyboard">Le nouveau clavier courant</param>
        public void ChangeCurrentKeyboardTreeNode(VKeyboard Keyboard)
        {
            // Only top-level nodes are visited, so the group and child nodes keep whatever font
            // they already have.
            foreach (TreeNode node in this.mainTreeView.Nodes)
            {
                // Only one top-level node stays bold. Every other keyboard node is reset to
                // regular on each call.
                if (node.Name == this.CheckDefault(Keyboard.Name))
                {
                    // A new Font object is created for each node on every call.
                    node.NodeFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    // Toggle flips the expansion state, so a node that is already expanded
                    // collapses.
                    node.Toggle();
                }
                else
                {
                    node.NodeFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }

        /// <summary>
        /// Récupère le TreeNode correspondant au clavier
        /// </summary>
        /// <param name="Keyboard">Le clavier du TreeNode voulu</param>
        /// <returns>Le TreeNode correspondant au clavier</returns>
        public TreeNode GetKeyboardTreeNode(VKeyboard Keyboard)
        {
            // This returns null when the keyboard has no node. The cut-visual methods below would
            // then throw.
            return this.mainTreeView.Nodes[CheckDefault(Keyboard.Name)];
        }

        /// <summary>
        /// Ajout l'évenement de couper d'un clavier que l'on a choisi de couper
        /// </summary>
        /// <param name="Keyboard">Le clavier</param>
        public void AddVisualForCutKeyboardTreeNode(VKeyboard Keyboard)
        {
            // Images 8 to 11 are the black variants used to mark a cut item. 8 pairs with the
            // keyboard icon 1.
            GetKeyboardTreeNode(Keyboard).ImageIndex = 8;
            // SelectedImageIndex is set as well, so the cut icon still shows while the node is
            // selected.
            GetKeyboardTreeNode(Keyboard).SelectedImageIndex = 8;
        }

        /// <summary>
        /// Retire l'évenement de couper d'un clavier que l'on a choisi de couper
        /// </summary>
        /// <param name="Keyboard">Le clavier</param>
        public void RemoveVisualForCutKeyboardTreeNode(VKeyboard Keyboard)
        {
            // Image 1 restores the normal keyboard icon.
            GetKeyboardTreeNode(Keyboard).ImageIndex = 1;
            // This must follow a call to AddVisualForCutKeyboardTreeNode on a keyboard node that
            // is still in the tree, because a missing node makes the lookup return null.
            GetKeyboardTreeNode(Keyboard).SelectedImageIndex = 1;
        }

        /// <summary>
        /// Change les noms de tous les modes qui sont dans l'arborescence et qui contiennent PreviousName avec NewName
        /// </summary>
        /// <param name="Keyboard">Le clavier dans lequel on change les modes</param>
        /// <param name="PreviousName">Le nom du mode qu'on change de nom</param>
        /// <param name="NewName">Le nouveau nom du mode</param>
        public void OnRenameMode(VKeyboard Keyboard, string PreviousName, string NewName)
        {
            // The keyboard name is normalized once and reused for both passes.
            string keyboardname = CheckDefault(Keyboard.Name);
            // Mode nodes live under each key node of every zone. The layout copies are handled in
            // the second pass below.
            foreach (TreeNode ZoneTreeNode in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes)
            {
                // Zone children are key nodes, whose Names are their indices.
                foreach (TreeNode KeyTreeNode in ZoneTreeNode.Nodes)
                {
                    // Key children are the mode nodes whose names are checked below.
                    foreach (TreeNode ActualKeyTreeNode in KeyTreeNode.Nodes)
                    {
                        // A mode node's Name is its mode string. The node named Default stands for
                        // the empty default mode and is left unchanged.
                        VKeyboardMode KeyboardMode = new VKeyboardMode(ActualKeyTreeNode.Name);
                        if (ActualKeyTreeNode.Name != PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Default && KeyboardMode.HasMode(PreviousName))
                        {
                            // The new name is added before the old one is removed, and the result
                            // is written back through ToString.
                            KeyboardMode.AddOne(NewName);
                            KeyboardMode.RemoveOne(PreviousName);
                            // Name and Text are kept equal, because RemoveActualKeyTreeNode finds
                            // a mode node by its mode string.
                            ActualKeyTreeNode.Name = KeyboardMode.ToString();
                            ActualKeyTreeNode.Text = KeyboardMode.ToString();
                        }
                    }
                }
            }

            // Each layout holds its own copies of the key nodes with their own mode nodes, so the
            // same rename is applied there.
            foreach (TreeNode KeyboardLayoutTreeNode in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes)
            {
                // The layout side has one more level: layout, then zone copy, then key copy, then
                // mode node.
                foreach (TreeNode ZoneTreeNode in KeyboardLayoutTreeNode.Nodes)
                {
                    foreach (TreeNode KeyTreeNode in ZoneTreeNode.Nodes)
                    {
                        foreach (TreeNode ActualKeyTreeNode in KeyTreeNode.Nodes)
                        {
                            VKeyboardMode KeyboardMode = new VKeyboardMode(ActualKeyTreeNode.Name);
                            // The same Default exclusion and the same add-then-remove order as in
                            // the zone pass are used here.
                            if (ActualKeyTreeNode.Name != PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Default && KeyboardMode.HasMode(PreviousName))
                            {
                                KeyboardMode.AddOne(NewName);
                                KeyboardMode.RemoveOne(PreviousName);
                                ActualKeyTreeNode.Name = KeyboardMode.ToString();
                                ActualKeyTreeNode.Text = KeyboardMode.ToString();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region KeyboardZoneTreeNode

        /// <summary>
        /// Ajoute une zone de clavier dans l'arborescence
        /// </summary>
        /// <param name="KeyboardZone">La zone à ajouter</param>
        /// <param name="Keyboard">Le clavier correspondant</param>
        public void AddKeyboardZoneTreeNode(VKeyboardZone KeyboardZone, VKeyboard Keyboard)
        {
            string keyboardname = this.CheckDefault(Keyboard.Name);
            // Both names are normalized before use, because the node Names were normalized the
            // same way when they were created.
            string zonename = this.CheckDefault(KeyboardZone.Name);

            // Image 4 is the zone icon. Cutting a zone swaps it to 9.
            TreeNode KeyboardZoneTreeNode = new TreeNode(zonename, 4, 4);
            // AddKeyTreeNode later finds this node by the same normalized zone name.
            KeyboardZoneTreeNode.Name = zonename;
            KeyboardZoneTreeNode.Tag = KeyboardZone;

            // The keyboard node must already be in the tree, otherwise the first lookup returns
            // null and the chain throws.
            this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes.AddRange(new TreeNode[] { KeyboardZoneTreeNode });

            // One copy of the zone goes under each layout. Its Tag is that layout's own zone, not
            // KeyboardZone.
            foreach (VKeyboardLayout KeyboardLayout in Keyboard.Layouts)
            {
                // Each layout node must already exist under this name. AddKeyboardTreeNode adds
                // layouts before zones for this reason.
                string layoutname = CheckDefault(KeyboardLayout.Name);
                TreeNode LayoutZoneTreeNode = new TreeNode(zonename, 4, 4);
                LayoutZoneTreeNode.Name = zonename;
                // FindZone is given the model name as it is, not the normalized one, because it
                // searches the layout's own zones.
                LayoutZoneTreeNode.Tag = KeyboardLayout.FindZone(KeyboardZone.Name);

                // The copy becomes a direct child of the layout node, next to the copies of the
                // other zones.
                this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[layoutname].Nodes.AddRange(new TreeNode[] { LayoutZoneTreeNode });
            }

            // Keys are added last, because AddKeyTreeNode also writes into every layout's copy of
            // this zone.
            foreach (VKey Key in KeyboardZone)
            {
                // AddKeyTreeNode finds the keyboard and zone through Key.Zone, so it does not use
                // the arguments passed here.
                this.AddKeyTreeNode(Key);
            }
        }

        /// <summary>
        /// Renomme une zone de clavier
        /// </summary>
        /// <param name="Keyboard">Clavier du KeyboardZone</param>
        /// <param name="KeyboardZone">Zone que l'on renomme</param>
        public void RenamedKeyboardZoneTreeNode(VKeyboard Keyboard, VKeyboardZone KeyboardZone)
        {
            // The keyboard's name is used as it stands. Only the zone has changed.
            string keyboardname = this.CheckDefault(Keyboard.Name);

            // Nodes are matched by Tag because the zone already carries its new name.
            foreach (TreeNode ZoneTreeNode in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes)
            {
                // Only the Zones group is searched. The layout copies are reached through the old
                // name inside this branch.
                if (ZoneTreeNode.Tag == KeyboardZone)
                {
                    // Level 2 holds the selected zone or layout name. It follows the rename only
                    // when it showed this zone.
                    if (ZoneTreeNode.Name == this.toolStripStatusLabelLevel2.Text)
                    {
                        // The status label receives the raw zone name, while the node itself
                        // receives the normalized one.
                        this.toolStripStatusLabelLevel2.Text = KeyboardZone.Name;
                    }

                    // The layout copies are found through ZoneTreeNode.Text, which still holds the old
                    // name. This loop must therefore run before ZoneTreeNode is renamed below.
                    foreach (TreeNode Layout in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes)
                    {
                        // Each layout must hold a copy named after the old zone name. If one does
                        // not, the lookup returns null and the assignment throws.
                        Layout.Nodes[ZoneTreeNode.Text].Text = this.CheckDefault(KeyboardZone.Name);
                        Layout.Nodes[ZoneTreeNode.Text].Name = this.CheckDefault(KeyboardZone.Name);
                    }

                    // Renaming the original last keeps ZoneTreeNode.Text equal to the old name for
                    // the loop above.
                    ZoneTreeNode.Text = this.CheckDefault(KeyboardZone.Name);
                    ZoneTreeNode.Name = this.CheckDefault(KeyboardZone.Name);
                }
            }
        }

        /// <summary>
        /// Efface une zone de clavier de l'arborescense
        /// </summary>
        /// <param name="Keyboard">Clavier de la zone effacée</param>
        /// <param name="KeyboardZone">La zone effacée</param>
        public void DeleteKeyboardZoneTreeNode(VKeyboard Keyboard, VKeyboardZone KeyboardZone)
        {
            // The zone lookup takes the zone's current name, so this has to run before the zone is
            // renamed in the tree, or the node will not be found.
            string keyboardname = this.CheckDefault(Keyboard.Name);
            // The zone is removed both from the Zones group and from each layout's copy, so the
            // two stay in step.
            this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[this.CheckDefault(KeyboardZone.Name)].Remove();
            // Each layout node is expected to hold a copy with the same zone name. A layout
            // without one makes Remove run on null.
            foreach (TreeNode Node in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes)
            {
                Node.Nodes[this.CheckDefault(KeyboardZone.Name)].Remove();
            }
        }

        /// <summary>
        /// Récupère le TreeNode correspondant à la zone de clavier
        /// </summary>
        /// <param name="KeyboardZone">La zone de clavier du TreeNode voulu</param>
        /// <returns>Le TreeNode correspondant à la zone de clavier</returns>
        public TreeNode GetKeyboardZoneTreeNode(VKeyboardZone KeyboardZone)
        {
            // The keyboard is reached through the zone's own Keyboard reference rather than
            // through a parameter.
            string keyboardname = this.CheckDefault(KeyboardZone.Keyboard.Name);
            // The result is null when no zone node has that normalized name.
            return this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[CheckDefault(KeyboardZone.Name)];
        }

        /// <summary>
        /// Ajoute l'évenement de couper d'une zone que l'on a choisi de couper
        /// </summary>
        /// <param name="KeyboardZone">La zone</param>
        public void AddVisualForCutKeyboardZoneTreeNode(VKeyboardZone KeyboardZone)
        {
            // Image 9 is the black zone icon. It is set on the Zones group node only, so the
            // layout copies keep icon 4.
            GetKeyboardZoneTreeNode(KeyboardZone).ImageIndex = 9;
            GetKeyboardZoneTreeNode(KeyboardZone).SelectedImageIndex = 9;
        }

        /// <summary>
        /// Retire l'évenement de couper d'une zone que l'on a choisi de couper
        /// </summary>
        /// <param name="KeyboardZone">La zone</param>
        public void RemoveVisualForCutKeyboardZoneTreeNode(VKeyboardZone KeyboardZone)
        {
            // Image 4 restores the normal zone icon.
            GetKeyboardZoneTreeNode(KeyboardZone).ImageIndex = 4;
            GetKeyboardZoneTreeNode(KeyboardZone).SelectedImageIndex = 4;
        }

        #endregion

        #region KeyTreeNode

        /// <summary>
        /// Ajoute une touche dans l'arborescence
        /// </summary>
        /// <param name="Key">La touche à ajouter</param>
        public void AddKeyTreeNode(VKey Key)
        {
            // The key must already belong to a zone that belongs to a keyboard.
            string keyboardname = this.CheckDefault(Key.Zone.Keyboard.Name);
            // Both names come from the key's own zone and keyboard, so callers pass only the key.
            string zonename = this.CheckDefault(Key.Zone.Name);

            // The label is built from the index and the default up label, for example index 3 with
            // label "A" gives "3 -> A". The Name is just "3", so a label change never alters the
            // lookup key.
            TreeNode KeyTreeNode = new TreeNode(Key.Index + " -> " + Key.Default.UpLabel, 6, 6);
            KeyTreeNode.Name = Key.Index.ToString();
            // The Tag is the zone's key, while each layout copy below is tagged with that layout's
            // entry instead.
            KeyTreeNode.Tag = Key;

            // zonename is already normalized, so this second CheckDefault returns it unchanged.
            this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[this.CheckDefault(zonename)].Nodes.AddRange(new TreeNode[] { KeyTreeNode });

            // The layouts are taken from Key.VKeyboard, while the node path below is built from
            // Key.Zone.Keyboard.Name.
            foreach (VKeyboardLayout KeyboardLayout in Key.VKeyboard.Layouts)
            {
                string layoutname = this.CheckDefault(KeyboardLayout.Name);

                // The layout copy gets the same label and the same index Name as the zone-side key
                // node.
                TreeNode LayoutKeyTreeNode = new TreeNode(Key.Index + " -> " + Key.Default.UpLabel, 6, 6);
                LayoutKeyTreeNode.Name = Key.Index.ToString();
                // The Tag is the layout's own entry at the same index in the zone of the same
                // name.
                LayoutKeyTreeNode.Tag = KeyboardLayout.FindZone(Key.Zone.Name)[Key.Index];

                // The zone copy under this layout must exist already. AddKeyboardZoneTreeNode
                // creates it before it adds keys.
                this.mainTreeView.Nodes[this.CheckDefault(Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[this.CheckDefault(layoutname)].Nodes[this.CheckDefault(zonename)].Nodes.AddRange(new TreeNode[] { LayoutKeyTreeNode });

                // Mode nodes for the layout are added only after the layout key node is in the
                // tree. AddActualKeyLayoutTreeNode finds that node by Holder.Index.
                foreach (VActualKeyLayout ActualKeyLayout in KeyboardLayout.FindZone(Key.Zone.Name)[Key.Index].ActualKeyLayouts)
                {
                    this.AddActualKeyLayoutTreeNode(ActualKeyLayout);
                }
            }

            // Zone-side mode nodes come last. AddActualKeyTreeNode picks the key node by position,
            // so the node just appended has to sit at Key.Index.
            foreach (VActualKey ActualKey in Key.ActualKeys)
            {
                this.AddActualKeyTreeNode(ActualKey);
            }
        }

        /// <summary>
        /// Retire une touche de l'arborescence
        /// </summary>
        /// <param name="Key">La touche à retirer</param>
        public void RemoveKeyTreeNode(VKey Key)
        {
            // The zone name is normalized once. The keyboard name is normalized again on each
            // lookup inside the loop.
            string zonename = this.CheckDefault(Key.Zone.Name);
            // Precondition: the zone has already dropped the key and renumbered the keys after it,
            // so the old count is Count + 1. For example, if keys 0 to 4 lose key 2, Count becomes
            // 4 and this loop removes the nodes named "2", "3" and "4".
            for (int i = Key.Index; i < Key.Zone.Count + 1; i++)
            {
                // On the zone side the key node is found by Name, which has the same form as
                // Key.Index.ToString, such as "3".
                this.mainTreeView.Nodes[this.CheckDefault(Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[zonename].Nodes[Convert.ToString(i)].Remove();

                // Each pass of the outer loop removes one key copy from every layout.
                foreach (VKeyboardLayout KeyboardLayout in Key.VKeyboard.Layouts)
                {
                    // The integer indexer is positional. Removing at Key.Index again and again
                    // lets the next node slide into that slot, which assumes the layout key nodes
                    // are ordered by index.
                    this.mainTreeView.Nodes[this.CheckDefault(Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[this.CheckDefault(KeyboardLayout.Name)].Nodes[zonename].Nodes[Key.Index].Remove();
                }
            }

            // The remaining keys are re-added under their new indices. They are appended at the
            // end, which keeps the nodes ordered by index.
            for (int i = Key.Index; i < Key.Zone.Count; i++)
            {
                // Key.Zone[i] now carries index i, so the nodes are rebuilt with new names and
                // labels. In the example above, the keys now at 2 and 3 are re-added with their
                // layout copies and mode nodes.
                this.AddKeyTreeNode(Key.Zone[i]);
            }
        }

        /// <summary>
        /// Renomme une touche dans l'arborescence
        /// </summary>
        /// <param name="ActualKey">L'actual key du mode par défaut de la touche à renommer</param>
        public void RenameKeyTreeNode(VActualKey ActualKey)
        {
            // Only the default-mode actual key is accepted, because a key node's label always
            // comes from the key's default up label.
            if (ActualKey.Mode != string.Empty)
            {
                // Any mode other than the empty default is rejected before the tree is touched.
                throw new InvalidOperationException("The ActualKey must be of the Default Mode");
            }

            // Only Text changes. The Name stays the key index, so lookups are not affected.
            this.mainTreeView.Nodes[this.CheckDefault(ActualKey.Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[this.CheckDefault(ActualKey.Key.Zone.Name)].Nodes[ActualKey.Key.Index.ToString()].Text = ActualKey.Key.Index + " -> " + ActualKey.UpLabel;

            // Every layout copy of the key gets the same label.
            foreach (VKeyboardLayout KeyboardLayout in ActualKey.VKeyboard.Layouts)
            {
                // Each layout copy is found by its index Name in the zone copy of the same name. A
                // missing copy throws here.
                this.mainTreeView.Nodes[this.CheckDefault(ActualKey.Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[this.CheckDefault(KeyboardLayout.Name)].Nodes[this.CheckDefault(ActualKey.Key.Zone.Name)].Nodes[ActualKey.Key.Index.ToString()].Text = ActualKey.Key.Index + " -> " + ActualKey.UpLabel;
            }
        }

        /// <summary>
        /// Récupère le TreeNode correspondant à la touche
        /// </summary>
        /// <param name="Key">La touche du TreeNode voulu</param>
        /// <returns>Le TreeNode correspondant à la touche</returns>
        public TreeNode GetKeyTreeNode(VKey Key)
        {
            // This returns null when the key has no node in the zone.
            return this.mainTreeView.Nodes[CheckDefault(Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[CheckDefault(Key.Zone.Name)].Nodes[Key.Index.ToString()];
        }

        /// <summary>
        /// Ajoute l'évenement de couper d'une touche que l'on a choisi de couper
        /// </summary>
        /// <param name="Key">La touche</param>
        public void AddVisualForCutKeyTreeNode(VKey Key)
        {
            // Image 11 marks a cut key, and image 6 restores the normal key icon.
            GetKeyTreeNode(Key).ImageIndex = 11;
            // SelectedImageIndex is set as well, so the cut key icon still shows while the node is
            // selected. Only the zone-side key node is changed.
            GetKeyTreeNode(Key).SelectedImageIndex = 11;
        }

        /// <summary>
        /// Retire l'évenement de couper d'une touche que l'on a choisi de couper
        /// </summary>
        /// <param name="Key">La touche</param>
        public void RemoveVisualForCutKeyTreeNode(VKey Key)
        {
            // This assumes the key still has its node at Key.Index. If the key was renumbered
            // since the cut, another node may be changed.
            GetKeyTreeNode(Key).ImageIndex = 6;
            GetKeyTreeNode(Key).SelectedImageIndex = 6;
        }

        #endregion

        #region ActualKeyTreeNode

        /// <summary>
        /// Ajoute un actual key dans l'arborescence
        /// </summary>
        /// <param name="ActualKey">L'actual key à ajouter</param>
        public void AddActualKeyTreeNode(VActualKey ActualKey)
        {
            // The Name matches CheckDefault(Mode), the form RemoveActualKeyTreeNode searches for.
            string mode = CheckDefault(ActualKey.Mode);

            // Image 7 is used for mode nodes both in zones and in layouts. An empty mode is shown
            // and keyed as Default.
            TreeNode ActualKeyTreeNode = new TreeNode(mode, 7, 7);
            ActualKeyTreeNode.Name = mode;
            // The Tag is the actual key, while layout-side mode nodes are tagged with a
            // VActualKeyLayout.
            ActualKeyTreeNode.Tag = ActualKey;

            // The key node is taken by position Key.Index, which relies on the key nodes being
            // ordered by index, as RemoveKeyTreeNode keeps them.
            this.mainTreeView.Nodes[this.CheckDefault(ActualKey.Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[this.CheckDefault(ActualKey.Key.Zone.Name)].Nodes[ActualKey.Key.Index].Nodes.AddRange(new TreeNode[] { ActualKeyTreeNode });
        }

        /// <summary>
        /// Efface un actual key de l'arborescence
        /// </summary>
        /// <param name="ActualKey">l'actual key à efface de l'arborescence</param>
        public void RemoveActualKeyTreeNode(VActualKey ActualKey)
        {
            string mode = CheckDefault(ActualKey.Mode);
            // Unlike the add, this finds the key node by its index Name, then the mode node by its
            // normalized mode. If a rename has left the node's Name out of step with the mode,
            // Remove runs on null.
            this.mainTreeView.Nodes[this.CheckDefault(ActualKey.Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Zones].Nodes[this.CheckDefault(ActualKey.Key.Zone.Name)].Nodes[ActualKey.Key.Index.ToString()].Nodes[mode].Remove();
        }
        #endregion

        #region ActualKeyLayoutTreenNode
        /// <summary>
        /// This adds a mode node under the layout copy of the key. The keyboard is reached through
        /// the actual key, while the layout, zone and index come from Holder.
        /// </summary>
        public void AddActualKeyLayoutTreeNode(VActualKeyLayout ActualKeyLayout)
        {
            // Text and Name are both the normalized mode, in the same form as zone-side mode
            // nodes.
            TreeNode ActualKeyLayoutTreeNode = new TreeNode(CheckDefault(ActualKeyLayout.Mode), 7, 7);
            ActualKeyLayoutTreeNode.Name = CheckDefault(ActualKeyLayout.Mode);
            // The Tag is the layout entry, so handlers can tell layout mode nodes from zone mode
            // nodes, which share icon 7.
            ActualKeyLayoutTreeNode.Tag = ActualKeyLayout;
            (this.mainTreeView.Nodes[this.CheckDefault(ActualKeyLayout.ActualKey.Key.Zone.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[CheckDefault(ActualKeyLayout.Holder.LayoutZone.KeyboardLayout.Name)].Nodes[CheckDefault(ActualKeyLayout.Holder.LayoutZone.Name)].Nodes[ActualKeyLayout.Holder.Index.ToString()].Nodes).AddRange(new TreeNode[] { ActualKeyLayoutTreeNode });
        }

        /// <summary>
        /// This removes the mode node found under the holder's layout, zone and index.
        /// </summary>
        public void RemoveActualKeyLayoutTreeNode(VActualKeyLayout ActualKeyLayout)
        {
            // Here the keyboard is reached through Holder, so the path does not rely on ActualKey.
            this.mainTreeView.Nodes[this.CheckDefault(ActualKeyLayout.Holder.LayoutZone.KeyboardLayout.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[CheckDefault(ActualKeyLayout.Holder.LayoutZone.KeyboardLayout.Name)].Nodes[CheckDefault(ActualKeyLayout.Holder.LayoutZone.Name)].Nodes[ActualKeyLayout.Holder.Index.ToString()].Nodes[CheckDefault(ActualKeyLayout.Mode)].Remove();
        } 
        #endregion

        #region KeyboardLayout

        /// <summary>
        /// Only the layout node is added here. Its zone and key copies arrive through
        /// AddKeyboardZoneTreeNode and AddKeyTreeNode. Image 5 is the layout icon, and cutting
        /// swaps it to 10.
        /// </summary>
        public void AddKeyboardLayoutTreeNode(VKeyboardLayout KeyboardLayout, VKeyboard Keyboard)
        {
            // The layout name is normalized so that later lookups by layoutname find this node.
            string layoutname = this.CheckDefault(KeyboardLayout.Name);
            string keyboardname = this.CheckDefault(Keyboard.Name);

            TreeNode LayoutTreeNode = new TreeNode(layoutname, 5, 5);
            LayoutTreeNode.Name = layoutname;
            LayoutTreeNode.Tag = KeyboardLayout;

            // The keyboard node must already exist, or the chained lookup throws.
            this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes.AddRange(new TreeNode[] { LayoutTreeNode });

            // The bold mark is reapplied on every add, so a newly added current layout is shown
            // bold.
            this.ChangeCurrentLayoutTreeNode(Keyboard);
        }

        /// <summary>
        /// Ajoute une disposition de clavier avec ses zones, ses touches et ses actual keys
        /// </summary>
        /// <param name="KeyboardLayout">La disposition à ajouter</param>
        /// <param name="Keyboard">Le clavier correspondant</param>
        public void AddKeyboardLayoutTreeNodeWithChildren(VKeyboardLayout KeyboardLayout, VKeyboard Keyboard)
        {
            // Unlike AddKeyboardLayoutTreeNode, this builds the zone, key and mode nodes from the
            // layout's own zones. It does not reapply the current-layout mark.
            string layoutname = this.CheckDefault(KeyboardLayout.Name);

            // This first builds the layout node itself, just as AddKeyboardLayoutTreeNode does.
            TreeNode LayoutTreeNode = new TreeNode(layoutname, 5, 5);
            LayoutTreeNode.Name = layoutname;
            LayoutTreeNode.Tag = KeyboardLayout;

            // The layout node has to be in the tree before the loop, because the zone lookups
            // below go through the tree and not through LayoutTreeNode.
            this.mainTreeView.Nodes[this.CheckDefault(Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes.AddRange(new TreeNode[] { LayoutTreeNode });


            // The layout's own zones are used, so each copy is tagged with a VKeyboardLayoutZone,
            // matching what AddKeyboardZoneTreeNode stores through FindZone.
            foreach (VKeyboardLayoutZone LayoutZone in KeyboardLayout.Zones)
            {
                string LayZonename = this.CheckDefault(LayoutZone.Name);

                TreeNode LayoutZoneTreeNode = new TreeNode(LayZonename, 4, 4);
                LayoutZoneTreeNode.Name = LayZonename;
                LayoutZoneTreeNode.Tag = LayoutZone;


                // Each zone copy is appended under the layout node found again by layoutname.
                this.mainTreeView.Nodes[this.CheckDefault(Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[layoutname].Nodes.AddRange(new TreeNode[] { LayoutZoneTreeNode });


                // Entries are visited by position 0 to Count - 1, which keeps the key copies in
                // index order for the positional removal in RemoveKeyTreeNode.
                for (int i = 0; i < LayoutZone.Count; i++)
                {
                    // The label follows the same "index -> label" form as AddKeyTreeNode, using
                    // the default up label of the model key.
                    TreeNode LayoutKeyTreeNode = new TreeNode(LayoutZone[i].Index + " -> " + LayoutZone[i].Key.Default.UpLabel, 6, 6);
                    // The Name is the entry's Index, the same key that AddActualKeyLayoutTreeNode
                    // looks up through Holder.Index.
                    LayoutKeyTreeNode.Name = LayoutZone[i].Index.ToString();
                    LayoutKeyTreeNode.Tag = LayoutZone[i];

                    // The key copy must be in the tree before its mode nodes are added, because
                    // AddActualKeyLayoutTreeNode finds it by name.
                    this.mainTreeView.Nodes[this.CheckDefault(Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[layoutname].Nodes[LayZonename].Nodes.AddRange(new TreeNode[] { LayoutKeyTreeNode });

                    foreach (VActualKeyLayout ActualKeyLayout in LayoutZone[i].ActualKeyLayouts)
                    {
                        // AddActualKeyLayoutTreeNode rebuilds the whole path from the model, so
                        // the entry's Holder must point back to this layout, zone and index.
                        this.AddActualKeyLayoutTreeNode(ActualKeyLayout);
                    }
                }
            }
        }

        /// <summary>
        /// This renames one layout node, found by reference on its Tag, and updates the Level2
        /// label when it showed that layout. The zone and key copies below it are left as they are.
        /// </summary>
        public void RenamedKeyboardLayoutTreeNode(VKeyboard Keyboard, VKeyboardLayout KeyboardLayout)
        {
            string keyboardname = this.CheckDefault(Keyboard.Name);

            // Only the direct children of the Layouts group are searched.
            foreach (TreeNode Layout in this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes)
            {
                // Nodes are matched by Tag because the layout already carries its new name.
                if (Layout.Tag == KeyboardLayout)
                {
                    // Level 2 is the same label that zone renames update.
                    if (Layout.Name == this.toolStripStatusLabelLevel2.Text)
                    {
                        // As with zones, the label receives the raw name while the node receives
                        // the normalized one.
                        this.toolStripStatusLabelLevel2.Text = KeyboardLayout.Name;
                    }
                    Layout.Text = this.CheckDefault(KeyboardLayout.Name);
                    // Name is updated too, so RemoveKeyboardLayoutTreeNode and
                    // GetKeyboardLayoutTreeNode find the layout under its new name.
                    Layout.Name = this.CheckDefault(KeyboardLayout.Name);
                }
            }
        }

        /// <summary>
        /// This removes the layout node and, with it, all of its zone, key and mode copies. The
        /// lookup uses the current layout name, and a layout with no node makes Remove throw.
        /// </summary>
        public void RemoveKeyboardLayoutTreeNode(VKeyboard Keyboard, VKeyboardLayout KeyboardLayout)
        {
            string keyboardname = this.CheckDefault(Keyboard.Name);
            this.mainTreeView.Nodes[keyboardname].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[this.CheckDefault(KeyboardLayout.Name)].Remove();
        }

        /// <summary>
        /// This marks the keyboard's current layout in bold among that keyboard's layout nodes.
        /// Callers include AddKeyboardTreeNode and AddKeyboardLayoutTreeNode.
        /// </summary>
        public void ChangeCurrentLayoutTreeNode(VKeyboard Keyboard)
        {
            // Keyboard.CurrentLayout must not be null. Its name is compared after passing through
            // CheckDefault, like the node names.
            foreach (TreeNode node in this.mainTreeView.Nodes[CheckDefault(Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes)
            {
                // Only the first level under Layouts is compared, so zone and key copies keep
                // their own fonts.
                if (node.Name == this.CheckDefault(Keyboard.CurrentLayout.Name))
                {
                    // Only the current layout is bold. Every sibling is reset to regular on each
                    // call.
                    node.NodeFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                }
                else
                {
                    node.NodeFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }

        /// <summary>
        /// The keyboard is reached through the layout's own Keyboard reference.
        /// </summary>
        public TreeNode GetKeyboardLayoutTreeNode(VKeyboardLayout KeyboardLayout)
        {
            // This returns null when the layout has no node.
            return this.mainTreeView.Nodes[CheckDefault(KeyboardLayout.Keyboard.Name)].Nodes[PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Layouts].Nodes[CheckDefault(KeyboardLayout.Name)];
        }

        public void AddVisualForCutKeyboardLayoutTreeNode(VKeyboardLayout KeyboardLayout)
        {
            // Image 10 marks a cut layout, and image 5 restores it.
            this.GetKeyboardLayoutTreeNode(KeyboardLayout).ImageIndex = 10;
            // SelectedImageIndex is set too, so the icon stays black while the node is selected.
            this.GetKeyboardLayoutTreeNode(KeyboardLayout).SelectedImageIndex = 10;
        }

        public void RemoveVisualForCutKeyboardLayoutTreeNode(VKeyboardLayout KeyboardLayout)
        {
            // Image 5 restores the normal layout icon.
            this.GetKeyboardLayoutTreeNode(KeyboardLayout).ImageIndex = 5;
            this.GetKeyboardLayoutTreeNode(KeyboardLayout).SelectedImageIndex = 5;
        }

        #endregion

        /// <summary>
        /// Empty model names are shown and keyed as the Default resource text. Every lookup must
        /// pass names through here, or it will miss items with empty names. Only the empty string
        /// is mapped.
        /// </summary>
        private string CheckDefault(string CVKTypeName)
        {
            // Only an exact empty string is replaced. Any other name, including one made only of
            // spaces, passes through unchanged.
            if (CVKTypeName == string.Empty)
            {
                return PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties.Resources.Default;
            }

            // A non-empty name is returned as it is, so calling this twice on the same value gives
            // the same result.
            return CVKTypeName;
        }
    }
}
