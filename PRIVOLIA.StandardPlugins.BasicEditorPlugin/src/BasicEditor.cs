/*
 * Edits the keyboards of the plugin's context in a tree window. Start fills the tree from the
 * context, subscribes to the context's events and to each keyboard's events so that every model
 * change is mirrored by a tree call, and wires the menus. Closing the window drops those
 * subscriptions. Menu handlers act on the model through the selected node's tag and mostly let the
 * resulting events update the tree. Actual keys and actual key layouts raise no events, so their
 * handlers update the tree themselves. Cut, copy and paste go through a string clipboard held
 * here, and a cut element stays in place, marked, until it is pasted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.StandardPlugins.BasicEditorPlugin.Properties;

namespace PRIVOLIA.StandardPlugins.BasicEditorPlugin
{
    /// <summary>
    /// Editor of the keyboards of the context as a tree: it opens a <see cref="BasicEditorPluginForm"/>,
    /// keeps its tree in step with the model and answers its menus on the selected node.
    /// </summary>
    [PRIVOLIAPluginEditorInfo(
        "{4A9776FE-654E-4EEF-B669-4B068C2AFAC7}",
        PublicName = "Basic Editor",
        Version = "1.0",
        Categories = new string[] { "Editor" },
        EditorOf = "{28DA9022-E77C-41e6-807C-85119B07E70B}",
        Description = "Edits the keyboards, zones, keys and layouts of the context as a tree"
        )]
    public class BasicEditor : CVKPluginEditorBase
    {
        // Created in Start and closed by Stop; every handler below reads its tree and menu items.
        BasicEditorPluginForm _form;
        CVKContext _context;
        // The right-hand page for the last selected actual key, replaced each time an actual key
        // node is selected.
        BasicEditorPluginActualKey _actualKeyPage;
        ISquareZoneGeneratorService _squareZoneGeneratorService;

        // Content of the last element cut or copied. After a cut, _unmarkCut restores the icon of
        // the element and _removeCut removes it from the model when it is pasted; both only while
        // its node _cutNode is still in the tree.
        string _clipboard;
        TreeNode _cutNode;
        Action _unmarkCut;
        Action _removeCut;

        // Optional: when no generator service is supplied the property stays null, and Start hides
        // the generator menu.
        [Service(Requires = PluginRequirements.Optional)]
        public ISquareZoneGeneratorService SquareZoneGeneratorService
        {
            get { return _squareZoneGeneratorService; }
            set { _squareZoneGeneratorService = value; }
        }

        public override void Start()
        {
            // Order matters: the existing keyboards are put in the tree and hooked before the
            // context events are subscribed, and the current keyboard is marked only after all
            // nodes exist.
            _context = Proxy.CVKContext;
            _form = new BasicEditorPluginForm();

            foreach (VKeyboard keyboard in _context)
            {
                _form.AddKeyboardTreeNode(keyboard);
                HookKeyboard(keyboard);
            }
            // With no current keyboard, no node is marked.
            if (_context.CurrentKeyboard != null) _form.ChangeCurrentKeyboardTreeNode(_context.CurrentKeyboard);

            _context.KeyboardAdded += new VKeyboardEventHandler(OnKeyboardAdded);
            _context.KeyboardRemoved += new VKeyboardEventHandler(OnKeyboardRemoved);
            _context.KeyboardRenamed += new VKeyboardEventHandler(OnKeyboardRenamed);
            _context.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler(OnCurrentKeyboardChanged);
            _form.FormClosed += new FormClosedEventHandler(OnFormClosed);

            _form.mainTreeView.AfterSelect += new TreeViewEventHandler(mainTreeView_AfterSelect);
            _form.mainTreeView.MouseUp += new MouseEventHandler(mainTreeView_MouseUp);

            _form.newToolStripMenuItem.Click += new EventHandler(newToolStripMenuItem_Click);
            _form.openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
            _form.saveToolStripMenuItem.Click += new EventHandler(saveToolStripMenuItem_Click);
            // Cut, Copy and Paste of the Edit menu share one handler, which tells them apart by
            // sender.
            _form.cutToolStripMenuItem.Click += new EventHandler(editToolStripMenuItem_Click);
            _form.copyToolStripMenuItem.Click += new EventHandler(editToolStripMenuItem_Click);
            _form.pasteToolStripMenuItem.Click += new EventHandler(editToolStripMenuItem_Click);
            // Hiding the generator menu is what keeps squareToolStripMenuItem_Click from running
            // with a null service.
            _form.generatorToolStripMenuItem.Visible = _squareZoneGeneratorService != null;
            _form.squareToolStripMenuItem.Click += new EventHandler(squareToolStripMenuItem_Click);

            _form.addKeyboardToolStripMenuItem.Click += new EventHandler(addKeyboardToolStripMenuItem_Click);
            _form.pasteKeyboardToolStripMenuItem.Click += new EventHandler(pasteKeyboardToolStripMenuItem_Click);
            _form.setKeyboardCurrentToolStripMenuItem.Click += new EventHandler(setKeyboardCurrentToolStripMenuItem_Click);
            _form.cutKeyboardToolStripMenuItem.Click += new EventHandler(cutKeyboardToolStripMenuItem_Click);
            _form.copyKeyboardToolStripMenuItem.Click += new EventHandler(copyKeyboardToolStripMenuItem_Click);
            _form.removeKeyboardToolStripMenuItem.Click += new EventHandler(removeKeyboardToolStripMenuItem_Click);
            _form.addZoneToolStripMenuItem.Click += new EventHandler(addZoneToolStripMenuItem_Click);
            _form.addLayoutToolStripMenuItem.Click += new EventHandler(addLayoutToolStripMenuItem_Click);
            _form.setLayoutCurrentToolStripMenuItem.Click += new EventHandler(setLayoutCurrentToolStripMenuItem_Click);
            _form.pasteZoneToolStripMenuItem.Click += new EventHandler(pasteZoneToolStripMenuItem_Click);
            _form.addKeyToolStripMenuItem.Click += new EventHandler(addKeyToolStripMenuItem_Click);
            _form.cutZoneToolStripMenuItem.Click += new EventHandler(cutZoneToolStripMenuItem_Click);
            _form.copyZoneToolStripMenuItem.Click += new EventHandler(copyZoneToolStripMenuItem_Click);
            _form.pasteKeyToolStripMenuItem.Click += new EventHandler(pasteKeyToolStripMenuItem_Click);
            _form.removeZoneToolStripMenuItem.Click += new EventHandler(removeZoneToolStripMenuItem_Click);
            _form.addActualKeyToolStripMenuItem.Click += new EventHandler(addActualKeyToolStripMenuItem_Click);
            _form.cutKeyToolStripMenuItem.Click += new EventHandler(cutKeyToolStripMenuItem_Click);
            _form.copyKeyToolStripMenuItem.Click += new EventHandler(copyKeyToolStripMenuItem_Click);
            _form.removeKeyToolStripMenuItem.Click += new EventHandler(removeKeyToolStripMenuItem_Click);
            _form.removeActualKeyToolStripMenuItem.Click += new EventHandler(removeActualKeyToolStripMenuItem_Click);
            _form.duplicateActualKeyToolStripMenuItem.Click += new EventHandler(duplicateActualKeyToolStripMenuItem_Click);
            _form.addActualKeyLayoutToolStripMenuItem.Click += new EventHandler(addActualKeyLayoutToolStripMenuItem_Click);
            _form.removeActualKeyLayoutToolStripMenuItem.Click += new EventHandler(removeActualKeyLayoutToolStripMenuItem_Click);

            // Show is modeless, so Start returns while the window stays open.
            _form.Show();
        }

        public override void Stop()
        {
            // Closing the window raises FormClosed, whose handler unsubscribes from the model.
            _form.Close();
        }

        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            // The editor works in its own window and offers no panel to other editors.
            return null;
        }

        #region Model events

        // Each keyboard in the tree must be hooked once: Start hooks the initial keyboards and
        // OnKeyboardAdded hooks each added one.
        void HookKeyboard(VKeyboard keyboard)
        {
            keyboard.ZoneAdded += new VKeyboardZoneEventHandler(OnZoneAdded);
            keyboard.ZoneRemoved += new VKeyboardZoneEventHandler(OnZoneRemoved);
            keyboard.ZoneRenamed += new VKeyboardZoneEventHandler(OnZoneRenamed);
            keyboard.KeyAdded += new VKeyEventHandler(OnKeyAdded);
            keyboard.KeyRemoved += new VKeyEventHandler(OnKeyRemoved);
            keyboard.KeyPropertyChanged += new VKeyPropertyEventHandler(OnKeyPropertyChanged);
            keyboard.ActualKeyAdded += new VActualKeyEventHandler(OnActualKeyAdded);
            keyboard.LayoutAdded += new VKeyboardLayoutEventHandler(OnLayoutAdded);
            keyboard.LayoutRemoved += new VKeyboardLayoutEventHandler(OnLayoutRemoved);
            keyboard.LayoutRenamed += new VKeyboardLayoutEventHandler(OnLayoutRenamed);
            keyboard.CurrentLayoutChanged += new VKeyboardLayoutEventHandler(OnCurrentLayoutChanged);
        }

        // Removing a new delegate works because delegate equality compares target and method, so
        // each line removes the handler that HookKeyboard added.
        void UnhookKeyboard(VKeyboard keyboard)
        {
            keyboard.ZoneAdded -= new VKeyboardZoneEventHandler(OnZoneAdded);
            keyboard.ZoneRemoved -= new VKeyboardZoneEventHandler(OnZoneRemoved);
            keyboard.ZoneRenamed -= new VKeyboardZoneEventHandler(OnZoneRenamed);
            keyboard.KeyAdded -= new VKeyEventHandler(OnKeyAdded);
            keyboard.KeyRemoved -= new VKeyEventHandler(OnKeyRemoved);
            keyboard.KeyPropertyChanged -= new VKeyPropertyEventHandler(OnKeyPropertyChanged);
            keyboard.ActualKeyAdded -= new VActualKeyEventHandler(OnActualKeyAdded);
            keyboard.LayoutAdded -= new VKeyboardLayoutEventHandler(OnLayoutAdded);
            keyboard.LayoutRemoved -= new VKeyboardLayoutEventHandler(OnLayoutRemoved);
            keyboard.LayoutRenamed -= new VKeyboardLayoutEventHandler(OnLayoutRenamed);
            keyboard.CurrentLayoutChanged -= new VKeyboardLayoutEventHandler(OnCurrentLayoutChanged);
        }

        void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // A closed window no longer follows the model.
            foreach (VKeyboard keyboard in _context) UnhookKeyboard(keyboard);
            // Only keyboards still in the context are unhooked above; a removed keyboard was
            // already unhooked in OnKeyboardRemoved.
            _context.KeyboardAdded -= new VKeyboardEventHandler(OnKeyboardAdded);
            _context.KeyboardRemoved -= new VKeyboardEventHandler(OnKeyboardRemoved);
            _context.KeyboardRenamed -= new VKeyboardEventHandler(OnKeyboardRenamed);
            _context.CurrentKeyboardChanged -= new CurrentKeyboardChangedEventHandler(OnCurrentKeyboardChanged);
        }

        void OnKeyboardAdded(object sender, VKeyboardEventArgs e)
        {
            // The node is added before hooking, so no event from this keyboard can arrive before
            // its node exists.
            _form.AddKeyboardTreeNode(e.Keyboard);
            HookKeyboard(e.Keyboard);
        }

        void OnKeyboardRemoved(object sender, VKeyboardEventArgs e)
        {
            // Unhooked first, so no later event from the removed keyboard reaches a tree without
            // its node; the node is found by keyboard name.
            UnhookKeyboard(e.Keyboard);
            _form.RemoveKeyboardTreeNode(e.Keyboard.Name);
        }

        void OnKeyboardRenamed(object sender, VKeyboardEventArgs e)
        {
            _form.RenamedKeyboardTreeNode(e.Keyboard);
        }

        void OnCurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            // A null current keyboard leaves the tree's marking as it was.
            if (e.CurrentKeyboard != null) _form.ChangeCurrentKeyboardTreeNode(e.CurrentKeyboard);
        }

        void OnZoneAdded(object sender, VKeyboardZoneEventArgs e)
        {
            _form.AddKeyboardZoneTreeNode(e.Zone, e.Keyboard);
        }

        void OnZoneRemoved(object sender, VKeyboardZoneEventArgs e)
        {
            _form.DeleteKeyboardZoneTreeNode(e.Keyboard, e.Zone);
        }

        void OnZoneRenamed(object sender, VKeyboardZoneEventArgs e)
        {
            _form.RenamedKeyboardZoneTreeNode(e.Keyboard, e.Zone);
        }

        void OnKeyAdded(object sender, VKeyEventArgs e)
        {
            _form.AddKeyTreeNode(e.Key);
        }

        void OnKeyRemoved(object sender, VKeyEventArgs e)
        {
            _form.RemoveKeyTreeNode(e.Key);
        }

        void OnKeyPropertyChanged(object sender, VKeyPropertyEventArgs e)
        {
            // A key node shows the up label of the key's default actual key.
            if (e.PropertyName == "UpLabel") _form.RenameKeyTreeNode(e.Key.Default);
        }

        void OnActualKeyAdded(object sender, VActualKeyEventArgs e)
        {
            _form.AddActualKeyTreeNode(e.ActualKey);
        }

        void OnLayoutAdded(object sender, VKeyboardLayoutEventArgs e)
        {
            _form.AddKeyboardLayoutTreeNodeWithChildren(e.Layout, e.Keyboard);
        }

        void OnLayoutRemoved(object sender, VKeyboardLayoutEventArgs e)
        {
            _form.RemoveKeyboardLayoutTreeNode(e.Keyboard, e.Layout);
        }

        void OnLayoutRenamed(object sender, VKeyboardLayoutEventArgs e)
        {
            _form.RenamedKeyboardLayoutTreeNode(e.Keyboard, e.Layout);
        }

        void OnCurrentLayoutChanged(object sender, VKeyboardLayoutEventArgs e)
        {
            _form.ChangeCurrentLayoutTreeNode(e.Keyboard);
        }

        #endregion

        #region Tree

        // Null when nothing is selected. The menu handlers below cast its Tag, so they rely on
        // being run from the menu of a matching node.
        TreeNode SelectedNode
        {
            get { return _form.mainTreeView.SelectedNode; }
        }

        /// <summary>
        /// The context menu of a node: the kind of node is told by its level for the keyboard and
        /// its two group nodes, by its tag below. A layout zone has none.
        /// </summary>
        ContextMenuStrip ContextMenuFor(TreeNode node)
        {
            // Right-clicking empty space gives no node, hence the context-wide menu.
            if (node == null) return _form.contextMenuStripContext;
            if (node.Level == 0) return _form.contextMenuStripKeyboard;
            // Both group nodes sit at level 1 under a keyboard and only the name separates them: a
            // node named like Resources.Zones is taken as the zones group, and any other as the
            // layouts group.
            if (node.Level == 1) return node.Name == Resources.Zones ? _form.contextMenuStripKeyboardZones : _form.contextMenuStripLayouts;
            if (node.Tag is VKeyboardZone) return _form.contextMenuStripZone;
            if (node.Tag is VKey) return _form.contextMenuStripKey;
            if (node.Tag is VActualKey) return _form.contextMenuStripActualKey;
            if (node.Tag is VKeyboardLayout) return _form.contextMenuStripLayout;
            if (node.Tag is VKeyLayout) return _form.contextMenuStripKeyLayout;
            if (node.Tag is VActualKeyLayout) return _form.contextMenuStripActualKeyLayout;
            return null;
        }

        void mainTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            // The right-clicked node is selected first, so the menu handlers, which read
            // SelectedNode, act on that node; over empty space the selection becomes null.
            _form.mainTreeView.SelectedNode = _form.mainTreeView.GetNodeAt(e.Location);
            ContextMenuStrip menu = ContextMenuFor(SelectedNode);
            // Nodes with no menu, such as layout zones, show nothing.
            if (menu != null) menu.Show(_form.mainTreeView, e.Location);
        }

        void mainTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Level1 shows the keyboard, Level2 the zone or layout (the Zones and Layouts group
            // nodes are skipped), then the deeper levels down to the selected node.
            ToolStripStatusLabel[] levels = { _form.toolStripStatusLabelLevel1, _form.toolStripStatusLabelLevel2, _form.toolStripStatusLabelLevel3, _form.toolStripStatusLabelLevel4, _form.toolStripStatusLabelLevel5 };
            foreach (ToolStripStatusLabel level in levels) level.Text = string.Empty;
            for (TreeNode node = e.Node; node != null; node = node.Parent)
            {
                // Example: a key node at level 3 sits under zone "Z" (level 2), the Zones group
                // (level 1) and keyboard "K" (level 0). It gives Level1 "K", Level2 "Z" and Level3
                // the key node's name. Math.Max maps level 0 to index 0.
                if (node.Level != 1) levels[Math.Max(node.Level - 1, 0)].Text = node.Name;
            }

            // The old page is removed on every selection, so selecting any node other than an
            // actual key leaves the right panel empty.
            _form.splitContainer.Panel2.Controls.Clear();
            VActualKey actualKey = e.Node.Tag as VActualKey;
            if (actualKey != null)
            {
                _actualKeyPage = new BasicEditorPluginActualKey(actualKey);
                _actualKeyPage.Dock = DockStyle.Fill;
                // All five boxes share one handler, which rewrites every property at once.
                _actualKeyPage.textBoxUpLabel.TextChanged += new EventHandler(actualKeyPage_TextChanged);
                _actualKeyPage.textBoxUpCommand.TextChanged += new EventHandler(actualKeyPage_TextChanged);
                _actualKeyPage.textBoxDownLabel.TextChanged += new EventHandler(actualKeyPage_TextChanged);
                _actualKeyPage.textBoxDownCommand.TextChanged += new EventHandler(actualKeyPage_TextChanged);
                _actualKeyPage.textBoxPressedCommand.TextChanged += new EventHandler(actualKeyPage_TextChanged);
                _form.splitContainer.Panel2.Controls.Add(_actualKeyPage);
            }
        }

        void actualKeyPage_TextChanged(object sender, EventArgs e)
        {
            // The page shows one command per line; empty lines are dropped.
            VActualKey actualKey = (VActualKey)_actualKeyPage.Tag;
            // Any keystroke in any box copies all five boxes. Splitting on both characters with
            // empty entries removed turns "a\r\n\r\nb" into {"a", "b"}.
            char[] lineBreaks = new char[] { '\r', '\n' };
            actualKey.UpLabel = _actualKeyPage.textBoxUpLabel.Text;
            actualKey.DownLabel = _actualKeyPage.textBoxDownLabel.Text;
            actualKey.OnKeyUpCommands = _actualKeyPage.textBoxUpCommand.Text.Split(lineBreaks, StringSplitOptions.RemoveEmptyEntries);
            actualKey.OnKeyDownCommands = _actualKeyPage.textBoxDownCommand.Text.Split(lineBreaks, StringSplitOptions.RemoveEmptyEntries);
            actualKey.OnKeyPressedCommands = _actualKeyPage.textBoxPressedCommand.Text.Split(lineBreaks, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The first of <paramref name="modes"/> that is not in <paramref name="usedModes"/>, null
        /// when every mode is used.
        /// </summary>
        static string FreeMode(IEnumerable<string> modes, List<string> usedModes)
        {
            // The order follows modes, so the earliest free mode wins: modes A, B and C with A and
            // C used give B. List.Contains compares by string equality.
            foreach (string mode in modes)
            {
                if (!usedModes.Contains(mode)) return mode;
            }
            return null;
        }

        #endregion

        #region Menus

        void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the whole context without asking.
            _context.Clear();
        }

        void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Xml files|*.xml";
                // Loading happens only on OK; cancelling leaves the context untouched, and the
                // using block disposes the dialog either way.
                if (dlg.ShowDialog(_form) == DialogResult.OK) _context.ContextLoad(dlg.FileName);
            }
        }

        void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Xml files|*.xml";
                // The dialog starts on the context's current file name.
                dlg.FileName = _context.ContextFileName;
                if (dlg.ShowDialog(_form) == DialogResult.OK) _context.ContextSave(dlg.FileName);
            }
        }

        void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Edit > Cut, Copy and Paste run the item of the same kind in the selected node's
            // context menu.
            ToolStripItem[] items = sender == _form.cutToolStripMenuItem
                ? new ToolStripItem[] { _form.cutKeyboardToolStripMenuItem, _form.cutZoneToolStripMenuItem, _form.cutKeyToolStripMenuItem }
                : sender == _form.copyToolStripMenuItem
                ? new ToolStripItem[] { _form.copyKeyboardToolStripMenuItem, _form.copyZoneToolStripMenuItem, _form.copyKeyToolStripMenuItem }
                : new ToolStripItem[] { _form.pasteKeyboardToolStripMenuItem, _form.pasteZoneToolStripMenuItem, _form.pasteKeyToolStripMenuItem };
            // Only an item owned by the selected node's menu is clicked, so the command always
            // matches the node kind. With no node, or with none of the three items in that menu,
            // nothing runs.
            ContextMenuStrip menu = ContextMenuFor(SelectedNode);
            foreach (ToolStripItem item in items)
            {
                if (menu != null && item.Owner == menu) item.PerformClick();
            }
        }

        void squareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reached only when the generator menu is visible, which Start allows only when a
            // service is present.
            ISquareZoneGeneratorUC squareGeneratorUC = _squareZoneGeneratorService.GetSquareUserControl();
            using (Form dlg = new Form())
            {
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                // The dialog is sized to the control plus the OK button docked below it, and
                // AcceptButton lets Enter confirm. The zone is built only on OK, from the blocks
                // the control holds at that moment.
                dlg.ClientSize = new System.Drawing.Size(squareGeneratorUC.Width, squareGeneratorUC.Height + ok.Height);
                squareGeneratorUC.Dock = DockStyle.Fill;
                dlg.Controls.Add(squareGeneratorUC);
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                if (dlg.ShowDialog(_form) == DialogResult.OK) _squareZoneGeneratorService.BuildSquareZone(squareGeneratorUC.SquareBlocksOfKeys);
            }
        }

        /// <summary>
        /// Keeps <paramref name="content"/> for a later paste. A cut element is marked by
        /// <paramref name="markCut"/> until the next cut or copy.
        /// </summary>
        void Clip(string content, Action markCut, Action unmarkCut, Action removeCut)
        {
            // The previous cut element gets its normal look back only if its node is still in the
            // tree, because TreeView is null for a removed node. After a paste, Pasting has
            // already cleared _unmarkCut.
            if (_unmarkCut != null && _cutNode.TreeView != null) _unmarkCut();
            _clipboard = content;
            // The node is recorded for both cut and copy, but only a cut sets the two actions.
            _cutNode = SelectedNode;
            _unmarkCut = unmarkCut;
            _removeCut = removeCut;
            // A copy passes null for all three actions. It only replaces the clipboard and drops a
            // pending cut, so after a cut then a copy, the cut element is unmarked and stays in
            // the model.
            if (markCut != null) markCut();
        }

        /// <summary>
        /// Called before the clipboard is pasted: a cut element leaves its place first, so that it
        /// keeps its name and a current keyboard cut stays current once pasted.
        /// </summary>
        void Pasting()
        {
            // Example: cut zone Z from K1 and paste it into K2, and Z leaves K1 before its copy
            // lands in K2. Both actions are then cleared, so pasting again into K3 adds another
            // copy and removes nothing.
            if (_removeCut != null && _cutNode.TreeView != null) _removeCut();
            _unmarkCut = null;
            _removeCut = null;
        }

        void addKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context makes the name unique.
            _context.Add(new VKeyboard("New keyboard"));
        }

        void pasteKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each paste handler checks the clipboard's element type first, so pasting content of
            // the wrong kind does nothing and keeps a pending cut.
            if (ContextElementReader.GetElementType(_clipboard) != "VKeyboard") return;
            Pasting();
            _context.Import(_clipboard);
        }

        void setKeyboardCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Relies on the keyboard menu being shown only for a level-0 node whose Tag is a
            // keyboard.
            _context.CurrentKeyboard = (VKeyboard)SelectedNode.Tag;
        }

        void cutKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKeyboard keyboard = (VKeyboard)SelectedNode.Tag;
            // The lambdas capture this keyboard, so the later unmark and removal act on it even if
            // the selection has changed; removal uses the name it has at paste time.
            Clip(keyboard.Copy(), () => _form.AddVisualForCutKeyboardTreeNode(keyboard), () => _form.RemoveVisualForCutKeyboardTreeNode(keyboard), () => _context.Remove(keyboard.Name));
        }

        void copyKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clip(((VKeyboard)SelectedNode.Tag).Copy(), null, null, null);
        }

        void removeKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removal goes by name; the tree follows through OnKeyboardRemoved.
            _context.Remove(((VKeyboard)SelectedNode.Tag).Name);
        }

        void addZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKeyboard keyboard = (VKeyboard)SelectedNode.Tag;
            // A taken name would give the existing zone: the first of "New zone", "New zone 2"...
            // that no layout zone (one per zone) has.
            string name = "New zone";
            // Example: with "New zone" and "New zone 2" taken, the loop stops at "New zone 3".
            for (int i = 2; keyboard.CurrentLayout.FindZone(name) != null; i++) name = "New zone " + i;
            keyboard.FindOrCreateZone(name);
        }

        void addLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The keyboard makes the name unique.
            ((VKeyboard)SelectedNode.Tag).AddLayout("New layout");
        }

        void setLayoutCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKeyboardLayout layout = (VKeyboardLayout)SelectedNode.Tag;
            // The layout's own keyboard is changed, read from the layout rather than from the
            // tree.
            layout.VKeyboard.CurrentLayout = layout;
        }

        void pasteZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContextElementReader.GetElementType(_clipboard) != "VKeyboardZone") return;
            VKeyboard keyboard = (VKeyboard)SelectedNode.Tag;
            // The target is read from the selection before Pasting, whose removal of a cut element
            // can change the tree and its selection.
            Pasting();
            VKeyboardZone.Paste(_clipboard, keyboard);
        }

        void addKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((VKeyboardZone)SelectedNode.Tag).Add(new VKey());
        }

        void cutZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKeyboardZone zone = (VKeyboardZone)SelectedNode.Tag;
            // As with keyboards, the zone is removed by the name it has at paste time, from its
            // own keyboard.
            Clip(zone.Copy(), () => _form.AddVisualForCutKeyboardZoneTreeNode(zone), () => _form.RemoveVisualForCutKeyboardZoneTreeNode(zone), () => zone.VKeyboard.RemoveZone(zone.Name));
        }

        void copyZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clip(((VKeyboardZone)SelectedNode.Tag).Copy(), null, null, null);
        }

        void pasteKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContextElementReader.GetElementType(_clipboard) != "VKey") return;
            VKeyboardZone zone = (VKeyboardZone)SelectedNode.Tag;
            // Same order as the zone paste: the target zone is taken before a cut key is removed.
            Pasting();
            VKey.Paste(_clipboard, zone);
        }

        void removeZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKeyboardZone zone = (VKeyboardZone)SelectedNode.Tag;
            zone.VKeyboard.RemoveZone(zone.Name);
        }

        void addActualKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // One actual key per mode: the first mode of the keyboard the key has none for.
            VKey key = (VKey)SelectedNode.Tag;
            List<string> usedModes = new List<string>();
            // Example: keyboard modes A, B and C with actual keys for A and B give C; when all
            // three are present nothing is added.
            foreach (VActualKey actualKey in key.ActualKeys) usedModes.Add(actualKey.Mode);
            string mode = FreeMode(key.VKeyboard.Modes, usedModes);
            if (mode != null) key.FindOrCreate(new VKeyboardMode(mode));
        }

        void cutKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKey key = (VKey)SelectedNode.Tag;
            // At paste time the key is removed from the zone it then belongs to.
            Clip(key.Copy(), () => _form.AddVisualForCutKeyTreeNode(key), () => _form.RemoveVisualForCutKeyTreeNode(key), () => key.VKeyboardZone.Remove(key));
        }

        void copyKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clip(((VKey)SelectedNode.Tag).Copy(), null, null, null);
        }

        void removeKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VKey key = (VKey)SelectedNode.Tag;
            key.VKeyboardZone.Remove(key);
        }

        void removeActualKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The default actual key stays. The keyboard raises no event for a removed actual
            // key, so the tree is told here.
            VActualKey actualKey = (VActualKey)SelectedNode.Tag;
            // Compared by reference with the key's default actual key.
            if (actualKey == actualKey.Key.Default) return;
            actualKey.Key.Remove(actualKey);
            // The model is changed first, then the node is taken out of the tree by hand.
            _form.RemoveActualKeyTreeNode(actualKey);
        }

        void duplicateActualKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The model copies whole keys: the key of the actual key is pasted again in its zone.
            VKey key = ((VActualKey)SelectedNode.Tag).Key;
            VKey.Paste(key.Copy(), key.VKeyboardZone);
        }

        void addActualKeyLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An actual key layout places an actual key of the key: the first mode of its actual
            // keys that has no layout here. The keyboard raises no event for actual key layouts,
            // so the tree is told here.
            VKeyLayout keyLayout = (VKeyLayout)SelectedNode.Tag;
            List<string> usedModes = new List<string>();
            List<string> actualKeyModes = new List<string>();
            foreach (VActualKeyLayout actualKeyLayout in keyLayout.ActualKeyLayouts) usedModes.Add(actualKeyLayout.Mode);
            // Candidates are the modes of the key's actual keys, not those of the keyboard, so a
            // layout can only be added for a mode the key has. Example: actual keys in A and B,
            // with a layout for A, give B.
            foreach (VActualKey actualKey in keyLayout.VKey.ActualKeys) actualKeyModes.Add(actualKey.Mode);
            string mode = FreeMode(actualKeyModes, usedModes);
            // The node is built from the layout FindOrCreate returns, since no event comes.
            if (mode != null) _form.AddActualKeyLayoutTreeNode(keyLayout.FindOrCreate(new VKeyboardMode(mode)));
        }

        void removeActualKeyLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The default actual key layout stays.
            VActualKeyLayout actualKeyLayout = (VActualKeyLayout)SelectedNode.Tag;
            // An empty Mode marks the default layout, which this handler never removes.
            if (actualKeyLayout.Mode == string.Empty) return;
            // Removed from its Holder by mode, then its node is dropped by hand.
            actualKeyLayout.Holder.Remove(new VKeyboardMode(actualKeyLayout.Mode));
            _form.RemoveActualKeyLayoutTreeNode(actualKeyLayout);
        }

        #endregion
    }
}
