/*
 * Drives the AutoScroll scanner and its editor in a test context. Open starts a new user's
 * context, optionally with a current keyboard, and keeps the scanner's configuration. AddKeys adds
 * four keys to zones A and B. StartScan sets short timings, starts the highlighter and the
 * scanner, and records every lit set of keys and every sent command. Next pumps messages until
 * another lit set arrives and returns it, so each assertion checks one scan step in order. Message
 * hands a window message straight to a plugin's filter, so the tests give input without real
 * devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// Switch scanning by groups of keys (AutoScroll) and its editor, discovered from
    /// bin/Plugins. Clicks and the switch key reach the scanner through the message
    /// filters of the pointer driver and the keyboard listener.
    /// </summary>
    public class AutoScrollTests
    {
        /// <summary>
        /// Ids used to look up plugin stubs and services in the plugin manager.
        /// </summary>
        static readonly Guid AutoScrollId = new Guid("{DD7B7833-2A9B-453E-85C0-643593030D95}");
        static readonly Guid HighLighterId = new Guid("{EA7CC31E-53EF-4F76-A33C-EBFF552D372A}");
        static readonly Guid PointerId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid ListenerId = new Guid("{3B78EE16-16BE-458D-A249-C4724724B182}");
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");

        CVKContext _ctx;
        ICVKPluginConfigAccessor _config;
        readonly List<VKey> _keys = new List<VKey>();
        // The keys lit by the scanner, as their places in _keys, in order; _seen of them are checked.
        readonly List<int[]> _lit = new List<int[]>();
        /// <summary>
        /// Number of _lit entries already returned by Next; Next waits only for entries past it.
        /// </summary>
        int _seen;
        /// <summary>
        /// Commands reported as sent by the command manager, in order.
        /// </summary>
        readonly List<string> _sent = new List<string>();

        /// <summary>
        /// Searches every descendant and takes the first match; a name found nowhere throws,
        /// because index 0 of an empty array is out of range.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Keys sending "k0".."k3" on <paramref name="kb"/>, two in zone A and two in zone B.</summary>
        void AddKeys(VKeyboard kb)
        {
            // Keys 0 and 1 go to zone A and keys 2 and 3 to zone B. A key's place in _keys is the
            // number in its command, so _keys[2] sends k2.
            for (int i = 0; i < 4; i++)
            {
                VKey k = new VKey();
                kb.FindOrCreateZone(i < 2 ? "A" : "B").Add(k);
                k.Current.OnKeyPressedCommands = new[] { "k" + i };
                _keys.Add(k);
            }
        }

        void Open(VKeyboard current)
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            // The keyboard is added to the context before it becomes current; with null, the
            // context's own current keyboard stays current.
            if (current != null) _ctx.CurrentKeyboard = _ctx.Add(current);
            _config = _ctx.PluginManager[AutoScrollId].Live.Config;
        }

        /// <summary>Starts the scanner (steps of 250 ms, long click 300 ms, switch key Space) on the current keyboard.</summary>
        void StartScan()
        {
            // Set before the plugins start, so the values apply from the first scan step.
            IObjectPluginConfig user = _config.User;
            user["AutoScrollInterval"] = 250;
            user["FirstKeyDuration"] = 250;
            user["DurationLongClick"] = 300;
            user["KeyContacter"] = Keys.Space;
            _ctx.PluginManager[HighLighterId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager[AutoScrollId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(false);
            // Each lit set is stored as places in _keys, so a key outside _keys shows as -1.
            Service<IKeyHighLighterService>(_ctx, HighLighterId).HighLighted += (s, e) => _lit.Add(e.SelectedKeys.Select(k => _keys.IndexOf(k)).ToArray());
            Service<ICommandManagerService>(_ctx, CommandManagerId).CommandSent += (s, e) => _sent.Add(e.Command);
        }

        /// <summary>Waits for the next keys lit.</summary>
        int[] Next()
        {
            // Waits until a lit set past _seen exists, then returns it and moves _seen on by one.
            TestEnv.PumpUntil(() => _lit.Count > _seen);
            return _lit[_seen++];
        }

        /// <summary>Sends a message to the filter of the plugin <paramref name="id"/>; true if it goes no further.</summary>
        bool Message(Guid id, int msg, Keys key = Keys.None)
        {
            // The key goes in WParam; the window handle and LParam are zero.
            Message m = System.Windows.Forms.Message.Create(IntPtr.Zero, msg, (IntPtr)(int)key, IntPtr.Zero);
            // True means the filter kept the message.
            return Service<IMessageFilter>(_ctx, id).PreFilterMessage(ref m);
        }

        void Click()
        {
            // The two pointer messages are sent back to back, far under the 300 ms
            // DurationLongClick, so they make a short click.
            Message(PointerId, 0x0201);
            Message(PointerId, 0x0202);
        }

        [Fact]
        public void GroupsAreLitInTurnAClickEntersOneItsKeysAreLitAndTheSwitchKeyPressesTheLitKey()
        {
            VKeyboard kb = new VKeyboard("Scan");
            Open(kb);
            AddKeys(kb);
            StartScan();
            // With no group list, the zones are the groups: step one lights A (keys 0, 1) and step
            // two lights B (keys 2, 3).
            Assert.Equal(new[] { 0, 1 }, Next());
            Assert.Equal(new[] { 2, 3 }, Next());

            // The click comes while B is lit, so scanning enters B and lights its keys one at a
            // time.
            Click();
            Assert.Equal(new[] { 2 }, Next());
            Assert.Equal(new[] { 3 }, Next());
            // Space, the configured switch key, is kept by the listener and presses the lit key 3,
            // which sends k3.
            Assert.True(Message(ListenerId, 0x0100, Keys.Space));
            Assert.Equal(new[] { "k3" }, _sent);

            // Back to the groups, from the first one.
            Assert.Equal(new[] { 0, 1 }, Next());
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ALongClickStepsBackOutOfTheGroupWhileOtherKeysStillReachTheirWindow()
        {
            VKeyboard kb = new VKeyboard("Scan");
            Open(kb);
            AddKeys(kb);
            StartScan();
            Assert.Equal(new[] { 0, 1 }, Next());
            Click();
            Assert.Equal(new[] { 0 }, Next());

            // With the button down, the A key is not kept, so it still reaches its window.
            Message(PointerId, 0x0201);
            Assert.False(Message(ListenerId, 0x0100, Keys.A));
            // 350 ms is past the 300 ms DurationLongClick, so the following message ends a long
            // click.
            TestEnv.Pump(350);
            Message(PointerId, 0x0202);
            // Only sets lit after the release are checked. The long click returns to group level,
            // lighting A again, and sends no command.
            int shown = _lit.Count;
            TestEnv.PumpUntil(() => _lit.Count > shown);
            Assert.Equal(new[] { 0, 1 }, _lit[shown]);
            Assert.Empty(_sent);
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ASwitchOnAListedGroupWithoutKeysEntersTheNextOneWrappingToTheFirst()
        {
            VKeyboard kb = new VKeyboard("Scan");
            Open(kb);
            AddKeys(kb);
            // "Gone" lost its keys: its tick lights nothing.
            _config[kb]["GroupsName"] = new List<string> { "A", "B", "Gone" };
            // Each key is given its zone's name as its group, so A and B hold two keys each and
            // Gone holds none.
            foreach (VKey k in _keys) _config[k]["GroupName"] = k.Zone.Name;
            StartScan();
            Assert.Equal(new[] { 0, 1 }, Next());
            Assert.Equal(new[] { 2, 3 }, Next());
            // The empty set is Gone's step.
            Assert.Empty(Next());

            // The click lands on the Gone step, which has no keys, so scanning enters the next
            // group, wrapping to A, and lights 0, 1, then 0 again.
            Click();
            Assert.Equal(new[] { 0 }, Next());
            Assert.Equal(new[] { 1 }, Next());
            Assert.Equal(new[] { 0 }, Next());
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ASwitchWhenNoListedGroupHasKeysLeavesTheScanGoingOnAtGroupLevel()
        {
            VKeyboard kb = new VKeyboard("Scan");
            Open(kb);
            AddKeys(kb);
            // The only listed group has no keys, so every step lights nothing.
            _config[kb]["GroupsName"] = new List<string> { "Gone" };
            StartScan();
            Assert.Empty(Next());
            // A click finds no group with keys to enter, and the steps stay empty.
            Click();
            Assert.Empty(Next());
            Assert.Empty(Next());
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void TheEditorStoresTheSettingsAndTheKeysGroupAndTheKeyboardPanelMakesTheGroupsThatAreScanned()
        {
            // With null, the default context's keyboard stays current; its first key lies outside
            // the edited keyboard.
            Open(null);
            VKeyboard current = _ctx.CurrentKeyboard;
            VKey currentKey = current.Zones.SelectMany(z => z).First();
            VKeyboard edited = _ctx.Add(new VKeyboard("Edited"));
            AddKeys(edited);
            // Exactly one editor plugin must exist for AutoScroll's user configuration.
            PRIVOLIAPluginStub editor = Assert.Single(_ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, AutoScrollId));
            Form window = new Form();
            window.Show();

            // Settings.
            window.Controls.Add(editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null));
            // The panel's first child is the settings control that holds the named controls.
            Control uc = window.Controls[0].Controls[0];
            NumericUpDown interval = (NumericUpDown)uc.Controls["intervalNumericUpDown"];
            // 1000 is the value before any edit, read from the new user's configuration.
            Assert.Equal(1000, interval.Value);
            interval.Value = 400;
            ((NumericUpDown)uc.Controls["numberOfScrollInZoneNumericUpDown"]).Value = 3;
            ((NumericUpDown)uc.Controls["FirstKeyDurationNumericUpDown"]).Value = 800;
            ((NumericUpDown)uc.Controls["durationLongClickNumericUpDown"]).Value = 600;
            ((ComboBox)uc.Controls["ListenMouseDownComboBox"]).SelectedIndex = 0;
            ((ComboBox)uc.Controls["keySimulateClickComboBox"]).SelectedItem = Keys.Enter;
            // The settings are written on lost focus, so raising it on every control commits them
            // all.
            foreach (Control c in uc.Controls) Raise(c, "OnLostFocus", EventArgs.Empty);
            // ListenMouseDown stores the selected index, 0 here, and KeyContacter stores the Keys
            // value itself.
            Assert.Equal(new object[] { 400, 3, 800, 600, 0, Keys.Enter },
                new[] { "AutoScrollInterval", "NbrScrollLigne", "FirstKeyDuration", "DurationLongClick", "ListenMouseDown", "KeyContacter" }.Select(k => _config.User[k]));

            // A key's group; an empty name removes it.
            TextBox groupName = Find<TextBox>(editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.VKey, _keys[0]), "tbGroupName");
            // The group name is written on lost focus, not as the text changes.
            groupName.Text = "Vowels";
            Raise(groupName, "OnLostFocus", EventArgs.Empty);
            Assert.Equal("Vowels", _config[_keys[0]]["GroupName"]);
            groupName.Text = "";
            Raise(groupName, "OnLostFocus", EventArgs.Empty);
            // An empty name leaves no GroupName, which reads back as null.
            Assert.Null(_config[_keys[0]]["GroupName"]);

            // The groups of a keyboard that is not the current one.
            window.Controls.Clear();
            // The panel is made for the edited keyboard, not the current one.
            window.Controls.Add(editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.VKeyboard, edited));
            ListBox groups = Find<ListBox>(window, "ListGroupsName");
            // make creates a group, selects it, and clicks the renderers of the given keys to put
            // them in that group.
            Action<string, int[]> make = (name, keys) =>
            {
                Find<TextBox>(window, "tbCreateGroupName").Text = name;
                Find<Button>(window, "bCreateGroupName").PerformClick();
                groups.SelectedItem = name;
                foreach (KeyRenderer r in Find<Panel>(window, "panelPrincipal").Controls)
                    if (keys.Contains(_keys.IndexOf(r.Key))) Raise(r, "OnClick", EventArgs.Empty);
            };
            Func<object[]> groupNames = () => _keys.Select(k => _config[k]["GroupName"]).ToArray();
            make("G1", new[] { 0, 1 });
            make("G2", new[] { 2 });
            // Keys 0 and 1 are in G1, key 2 is in G2 and key 3 is in none; the keyboard's list
            // keeps creation order.
            Assert.Equal(new object[] { "G1", "G1", "G2", null }, groupNames());
            Assert.Equal(new[] { "G1", "G2" }, (List<string>)_config[edited]["GroupsName"]);

            // A key outside the edited keyboard gets G1 so the test can show that deleting the
            // group changes only the edited keyboard's keys.
            _config[currentKey]["GroupName"] = "G1";
            groups.SelectedItem = "G1";
            Find<Button>(window, "bSupprGNSelected").PerformClick();
            Assert.Equal(new object[] { null, null, "G2", null }, groupNames());
            Assert.Equal("G1", _config[currentKey]["GroupName"]);
            Assert.Equal(new[] { "G2" }, groups.Items.Cast<string>());

            // Reset clears every key's group and removes the keyboard's list.
            Find<Button>(window, "bResetAll").PerformClick();
            // new object[4] holds four nulls.
            Assert.Equal(new object[4], groupNames());
            Assert.Null(_config[edited]["GroupsName"]);
            Assert.Empty(groups.Items);

            // The scanner follows the groups made there, in their order, not the zones.
            make("Top", new[] { 2, 3 });
            // Top is made first, so it is scanned first although its keys are in zone B; key 1, in
            // no group, is not lit in these steps.
            make("Bottom", new[] { 0 });
            window.Close();
            // The edited keyboard becomes current before StartScan, so the scan runs over its
            // groups.
            _ctx.CurrentKeyboard = edited;
            StartScan();
            Assert.Equal(new[] { 2, 3 }, Next());
            Assert.Equal(new[] { 0 }, Next());
            Assert.Equal(new[] { 2, 3 }, Next());
            _ctx.PluginManager.StopAllPlugins();
        }
    }
}
