/*
 * Tests the basic keyboard editor through the objects a user would touch. The Editor helper writes
 * the embedded default context to a temporary file with a Shift mode added, and starts a context
 * from it. It then runs an optional setup that can add keyboards, starts the editor plugin, and
 * reaches its form and tree through private fields. Node walks the tree by node names, and Menu
 * selects a node and clicks a named menu item. Each test is therefore a sequence of user actions
 * followed by checks on both the model and the tree. Dispose stops every plugin at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The basic editor, started as the configuration window starts a plugin, driven through
    /// its tree and the menu items of its window.
    /// </summary>
    public class BasicEditorTests
    {
        /// <summary>
        /// Id of the basic editor plugin in the plugin manager.
        /// </summary>
        static readonly Guid EditorId = new Guid("{4A9776FE-654E-4EEF-B669-4B068C2AFAC7}");

        // Node keys of the editor's resources: the group nodes and the empty name.
        const string Zones = "Zones", Layouts = "Layouts", Default = "(Default)";

        /// <summary>
        /// The default context, its keyboard "Default" given a mode "Shift", with the basic editor
        /// running; Dispose stops every plugin.
        /// </summary>
        sealed class Editor : IDisposable
        {
            public readonly CVKContext Ctx;
            public readonly Form Form;
            public readonly TreeView Tree;

            /// <summary>
            /// setup runs after the context starts and before the editor starts, so the editor's
            /// first tree already shows what setup adds.
            /// </summary>
            public Editor(Action<CVKContext> setup = null)
            {
                TestEnv.NewUser();
                string path = TestEnv.TempFile("context.xml");
                // Every Modes="" in the embedded context becomes Modes="Shift", which gives the
                // keyboard a second mode for the actual key menu items.
                using (StreamReader r = new StreamReader(typeof(CVKContext).Assembly.GetManifestResourceStream("CVK.Context.Res.DefaultContext.xml")))
                    File.WriteAllText(path, r.ReadToEnd().Replace("Modes=\"\"", "Modes=\"Shift\""));
                Ctx = TestEnv.Start(path);
                if (setup != null) setup(Ctx);
                PRIVOLIAPluginStub stub = Ctx.PluginManager[EditorId];
                stub.Status = PRIVOLIAPluginStatus.AutomaticStart;
                Ctx.PluginManager.AutoStart(true);
                // The editor's form and tree are private fields, so they are read by name.
                Form = TestEnv.Field<Form>(((ICVKLiveEditedPluginProxy)stub.Live).Instance, "_form");
                Tree = TestEnv.Field<TreeView>(Form, "mainTreeView");
            }

            public VKeyboard Kb { get { return Ctx["Default"]; } }

            /// <summary>The node at a path of node names from a keyboard.</summary>
            public TreeNode Node(params string[] path)
            {
                // A name that is missing gives a null node, and the next step or the caller then
                // fails.
                TreeNode node = Tree.Nodes[path[0]];
                foreach (string name in path.Skip(1)) node = node.Nodes[name];
                return node;
            }

            /// <summary>Selects a node (none with no path), then clicks a menu item of the window.</summary>
            public void Menu(string item, params string[] path)
            {
                // With no path, the selection is cleared before the item is clicked.
                Tree.SelectedNode = path.Length == 0 ? null : Node(path);
                TestEnv.Field<ToolStripItem>(Form, item).PerformClick();
            }

            public void Dispose()
            {
                Ctx.PluginManager.StopAllPlugins();
            }
        }

        [Fact]
        public void ShowsEveryKeyboardWithItsZonesKeysAndLayoutsAndFollowsTheModel()
        {
            // setup adds a keyboard Other with one key in zone Z, so the tree starts with two
            // keyboards.
            using (Editor ed = new Editor(ctx => ctx.Add(new VKeyboard("Other")).FindOrCreateZone("Z").Add(new VKey())))
            {
                Assert.Equal(new[] { "Default", "Other" }, ed.Tree.Nodes.Cast<TreeNode>().Select(n => n.Name).OrderBy(n => n));
                // The default zone holds 8 keys, each shown as its index and up label, as in 0 ->
                // A.
                Assert.Equal(8, ed.Node("Default", Zones, Default).Nodes.Count);
                Assert.Equal("0 -> A", ed.Node("Default", Zones, Default, "0").Text);
                Assert.Equal(8, ed.Node("Default", Layouts, Default, Default).Nodes.Count);
                Assert.NotNull(ed.Node("Default", Layouts, Default, Default, "0", Default));
                Assert.Single(ed.Node("Other", Zones, "Z").Nodes);
                // Bold marks the current keyboard and each keyboard's current layout.
                Assert.True(ed.Node("Default").NodeFont.Bold);
                Assert.False(ed.Node("Other").NodeFont.Bold);
                Assert.True(ed.Node("Default", Layouts, Default).NodeFont.Bold);

                // A key added to the model without any menu still gets nodes in both the zone and
                // the layout branches, as key 8.
                VKey key = new VKey();
                ed.Kb.DefaultZone.Add(key);
                key.Default.UpLabel = "X";
                Assert.Equal("8 -> X", ed.Node("Default", Zones, Default, "8").Text);
                Assert.Equal("8 -> X", ed.Node("Default", Layouts, Default, Default, "8").Text);
                // Removing a keyboard from the context removes its tree node.
                ed.Ctx.Remove("Other");
                Assert.Null(ed.Tree.Nodes["Other"]);
            }
        }

        [Fact]
        public void AddsAndRemovesKeyboardsZonesKeysAndActualKeysAndSetsTheCurrentKeyboard()
        {
            using (Editor ed = new Editor())
            {
                // With no node selected, this adds a keyboard named New keyboard.
                ed.Menu("addKeyboardToolStripMenuItem");
                VKeyboard added = ed.Ctx["New keyboard"];
                Assert.NotNull(ed.Node("New keyboard"));
                ed.Menu("setKeyboardCurrentToolStripMenuItem", "New keyboard");
                Assert.Same(added, ed.Ctx.CurrentKeyboard);
                Assert.True(ed.Node("New keyboard").NodeFont.Bold);
                ed.Menu("setKeyboardCurrentToolStripMenuItem", "Default");
                Assert.False(ed.Node("New keyboard").NodeFont.Bold);
                ed.Menu("removeKeyboardToolStripMenuItem", "New keyboard");
                Assert.False(ed.Ctx.Contains(added));
                Assert.Null(ed.Tree.Nodes["New keyboard"]);

                // A new layout comes with layout nodes for the 8 existing keys.
                ed.Menu("addLayoutToolStripMenuItem", "Default", Layouts);
                VKeyboardLayout layout = ed.Kb.Layouts["New layout"];
                Assert.Equal(8, ed.Node("Default", Layouts, "New layout", Default).Nodes.Count);
                ed.Menu("setLayoutCurrentToolStripMenuItem", "Default", Layouts, "New layout");
                Assert.Same(layout, ed.Kb.CurrentLayout);
                Assert.True(ed.Node("Default", Layouts, "New layout").NodeFont.Bold);
                ed.Menu("setLayoutCurrentToolStripMenuItem", "Default", Layouts, Default);
                Assert.False(ed.Node("Default", Layouts, "New layout").NodeFont.Bold);

                ed.Menu("addZoneToolStripMenuItem", "Default", Zones);
                VKeyboardZone zone = ed.Kb.Zones.Single(z => z.Name == "New zone");
                ed.Menu("addKeyToolStripMenuItem", "Default", Zones, "New zone");
                VKey key = zone.Single();
                // The key gains an actual key for Shift, the only other mode.
                ed.Menu("addActualKeyToolStripMenuItem", "Default", Zones, "New zone", "0");
                Assert.NotNull(key.Find(new VKeyboardMode("Shift")));
                // The key's layout gains an entry for the Shift actual key, making 2.
                ed.Menu("addActualKeyLayoutToolStripMenuItem", "Default", Layouts, Default, "New zone", "0");
                Assert.Equal(2, key.CurrentLayout.ActualKeyLayouts.Count);
                ed.Menu("removeActualKeyLayoutToolStripMenuItem", "Default", Layouts, Default, "New zone", "0", "Shift");
                Assert.Single(key.CurrentLayout.ActualKeyLayouts);
                Assert.Empty(ed.Node("Default", Layouts, Default, "New zone", "0").Nodes.Cast<TreeNode>().Where(n => n.Name == "Shift"));
                ed.Menu("removeActualKeyToolStripMenuItem", "Default", Zones, "New zone", "0", "Shift");
                Assert.Null(key.Find(new VKeyboardMode("Shift")));
                Assert.Null(ed.Node("Default", Zones, "New zone", "0").Nodes["Shift"]);
                // Removing the key also removes its nodes under the layout.
                ed.Menu("removeKeyToolStripMenuItem", "Default", Zones, "New zone", "0");
                Assert.Equal(0, zone.Count);
                Assert.Empty(ed.Node("Default", Layouts, Default, "New zone").Nodes);
                ed.Menu("removeZoneToolStripMenuItem", "Default", Zones, "New zone");
                Assert.DoesNotContain(zone, ed.Kb.Zones);
                Assert.Null(ed.Node("Default", Zones).Nodes["New zone"]);
            }
        }

        [Fact]
        public void CutsCopiesAndPastesKeysZonesAndKeyboards()
        {
            VKeyboard other = null;
            using (Editor ed = new Editor(ctx => (other = ctx.Add(new VKeyboard("Other"))).FindOrCreateZone("Z").Add(new VKey())))
            {
                VKeyboardZone z = other.Zones.Single(s => s.Name == "Z");
                // Key 0 (label A) is pasted after Z's one key, at index 1; copying leaves the
                // default zone at 8 keys.
                ed.Menu("copyKeyToolStripMenuItem", "Default", Zones, Default, "0");
                ed.Menu("pasteKeyToolStripMenuItem", "Other", Zones, "Z");
                Assert.Equal("A", z[1].Default.UpLabel);
                Assert.Equal(8, ed.Kb.DefaultZone.Count);
                // Cutting only marks the node with image 11; the key leaves its zone when it is
                // pasted.
                ed.Menu("cutKeyToolStripMenuItem", "Default", Zones, Default, "1");
                Assert.Equal(11, ed.Node("Default", Zones, Default, "1").ImageIndex);
                ed.Menu("pasteKeyToolStripMenuItem", "Other", Zones, "Z");
                Assert.Equal("B", z[2].Default.UpLabel);
                Assert.Equal(7, ed.Kb.DefaultZone.Count);
                // After B leaves, C moves up to index 1 and the node names follow the new indexes.
                Assert.Equal("1 -> C", ed.Node("Default", Zones, Default, "1").Text);
                Assert.Equal("2 -> B", ed.Node("Other", Zones, "Z", "2").Text);

                // Z and its three keys ("", A, B) move from Other to Default.
                ed.Menu("cutZoneToolStripMenuItem", "Other", Zones, "Z");
                ed.Menu("pasteZoneToolStripMenuItem", "Default", Zones);
                Assert.Equal(new[] { "", "A", "B" }, ed.Kb.Zones.Single(s => s.Name == "Z").Select(k => k.Default.UpLabel));
                Assert.DoesNotContain(z, other.Zones);
                Assert.Equal(3, ed.Node("Default", Zones, "Z").Nodes.Count);

                // The Edit menu runs the selected node's own item.
                ed.Menu("copyToolStripMenuItem", "Other");
                // Pasting the copied keyboard Other adds a third keyboard.
                ed.Menu("pasteToolStripMenuItem");
                Assert.Equal(3, ed.Ctx.Count);
                VKeyboard cut = ed.Kb;
                // Pasting the cut current keyboard replaces it with a copy that becomes current.
                // The count stays at 3, and the copy keeps its 7 keys and zone Z.
                ed.Menu("cutKeyboardToolStripMenuItem", "Default");
                ed.Menu("pasteKeyboardToolStripMenuItem");
                Assert.Equal(3, ed.Ctx.Count);
                Assert.False(ed.Ctx.Contains(cut));
                Assert.Same(ed.Kb, ed.Ctx.CurrentKeyboard);
                Assert.Equal(7, ed.Kb.DefaultZone.Count);
                Assert.NotNull(ed.Node("Default", Zones, "Z"));
                Assert.Equal(3, ed.Tree.Nodes.Count);
            }
        }

        [Fact]
        public void PastesIntoAKeyboardThatLacksALayoutAndShowsAPastedKeyAtItsPlace()
        {
            VKeyboard pad = null, other = null;
            using (Editor ed = new Editor(ctx =>
            {
                (pad = ctx.Add(new VKeyboard("Pad"))).AddLayout("Wide");
                pad.FindOrCreateZone("Z1").Add(new VKey());
                other = ctx.Add(new VKeyboard("Other"));
            }))
            {
                // Other has no layout Wide: its part of the copy is skipped.
                ed.Menu("copyZoneToolStripMenuItem", "Pad", Zones, "Z1");
                ed.Menu("pasteZoneToolStripMenuItem", "Other", Zones);
                // Only one key reaches Z1 and only one reaches the default zone.
                Assert.Single(other.Zones.Single(z => z.Name == "Z1"));
                ed.Menu("copyKeyToolStripMenuItem", "Pad", Zones, "Z1", "0");
                ed.Menu("pasteKeyToolStripMenuItem", "Other", Zones, Default);
                Assert.Single(other.DefaultZone);

                // The keyboard window draws a key pasted into the current keyboard where its layout puts it.
                ed.Menu("copyKeyToolStripMenuItem", "Default", Zones, Default, "1");
                ed.Menu("pasteKeyToolStripMenuItem", "Default", Zones, Default);
                // The copy of key 1 is appended to the current keyboard as key 8.
                VKey pasted = ed.Kb.DefaultZone[8];
                // The keyboard window is the last open CVK form, and its skin panel holds one
                // renderer per key.
                KeyRenderer r = Application.OpenForms.OfType<CVKFormBase>().Last().ContainerPanel.Controls.Find("CVK_Windows_Skin_Panel", false)
                    .Single().Controls.OfType<KeyRenderer>().Single(k => k.Key == pasted);
                // The expected bounds are the rectangle 80, 10, 60, 50 scaled by the renderer's
                // ratios and truncated to int.
                Assert.Equal(new Rectangle((int)(80 * r.XRatio), (int)(10 * r.YRatio), (int)(60 * r.XRatio), (int)(50 * r.YRatio)), r.Bounds);
            }
        }

        [Fact]
        public void TheActualKeyPageShowsTheSelectionAndWritesItsEditsBack()
        {
            using (Editor ed = new Editor())
            {
                // Selecting a node fills the five status labels with its path, the fifth left
                // empty for a four-level path, and shows the actual key page.
                ed.Tree.SelectedNode = ed.Node("Default", Zones, Default, "0", Default);
                Assert.Equal(new[] { "Default", Default, "0", Default, "" }, new[] { 1, 2, 3, 4, 5 }.Select(i => TestEnv.Field<ToolStripItem>(ed.Form, "toolStripStatusLabelLevel" + i).Text));
                Control page = TestEnv.Field<SplitContainer>(ed.Form, "splitContainer").Panel2.Controls.Cast<Control>().Single();
                // Edits reach the actual key as the text changes, with no lost focus needed.
                TestEnv.Field<TextBox>(page, "textBoxUpLabel").Text = "Q";
                // The command box is split into one command per line, and the trailing empty line
                // is dropped.
                TestEnv.Field<TextBox>(page, "textBoxPressedCommand").Text = "sendKey \"q\"\r\nzoomUp\r\n";
                VActualKey ak = ed.Kb.DefaultZone[0].Default;
                Assert.Equal("Q", ak.UpLabel);
                Assert.Equal(new[] { "sendKey \"q\"", "zoomUp" }, ak.OnKeyPressedCommands);
                Assert.Equal("0 -> Q", ed.Node("Default", Zones, Default, "0").Text);
            }
        }

        [Fact]
        public void SavesAndOpensAContextFromTheFileMenu()
        {
            using (Editor ed = new Editor())
            {
                string path = TestEnv.TempFile("saved.xml");
                // Saving takes path as the file name answer.
                TestEnv.Answering(TestEnv.FileName(path), () => ed.Menu("saveToolStripMenuItem"));
                // A keyboard added after saving appears in the tree and must be gone after
                // reopening.
                ed.Ctx.Add(new VKeyboard("Added"));
                Assert.NotNull(ed.Tree.Nodes["Added"]);

                TestEnv.Answering(TestEnv.FileName(path), () => ed.Menu("openToolStripMenuItem"));
                // Opening replaces the context's keyboards and rebuilds the tree, with the current
                // keyboard shown in bold.
                Assert.Equal(new[] { "Default" }, ed.Ctx.Select(k => k.Name));
                Assert.Equal(new[] { "Default" }, ed.Tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
                Assert.Equal(8, ed.Node("Default", Zones, Default).Nodes.Count);
                Assert.True(ed.Node("Default").NodeFont.Bold);
            }
        }

        [Fact]
        public void LeavesWhatTheMenusMustNotChange()
        {
            using (Editor ed = new Editor())
            {
                VKey key = ed.Kb.DefaultZone[0];
                // The default actual key stays; a key has one actual key per mode.
                ed.Menu("removeActualKeyToolStripMenuItem", "Default", Zones, Default, "0", Default);
                // The remove did nothing to the default actual key.
                Assert.NotNull(ed.Node("Default", Zones, Default, "0", Default));
                // The second add makes no third actual key, because Shift already has one.
                ed.Menu("addActualKeyToolStripMenuItem", "Default", Zones, Default, "0");
                ed.Menu("addActualKeyToolStripMenuItem", "Default", Zones, Default, "0");
                Assert.Equal(2, key.ActualKeys.Count);
                Assert.Equal(2, ed.Node("Default", Zones, Default, "0").Nodes.Count);
                // A key on the clipboard is pasted into zones only.
                ed.Menu("copyKeyToolStripMenuItem", "Default", Zones, Default, "0");
                // Pasting a copied key at the Zones node or at keyboard level changes nothing.
                ed.Menu("pasteZoneToolStripMenuItem", "Default", Zones);
                ed.Menu("pasteKeyboardToolStripMenuItem");
                Assert.Single(ed.Kb.Zones);
                Assert.Equal(1, ed.Ctx.Count);
                // A cut key removed before the paste is pasted as a copy.
                ed.Menu("cutKeyToolStripMenuItem", "Default", Zones, Default, "7");
                // The key is cut and then removed; the paste still adds it, so the zone holds 8
                // keys again.
                ed.Menu("removeKeyToolStripMenuItem", "Default", Zones, Default, "7");
                ed.Menu("pasteKeyToolStripMenuItem", "Default", Zones, Default);
                Assert.Equal(8, ed.Kb.DefaultZone.Count);
                // The new node 7 shows image 6, not the cut image 11.
                Assert.Equal(6, ed.Node("Default", Zones, Default, "7").ImageIndex);
            }
        }
    }
}
