/*
 * Drives the visual editor plugin through its own windows and checks its effects on the keyboard
 * model. Each test builds an Editor, which starts the plugin through the plugin manager's
 * automatic start and keeps the live plugin instance. The tests then reach private fields of that
 * instance and its windows by dotted paths through Get. They fire mouse and key handlers on the
 * key renderers and the middle panel, or click menu items and buttons, and assert on the keys,
 * zones and keyboards of the shared context. Dispose stops every plugin, so each test leaves no
 * plugin running for the next.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The visual editor and the square zone generator, started as the configuration
    /// window starts a plugin, driven through the events of its own windows.
    /// </summary>
    public class VisualEditorTests
    {
        /// <summary>
        /// Id under which the editor's stub is looked up in the plugin manager.
        /// </summary>
        static readonly Guid EditorId = new Guid("{91BA5107-1553-1c53-6680-07A20B4228C0}");

        /// <summary>A context with the visual editor running; Dispose stops every plugin.</summary>
        sealed class Editor : IDisposable
        {
            /// <summary>
            /// The context of a fresh user, shared by the plugin and the test's assertions.
            /// </summary>
            public readonly CVKContext Ctx;
            /// <summary>
            /// Kept so a test can change the plugin's status itself, as
            /// StoppingTheEditorSavesTheContext does to stop it.
            /// </summary>
            public readonly PRIVOLIAPluginStub Stub;
            /// <summary>
            /// The live plugin object behind the stub's proxy; every path given to the indexer
            /// starts from it.
            /// </summary>
            public readonly object Plugin;

            /// <summary>
            /// The status is set to automatic start before AutoStart runs, so that call is what
            /// starts the editor. Pump runs only after the instance is taken.
            /// </summary>
            public Editor()
            {
                TestEnv.NewUser();
                Ctx = TestEnv.Start();
                Stub = Ctx.PluginManager[EditorId];
                Stub.Status = PRIVOLIAPluginStatus.AutomaticStart;
                Ctx.PluginManager.AutoStart(true);
                Plugin = ((ICVKLiveEditedPluginProxy)Stub.Live).Instance;
                TestEnv.Pump();
            }

            /// <summary>
            /// Resolves a dotted field or property path against the plugin, for example
            /// "_editorWindow.BoxZones".
            /// </summary>
            public object this[string path] { get { return Get(Plugin, path); } }

            /// <summary>
            /// One renderer control per shown key; tests compare its count with the total key count
            /// of the current keyboard's zones.
            /// </summary>
            public IList Renderers { get { return (IList)this["_keyboardkeyRenderers"]; } }

            /// <summary>
            /// The renderers currently selected, which arrow keys move and Delete removes.
            /// </summary>
            public IList Selection { get { return (IList)this["_selectedKeyRenderers"]; } }

            /// <summary>The renderer of a key.</summary>
            public Control R(VKey key)
            {
                // Get returns object, so == compares references against the VKey. Single throws if
                // a key has no renderer or more than one.
                return Renderers.Cast<Control>().Single(r => Get(r, "Key") == key);
            }

            public void Dispose()
            {
                Ctx.PluginManager.StopAllPlugins();
            }
        }

        /// <summary>Reads a field or property path such as "_editorWindow.BoxZones", whatever its visibility.</summary>
        static object Get(object o, string path)
        {
            // Each segment is read from the value the previous segment returned, so "a.b" reads
            // field or property b of the value of a.
            foreach (string name in path.Split('.'))
            {
                // Non-public members are included because the editor's windows and lists are
                // private fields.
                BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                FieldInfo fi = null;
                // Walks up the base types, because GetField with NonPublic does not return private
                // fields declared on a base class. The loop stops at the first type that declares
                // the name.
                for (Type t = o.GetType(); fi == null && t != null; t = t.BaseType) fi = t.GetField(name, f);
                // A field wins over a property of the same name. If neither exists, GetProperty
                // returns null and the call throws.
                o = fi != null ? fi.GetValue(o) : o.GetType().GetProperty(name, f).GetValue(o, null);
            }
            return o;
        }

        static void Mouse(object control, string onMethod, MouseButtons b, int x, int y)
        {
            // Builds a single-click event at (x, y) in the control's coordinates, with no wheel
            // delta, and passes it to the named handler by name.
            Raise(control, onMethod, new MouseEventArgs(b, 1, x, y, 0));
        }

        static void Click(object control)
        {
            // A left click at (1, 1), inside any control at least two pixels across.
            Mouse(control, "OnMouseClick", MouseButtons.Left, 1, 1);
        }

        static void Key(Editor ed, string onMethod, Keys k)
        {
            // Key events go to the middle panel, which the arrow, Control and Delete keys in these
            // tests act through.
            Raise(ed["_middlePanel"], onMethod, new KeyEventArgs(k));
        }

        [Fact]
        public void ShowsEveryKeyAtItsLayoutPositionAndFollowsAKeyboardChange()
        {
            using (Editor ed = new Editor())
            {
                VKeyboard kb = ed.Ctx.CurrentKeyboard;
                // count > 0 keeps the next equality from passing on an empty keyboard with no
                // renderers.
                int count = kb.Zones.Sum(z => z.Count);
                Assert.True(count > 0);
                Assert.Equal(count, ed.Renderers.Count);
                VKey first = kb.Zones.First(z => z.Count > 0)[0];
                // Changing the default layout must move the already shown renderer; the bounds
                // equal the new x, y, width and height.
                first.CurrentLayout.Default.SetProperties(30, 40, 50, 60);
                Assert.Equal(new System.Drawing.Rectangle(30, 40, 50, 60), ed.R(first).Bounds);

                // A keyboard with one key in one zone, so after the switch exactly one renderer
                // must remain.
                VKeyboard other = ed.Ctx.Add(new VKeyboard("Other"));
                VKey k = new VKey();
                other.FindOrCreateZone("").Add(k);
                ed.Ctx.CurrentKeyboard = other;
                Assert.Same(k, Get(ed.Renderers.Cast<object>().Single(), "Key"));

                // A keyboard picked in the editor's own list, which the skin has never shown (no label colour set).
                ((ToolStripMenuItem)ed["_editorWindow.addAKeyboardToolStripMenuItem"]).PerformClick();
                ((TextBox)ed["_addKbForm.textBox_keyboardName"]).Text = "Third";
                ((Button)ed["_addKbForm.buttonOk"]).PerformClick();
                // The key is added after the keyboard is created but before it is picked, so the
                // editor has to read it when the keyboard is picked from the menu.
                VKey third = new VKey();
                ed.Ctx["Third"].FindOrCreateZone("").Add(third);
                ToolStripMenuItem item = ((ToolStripMenuItem)ed["_editorWindow.ListOfKeyboardsToolStripMenuItem"]).DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == "Third");
                // The item is selected first, as a pointer over it would select it, and only then
                // clicked.
                item.Select();
                item.PerformClick();
                Assert.Same(third, Get(ed.Renderers.Cast<object>().Single(), "Key"));
            }
        }

        [Fact]
        public void SelectsDragsNudgesAndDeletesKeys()
        {
            using (Editor ed = new Editor())
            {
                // Uses the first three keys of the default zone, so the current keyboard's default
                // zone must already hold at least three keys.
                VKeyboardZone z = ed.Ctx.CurrentKeyboard.FindOrCreateZone("");
                VKey a = z[0], b = z[1], c = z[2];
                a.CurrentLayout.Default.SetProperties(100, 100, 50, 50);
                b.CurrentLayout.Default.SetProperties(200, 100, 50, 50);
                c.CurrentLayout.Default.SetProperties(100, 200, 50, 50);
                // Every other key is parked at (600, 0) with size 10, away from the drag and the
                // rubber band, so none of them is caught in the selection.
                foreach (VKey k in z.Keys.Skip(3)) k.CurrentLayout.Default.SetProperties(600, 0, 10, 10);

                // Click a, drag it by (10, 5).
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Left, 20, 20);
                // The pointer moves from (20, 20) to (30, 25), a shift of (10, 5), so a goes from
                // (100, 100) to (110, 105).
                Mouse(ed.R(a), "OnMouseMove", MouseButtons.Left, 30, 25);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Left, 30, 25);
                Assert.Equal(new[] { 110, 105 }, new[] { a.X, a.Y });

                // Ctrl-click b, then the arrows move both.
                Key(ed, "OnKeyDown", Keys.ControlKey);
                Mouse(ed.R(b), "OnMouseDown", MouseButtons.Left, 20, 20);
                Mouse(ed.R(b), "OnMouseUp", MouseButtons.Left, 20, 20);
                Key(ed, "OnKeyUp", Keys.ControlKey);
                Assert.Equal(2, ed.Selection.Count);
                // One Left and one Up step move each selected key one unit: a becomes (109, 104)
                // and b becomes (199, 99).
                Key(ed, "OnKeyDown", Keys.Left);
                Key(ed, "OnKeyDown", Keys.Up);
                Assert.Equal(new[] { 109, 104, 199, 99 }, new[] { a.X, a.Y, b.X, b.Y });

                // A rubber band over a and c only, then Delete removes them from the zone.
                object panel = ed["_middlePanel"];
                // The band spans (90, 90) to (160, 260). a covers 109 to 159 by 104 to 154 and c
                // covers 100 to 150 by 200 to 250, so both lie inside, while b starts at x 199 and
                // lies outside.
                Mouse(panel, "OnMouseDown", MouseButtons.Left, 90, 90);
                Mouse(panel, "OnMouseMove", MouseButtons.Left, 160, 260);
                Mouse(panel, "OnMouseUp", MouseButtons.Left, 160, 260);
                // The selection is ordered by Y so the comparison does not depend on the order the
                // band picked the keys: a at 104, then c at 200.
                Assert.Equal(new[] { a, c }, ed.Selection.Cast<object>().Select(r => Get(r, "Key")).OrderBy(k => ((VKey)k).Y));
                Key(ed, "OnKeyDown", Keys.Delete);
                Key(ed, "OnKeyUp", Keys.Delete);
                Assert.DoesNotContain(a, z.Keys);
                Assert.DoesNotContain(c, z.Keys);
                Assert.Contains(b, z.Keys);
                // The deleted keys are neither shown nor selected: the arrows act on no removed key.
                Assert.Equal(ed.Ctx.CurrentKeyboard.Zones.Sum(zone => zone.Count), ed.Renderers.Count);
                // The selection held only the deleted a and c, so Left moves nothing and b stays
                // at 199.
                Key(ed, "OnKeyDown", Keys.Left);
                Assert.Equal(199, b.X);
            }
        }

        [Fact]
        public void ResizesAKeyByItsBorderAndSnapsToTheMagneticGrid()
        {
            using (Editor ed = new Editor())
            {
                VKey a = ed.Ctx.CurrentKeyboard.FindOrCreateZone("")[0];
                a.CurrentLayout.Default.SetProperties(100, 100, 50, 50);
                Control r = ed.R(a);

                // Press on the right border and pull it 20 pixels to the right.
                Mouse(r, "OnMouseMove", MouseButtons.None, 48, 20);
                Mouse(r, "OnMouseDown", MouseButtons.Left, 48, 20);
                // Dragging the border from 48 to 68 adds 20 to the width, giving 70, while the
                // position stays at (100, 100).
                Mouse(r, "OnMouseMove", MouseButtons.Left, 68, 20);
                Mouse(r, "OnMouseUp", MouseButtons.Left, 68, 20);
                Assert.Equal(new[] { 100, 100, 70, 50 }, new[] { a.X, a.Y, a.W, a.H });

                // With the grid on (20 px), a key dropped at (113, 127) lands on (120, 120).
                ((CheckBox)ed["_editorWindow.Checkbox_Magnetization"]).Checked = true;
                Mouse(r, "OnMouseDown", MouseButtons.Left, 20, 20);
                // The drag shifts by (13, 27), moving the key from (100, 100) to (113, 127). On a
                // 20-pixel grid each coordinate goes to the nearest multiple of 20, so both become
                // 120.
                Mouse(r, "OnMouseMove", MouseButtons.Left, 33, 47);
                Mouse(r, "OnMouseUp", MouseButtons.Left, 33, 47);
                Assert.Equal(new[] { 120, 120 }, new[] { a.X, a.Y });
            }
        }

        [Fact]
        public void EditsTheUpAndDownLabelsOfAKey()
        {
            using (Editor ed = new Editor())
            {
                VKey a = ed.Ctx.CurrentKeyboard.FindOrCreateZone("")[0];
                a.CurrentLayout.Default.SetProperties(100, 100, 50, 50);
                Control panel = (Control)ed["_editorWindow.labelEditionPanel"];

                // After a resize by the right border, a right-click shows the label panel.
                Mouse(ed.R(a), "OnMouseMove", MouseButtons.None, 48, 20);
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Left, 48, 20);
                Mouse(ed.R(a), "OnMouseMove", MouseButtons.Left, 68, 20);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Left, 68, 20);
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Right, 10, 10);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Right, 10, 10);
                Assert.True(panel.Visible);

                Click(ed["_editorWindow._editUplabel"]);
                TextBox up = (TextBox)ed["_editorWindow._upLabelTextBox"];
                // Opening the up-label editor fills the text box with the key's current up label.
                Assert.Equal(a.Current.UpLabel, up.Text);
                up.Text = "Up!";
                Click(ed["_editorWindow._buttonValidateUpEditionLabel"]);
                // A second right-click on the same key shows the panel again.
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Right, 10, 10);
                Assert.True(panel.Visible);
                Click(ed["_editorWindow._editDownlabel"]);
                ((TextBox)ed["_editorWindow._downLabelTextBox"]).Text = "Down!";
                Click(ed["_editorWindow._buttonValidateDownEditionLabel"]);
                // The edited labels are read back from the key's Default, so validating each
                // editor writes its text there.
                Assert.Equal(new[] { "Up!", "Down!" }, new[] { a.Default.UpLabel, a.Default.DownLabel });
            }
        }

        [Fact]
        public void AddsAndDeletesKeysZonesAndKeyboards()
        {
            using (Editor ed = new Editor())
            {
                VKeyboard kb = ed.Ctx.CurrentKeyboard;

                // Add a zone, then a key in it picked from the zone list.
                Click(ed["_editorWindow.AddAZone"]);
                ((TextBox)ed["_addZoneForm.textBox_zoneName"]).Text = "Numbers";
                // The new zone must appear in the zone list of the editor's header.
                Click(ed["_addZoneForm.buttonOk"]);
                Assert.Contains("Numbers", ((ComboBox)ed["_editorWindow.BoxZones"]).Items.Cast<string>());
                Click(ed["_editorWindow.AddAKey"]);
                ListBox zones = (ListBox)ed["_selectAZoneForm.listBox_selectAZone"];
                // OK is clicked once with no zone chosen. The later count of exactly one key in
                // Numbers shows that this click adds no key there.
                Click(ed["_selectAZoneForm.buttonOk"]);
                zones.SelectedItem = "Numbers";
                Click(ed["_selectAZoneForm.buttonOk"]);
                VKeyboardZone numbers = kb.Zones.Single(z => z.Name == "Numbers");
                Assert.Equal(1, numbers.Count);

                // Choosing the zone in the header's list selects its keys, for the arrows and for deleting the zone.
                ((ComboBox)ed["_editorWindow.BoxZones"]).SelectedItem = "Numbers";
                // Choosing the zone selects its single key, so one Right step moves it one unit;
                // the assert expects X 401.
                Key(ed, "OnKeyDown", Keys.Right);
                Assert.Equal(401, numbers[0].X);
                Click(ed["_editorWindow.DeleteZone"]);
                Assert.DoesNotContain(kb.Zones, z => z.Name == "Numbers");
                // This key press comes after the zone and its keys are gone, and the renderer
                // count must still match the remaining keys.
                Key(ed, "OnKeyDown", Keys.Right);
                Assert.Equal(kb.Zones.Sum(z => z.Count), ed.Renderers.Count);

                // Add a keyboard, then delete the current one.
                ((ToolStripMenuItem)ed["_editorWindow.addAKeyboardToolStripMenuItem"]).PerformClick();
                ((TextBox)ed["_addKbForm.textBox_keyboardName"]).Text = "Second";
                ((Button)ed["_addKbForm.buttonOk"]).PerformClick();
                // A keyboard added through the menu is created with a 1200 by 400 layout.
                VKeyboard second = ed.Ctx["Second"];
                Assert.Equal(new[] { 1200, 400 }, new[] { second.CurrentLayout.Width, second.CurrentLayout.Height });
                ((ToolStripMenuItem)ed["_editorWindow.deleteCurrentKeyboardToolStripMenuItem"]).PerformClick();
                // Deleting the current keyboard removes the keyboard held at the start from the
                // context.
                Assert.False(ed.Ctx.Contains(kb));
            }
        }

        [Fact]
        public void CopiesCutsAndPastesKeys()
        {
            using (Editor ed = new Editor())
            {
                VKeyboardZone z = ed.Ctx.CurrentKeyboard.FindOrCreateZone("");
                VKeyboardZone target = ed.Ctx.CurrentKeyboard.FindOrCreateZone("Target");
                VKey a = z[0];
                a.CurrentLayout.Default.SetProperties(10, 20, 50, 50);
                // The source zone's count is kept to show that Copy and Paste leave it unchanged.
                int count = z.Count;

                // Edit > Add a key into the zone picked first: Paste still opens a picker after it.
                ((ToolStripMenuItem)ed["_editorWindow.addAKeyToolStripMenuItem"]).PerformClick();
                ((ListBox)ed["_selectAZoneForm.listBox_selectAZone"]).SelectedItem = "Target";
                // Adding a key through the Edit menu puts exactly one key in the chosen zone,
                // which was empty.
                Click(ed["_selectAZoneForm.buttonOk"]);
                Assert.Equal(1, target.Count);
                // A plain click selects a alone, so Copy and Cut act on that key only.
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Left, 5, 5);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Left, 5, 5);

                // Copy, then paste into the zone picked from the list: shifted by 100 units. A picker
                // closed without a choice does not keep Paste from opening a new one.
                ((ToolStripMenuItem)ed["_editorWindow.copyToolStripMenuItem"]).PerformClick();
                ((ToolStripMenuItem)ed["_editorWindow.pasteToolStripMenuItem"]).PerformClick();
                ((Form)ed["_selectAZoneForm"]).Close();
                ((ToolStripMenuItem)ed["_editorWindow.pasteToolStripMenuItem"]).PerformClick();
                // A second Paste after the picker was closed without a choice opens the picker
                // again.
                Assert.True(((Form)ed["_selectAZoneForm"]).Visible);
                ((ListBox)ed["_selectAZoneForm.listBox_selectAZone"]).SelectedItem = "Target";
                Click(ed["_selectAZoneForm.buttonOk"]);
                // The pasted key goes last in the target zone.
                Assert.Equal(2, target.Count);
                VKey pasted = target[1];
                // The pasted copy is shifted 100 units on each axis: (10, 20) becomes (110, 120).
                // It keeps a's up label.
                Assert.Equal(new[] { 110, 120 }, new[] { pasted.X, pasted.Y });
                Assert.Equal(a.Current.UpLabel, pasted.Current.UpLabel);
                Assert.Equal(count, z.Count);

                // Cut removes the key from its zone.
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Left, 5, 5);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Left, 5, 5);
                ((ToolStripMenuItem)ed["_editorWindow.cutToolStripMenuItem"]).PerformClick();
                // Cut on the selected a removes it from its zone.
                Assert.DoesNotContain(a, z.Keys);
            }
        }

        [Fact]
        public void TheSquareGeneratorAddsAZoneWithTheRequestedGridOfKeys()
        {
            using (Editor ed = new Editor())
            {
                // The zone must exist before the dialog opens so the combo can offer it.
                ed.Ctx.CurrentKeyboard.FindOrCreateZone("Grid");
                // The control names and values pair up by index: 3 columns, 2 rows, keys 40 by 30,
                // spacing 5 across and 10 down, top left at (10, 20).
                string[] fields = { "columsNumericUpDown", "RowsNumericUpDown", "widthNumericUpDown", "HeightNumericUpDown", "HorizontalSpacingNumericUpDown", "VerticalSpacingNumericUpDown", "XTopLeftLocationNumericUpDown", "YTopLeftLocationNumericUpDown" };
                int[] values = { 3, 2, 40, 30, 5, 10, 10, 20 };
                // The timer fills the dialog from within the menu click, which does not return
                // until the dialog has closed. Each tick looks for the dialog and stops the timer
                // once it finds it.
                Timer t = new Timer { Interval = 50 };
                t.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "VisualEditorPluginGeneratorForm");
                    if (dialog == null) return;
                    t.Stop();
                    Control uc = dialog.Controls.Find("SquareZoneGeneratorUC", true).Single();
                    // The zone is picked in the combo's list, then the grid typed in, as a user fills the form.
                    ((ComboBox)uc.Controls["ZoneComboBox"]).SelectedItem = "Grid";
                    for (int i = 0; i < fields.Length; i++) ((NumericUpDown)uc.Controls[fields[i]]).Value = values[i];
                    // Setting DialogResult closes the dialog with OK, which lets the menu click
                    // return.
                    dialog.DialogResult = DialogResult.OK;
                };
                t.Start();
                ((ToolStripMenuItem)ed["_editorWindow.squareGeneratorToolStripMenuItem"]).PerformClick();
                // Disposing the timer here keeps it from ticking into later tests.
                t.Dispose();

                VKeyboardZone grid = ed.Ctx.CurrentKeyboard.FindOrCreateZone("Grid");
                // Keys come row by row. X is 10 plus column times (40 + 5), giving 10, 55 and 100.
                // Y is 20 plus row times (30 + 10), giving 20 and 60.
                Assert.Equal(new[] { "10,20", "55,20", "100,20", "10,60", "55,60", "100,60" }, grid.Keys.Select(k => k.X + "," + k.Y));
                Assert.All(grid.Keys, k => Assert.Equal(new[] { 40, 30 }, new[] { k.W, k.H }));
                // The six new keys must also get renderers, counted by their zone.
                Assert.Equal(6, ed.Renderers.Cast<object>().Count(r => ((VKey)Get(r, "Key")).Zone == grid));
            }
        }

        [Fact]
        public void TheSquareGeneratorShowsTheZoneOfTheBlockItIsGiven()
        {
            using (Editor ed = new Editor())
            {
                ed.Ctx.CurrentKeyboard.FindOrCreateZone("Grid");
                // The user control comes straight from the plugin's service, without opening the
                // generator dialog.
                ISquareZoneGeneratorUC uc = ((ISquareZoneGeneratorService)ed["SquareZoneGeneratorService"]).GetSquareUserControl();
                ComboBox zone = (ComboBox)uc.Controls["ZoneComboBox"];
                // Assigning a block selects its zone in the combo.
                uc.SquareBlocksOfKeys = new SquareBlocksOfKeys("Grid", 2, 3);
                Assert.Equal("Grid", zone.SelectedItem);
                // The default zone is shown under its display name.
                uc.SquareBlocksOfKeys = new SquareBlocksOfKeys("", 2, 3);
                Assert.Equal("Default zone", zone.SelectedItem);
                // The empty name is shown as "Default zone" but comes back unchanged as the
                // block's zone name.
                Assert.Equal("", uc.SquareBlocksOfKeys.ZoneName);
            }
        }

        [Fact]
        public void TheExtensionWindowShowsThePanelsOfTheEditorsOfTheSelectedType()
        {
            using (Editor ed = new Editor())
            {
                VKey a = ed.Ctx.CurrentKeyboard.FindOrCreateZone("")[0];
                // Selecting a key fills the extension window's tabs.
                Mouse(ed.R(a), "OnMouseDown", MouseButtons.Left, 5, 5);
                Mouse(ed.R(a), "OnMouseUp", MouseButtons.Left, 5, 5);

                Control keyTab = (Control)ed["_extensionWindow.tabPageExtensions"];
                Control layoutTab = (Control)ed["_extensionWindow.tabPageLayoutExtensions"];
                // Each tab's first control holds one panel per editor plugin that the manager
                // returns for the type, with Guid.Empty as the second argument.
                Assert.Equal(ed.Ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.VKey, Guid.Empty).Count, keyTab.Controls[0].Controls.Count);
                Assert.Equal(ed.Ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.VKeyLayout, Guid.Empty).Count, layoutTab.Controls[0].Controls.Count);
                // The panels' children include one titled "Visual Editor".
                Assert.Contains(keyTab.Controls[0].Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()), c => c.Text == "Visual Editor");
            }
        }

        [Fact]
        public void StoppingTheEditorSavesTheContext()
        {
            // No using block here, because the plugin is stopped by its status partway through the
            // test and Dispose runs only at the end.
            Editor ed = new Editor();
            ed.Ctx.CurrentKeyboard.FindOrCreateZone("Saved");
            // Disabling the stub stops the editor, which hides its window and saves the context to
            // its file.
            ed.Stub.Status = PRIVOLIAPluginStatus.Disabled;
            Assert.False(((Form)ed["_editorWindow"]).Visible);

            CVKContext reloaded = new CVKContext();
            // A fresh context loaded from the same file must contain the zone added before the
            // stop.
            reloaded.ContextLoad(ed.Ctx.ContextFileName);
            Assert.Contains(reloaded.CurrentKeyboard.Zones, z => z.Name == "Saved");
            ed.Dispose();
        }
    }
}
