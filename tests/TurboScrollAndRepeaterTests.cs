/*
 * Tests one-key scanning and key repeat end to end, plus their editors. StartScan builds a
 * keyboard of four keys sending "k0".."k3", starts the highlighter and TurboScroll with short
 * timings, and records every single-key highlight with its time and every command sent. Input
 * reaches the scanner as window messages handed to the IMessageFilter service of the listener or
 * pointer plugin, and Steps checks the order and spacing of the highlights. The app alias supplies
 * CVKConfigForm from the application assembly for the configuration-window tests.
 */
extern alias app;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using app::PRIVOLIA.Application;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// One-key scanning (TurboScroll) and key repeat (Repeater) with their editors,
    /// discovered from bin/Plugins. The switch key and the clicks reach the scanner
    /// through the message filters of the keyboard listener and the pointer driver.
    /// </summary>
    public class TurboScrollAndRepeaterTests
    {
        static readonly Guid TurboId = new Guid("{A84343CD-EC73-4af3-A2D7-A502A4B216AE}");
        static readonly Guid RepeaterId = new Guid("{2F01C819-0D9A-438d-AF3B-F115091FAB70}");
        static readonly Guid HighLighterId = new Guid("{EA7CC31E-53EF-4F76-A33C-EBFF552D372A}");
        static readonly Guid PointerId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid ListenerId = new Guid("{3B78EE16-16BE-458D-A249-C4724724B182}");
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");
        static readonly Guid SkinId = new Guid("{28DA9022-E77C-41e6-807C-85119B07E70B}");
        static readonly Guid VisualEditorId = new Guid("{91BA5107-1553-1c53-6680-07A20B4228C0}");
        static readonly Guid BasicEditorId = new Guid("{4A9776FE-654E-4EEF-B669-4B068C2AFAC7}");

        /// <summary>
        /// xUnit builds a new instance for each test, so _keys, _lit and _sent start empty every
        /// time.
        /// </summary>
        CVKContext _ctx;
        List<VKey> _keys = new List<VKey>();
        // The keys lit by the scanner (their place in _keys) and when, in order.
        readonly List<Tuple<int, DateTime>> _lit = new List<Tuple<int, DateTime>>();
        /// <summary>
        /// Commands reported by the command manager, in order; commands canceled by a recording
        /// never appear here.
        /// </summary>
        readonly List<string> _sent = new List<string>();

        /// <summary>Raises LostFocus, as leaving the field does.</summary>
        static void Leave(Control c)
        {
            // Raise calls the protected OnLostFocus by name; these editors store their values on
            // leave, not on change.
            Raise(c, "OnLostFocus", EventArgs.Empty);
        }

        static void Press(VKey k)
        {
            k.Push();
            k.Release(true);
        }

        /// <summary>
        /// A context whose current keyboard has four keys sending "k0".."k3", scanned by TurboScroll
        /// (fast 150 ms, slow 900 ms, long click 400 ms) with the key highlighter.
        /// </summary>
        void StartScan()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            // A new keyboard is made current, so the scan runs over just these four keys.
            _ctx.CurrentKeyboard = _ctx.Add(new VKeyboard("Scan"));
            for (int i = 0; i < 4; i++)
            {
                VKey k = new VKey();
                _ctx.CurrentKeyboard.DefaultZone.Add(k);
                // Each key sends its own command, so _sent shows which key was pressed.
                k.Current.OnKeyPressedCommands = new[] { "k" + i };
                _keys.Add(k);
            }
            _ctx.PluginManager[HighLighterId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager[TurboId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            IObjectPluginConfig user = _ctx.PluginManager[TurboId].Live.Config.User;
            // Timings are set before AutoStart so the scanner starts with them: 150 ms per forward
            // step, 900 ms per backward step, 400 ms for a long click.
            user["fastSpeed"] = 150;
            user["lowSpeed"] = 900;
            user["longClickDuration"] = 400;
            _ctx.PluginManager.AutoStart(false);
            Service<IKeyHighLighterService>(_ctx, HighLighterId).HighLighted += (s, e) =>
            {
                // Only highlights of a single key are kept. The list is locked because Steps reads
                // it while highlights keep arriving.
                if (e.SelectedKeys.Count == 1) lock (_lit) _lit.Add(Tuple.Create(_keys.IndexOf(e.SelectedKeys[0]), DateTime.Now));
            };
            Service<ICommandManagerService>(_ctx, CommandManagerId).CommandSent += (s, e) => _sent.Add(e.Command);
        }

        /// <summary>Sends a message to the filter of the plugin <paramref name="id"/>.</summary>
        void Message(Guid id, int msg, Keys key = Keys.None)
        {
            // The key code goes in WParam, LParam is zero, and the handle is zero because no
            // window is targeted.
            Message m = System.Windows.Forms.Message.Create(IntPtr.Zero, msg, (IntPtr)(int)key, IntPtr.Zero);
            // The message goes straight to the plugin's PreFilterMessage, bypassing the message
            // loop.
            Service<IMessageFilter>(_ctx, id).PreFilterMessage(ref m);
        }

        /// <summary>
        /// Waits for <paramref name="n"/> more lit keys, then checks that each of them is the
        /// <paramref name="step"/>-th key after the one before and came within the given time after it.
        /// </summary>
        void Steps(int n, int step, int minMs, int maxMs)
        {
            // from is the count before waiting, so the first step is compared with the last
            // highlight already seen; at least one must exist, or _lit[i - 1] fails.
            int from = _lit.Count;
            TestEnv.PumpUntil(() => _lit.Count >= from + n);
            lock (_lit)
                for (int i = from; i < from + n; i++)
                {
                    // The modulo wraps the four keys: with step 3, key 0 is followed by key 3,
                    // then key 2 (3 + 3 = 6, 6 % 4 = 2), one step backward each time.
                    Assert.Equal((_lit[i - 1].Item1 + step) % 4, _lit[i].Item1);
                    Assert.InRange((_lit[i].Item2 - _lit[i - 1].Item2).TotalMilliseconds, minMs, maxMs);
                }
        }

        [Fact]
        public void TheLitKeyRunsForwardASwitchReversesItSlowlyTheNextPressesItAndALongClickRestarts()
        {
            StartScan();
            TestEnv.PumpUntil(() => _lit.Count > 0);
            // After the first highlight, three forward steps must each come within 600 ms, a loose
            // bound for the 150 ms speed.
            Steps(3, 1, 0, 600);

            // The switch key: the scan goes backward, slowly.
            Message(ListenerId, 0x0100, Keys.Space);
            // Two backward steps, each between 800 and 3000 ms for the 900 ms slow speed.
            Steps(2, 3, 800, 3000);

            // The next switch presses the lit key, and the scan runs forward fast again.
            int shown = _lit.Last().Item1;
            // The second switch press must send the command of the key lit at that moment, and
            // only that one.
            Message(ListenerId, 0x0100, Keys.Space);
            Assert.Equal(new[] { "k" + shown }, _sent);
            Steps(2, 1, 0, 600);

            // A long click restarts from the first key: released right after key 1 is lit, key 0 comes next.
            Message(PointerId, 0x0201);
            // Pumping 450 ms holds the press past the 400 ms long-click time.
            TestEnv.Pump(450);
            int held = _lit.Count;
            // The release waits until key 1 is freshly lit, so key 0 coming next can only be the
            // restart, not the ordinary next step, which would be key 2.
            TestEnv.PumpUntil(() => _lit.Count > held && _lit.Last().Item1 == 1);
            Message(PointerId, 0x0202);
            int count = _lit.Count;
            TestEnv.PumpUntil(() => _lit.Count > count);
            // _lit[count] is the first highlight after the release.
            Assert.Equal(0, _lit[count].Item1);
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void TheScanEditorStoresItsSettingsRefusesTooFastSpeedsAndRecordsTheKeyOrder()
        {
            StartScan();
            ICVKPluginConfigAccessor config = _ctx.PluginManager[TurboId].Live.Config;
            PRIVOLIAPluginStub editor = Assert.Single(_ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, TurboId));
            Form window = new Form();
            window.Controls.Add(editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null));
            window.Show();
            Control uc = window.Controls[0].Controls[0];
            // These controls are direct children of the user control and are found through
            // Controls by name.
            NumericUpDown fast = (NumericUpDown)uc.Controls["fastSpeedNumericUpDown"];
            NumericUpDown low = (NumericUpDown)uc.Controls["lowSpeedNumericUpDown"];
            NumericUpDown longClick = (NumericUpDown)uc.Controls["longClickNumericUpDown"];
            ComboBox switchKey = (ComboBox)uc.Controls["keysListComboBox"];
            CheckBox mouse = (CheckBox)uc.Controls["mouseActivatedCheckBox"];
            // The panel opens with the 150 ms set in StartScan.
            Assert.Equal(150, fast.Value);

            fast.Value = 300;
            low.Value = 1200;
            longClick.Value = 700;
            switchKey.SelectedItem = Keys.Enter;
            mouse.Checked = false;
            // Nothing is stored until each control loses focus; the switch key is stored as the
            // Keys value and the mouse flag as a bool.
            foreach (Control c in new Control[] { fast, low, longClick, switchKey, mouse }) Leave(c);
            Assert.Equal(new object[] { 300, 1200, 700, Keys.Enter, false },
                new[] { "fastSpeed", "lowSpeed", "longClickDuration", "KeyContacter", "MouseActivated" }.Select(k => config.User[k]));

            // A speed under the highlighter's time limit is refused with a message: the limit is stored.
            bool warned = false;
            // The timer closes any modal form from inside the dialog's own message loop and
            // records that one appeared; otherwise Leave below would wait on the dialog.
            Timer closer = new Timer { Interval = 50, Enabled = true };
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { warned = true; f.Close(); } };
            low.Value = 60;
            Leave(low);
            closer.Dispose();
            Assert.True(warned);
            // The refused value is replaced by the highlighter's TimeLimit, both in the control
            // and in the config.
            int limit = Service<IKeyHighLighterService>(_ctx, HighLighterId).TimeLimit;
            Assert.Equal(limit, low.Value);
            Assert.Equal(limit, config.User["lowSpeed"]);

            // Recording: the keys pressed get the next indices, their commands are canceled meanwhile.
            Button record = (Button)uc.Controls["recordButton"];
            // The button text changes while recording, which shows the mode is on.
            string text = record.Text;
            record.PerformClick();
            Assert.NotEqual(text, record.Text);
            Press(_keys[2]);
            Press(_keys[0]);
            Assert.Empty(_sent);
            record.PerformClick();
            // Indices follow press order: key 2, pressed first, gets 0 and key 0 gets 1, while
            // keys 1 and 3 get none.
            Assert.Equal(new object[] { 1, null, 0, null }, _keys.Select(k => config[k]["index"]));
            // The keyboard is marked as initialised once recording stops.
            Assert.Equal(true, config[_ctx.CurrentKeyboard]["isInit"]);
            Press(_keys[1]);
            // After recording, a press sends its command again.
            Assert.Equal(new[] { "k1" }, _sent);
            window.Close();
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void OnAFreshStartTheConfigurationWindowRunsTheScanEditorSoThatRecordingIndexesTheKeysPressed()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start();
            // TurboScroll is set to Manual, so recording can only work if choosing it in the form
            // runs its editor.
            _ctx.PluginManager[TurboId].Status = PRIVOLIAPluginStatus.Manual;
            Service<ICommandManagerService>(_ctx, CommandManagerId).CommandSent += (s, e) => _sent.Add(e.Command);
            CVKConfigForm config = new CVKConfigForm(_ctx.PluginManager);
            config.Show();
            ListView list = Field<ListView>(config, "pluginList");
            // ApplicationTests.Choose selects the plugin by id in the form's list.
            ApplicationTests.Choose(list, TurboId);
            Control panel = Field<FlowLayoutPanel>(config, "editorPanels").Controls[0];

            // Recording, the keys pressed get the next indexes and send nothing, while the highlighter shows them.
            Button record = (Button)Descendants(panel).Single(c => c.Name == "recordButton");
            // The record button is nested inside the panel, so it is searched among all
            // descendants.
            record.PerformClick();
            // These are the keys of the keyboard TestEnv.Start makes current; at least three are
            // needed.
            List<VKey> keys = _ctx.CurrentKeyboard.DefaultZone.ToList();
            Press(keys[2]);
            Press(keys[0]);
            // Pumping lets the highlighter show the pressed keys before KeysHighLighted is read.
            TestEnv.Pump(300);
            ICVKPluginConfigAccessor turbo = _ctx.PluginManager[TurboId].Live.Config;
            Assert.Equal(new object[] { 1, null, 0 }, keys.Take(3).Select(k => turbo[k]["index"]));
            Assert.Empty(_sent);
            Assert.Equal(new[] { keys[2], keys[0] }, Service<IKeyHighLighterService>(_ctx, HighLighterId).KeysHighLighted);
            record.PerformClick();

            // Another plugin selected, the old panel is disposed.
            ApplicationTests.Choose(list, RepeaterId);
            // Choosing another plugin must dispose the previous panel.
            Assert.True(panel.IsDisposed);
            config.Close();
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ChoosingTheSkinShowsItsSettingsPanelAndStartsNoEditorThatGivesNone()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start();
            CVKConfigForm config = new CVKConfigForm(_ctx.PluginManager);
            config.Show();
            ListView list = Field<ListView>(config, "pluginList");
            ApplicationTests.Choose(list, SkinId);
            // The visual and basic editors work in their own windows: no panel, not started.
            Assert.False(_ctx.PluginManager[VisualEditorId].Live.IsRunning || _ctx.PluginManager[BasicEditorId].Live.IsRunning);
            // Exactly one panel is shown, and its first child is the skin's own control.
            Control skin = Field<FlowLayoutPanel>(config, "editorPanels").Controls.Cast<Control>().Single().Controls[0];
            Field<NumericUpDown>(skin, "WidthRatioUpDown").Value = 50;
            Field<NumericUpDown>(skin, "HeightRatioUpDown").Value = 35;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Form window = Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == "WindowsSkinForm");
            // Ratios given in percent size the skin window against the primary screen's working
            // area. 50 gives half its width and 35 gives 0.35 of its height, truncated by the
            // cast.
            Assert.Equal(new Size(area.Width / 2, (int)(area.Height * 0.35f)), window.Size);

            // The visual editor set to start automatically is started, with its window.
            ApplicationTests.Choose(list, VisualEditorId);
            // PickStatus sets the selected plugin's status through the form.
            ApplicationTests.PickStatus(config, PRIVOLIAPluginStatus.AutomaticStart);
            Assert.True(_ctx.PluginManager[VisualEditorId].Live.IsRunning);
            config.Close();

            // Exit saves the ratios.
            _ctx.ExitApplication();
            // A new context on the same user reads back what exit saved; the percents are stored
            // as float fractions.
            _ctx = TestEnv.Start(null, false);
            ICVKPluginConfigAccessor saved = _ctx.PluginManager[SkinId].Live.Config;
            Assert.Equal(new object[] { 0.5f, 0.35f }, new[] { saved.User["WidthRatio"], saved.User["HeightRatio"] });
        }

        [Fact]
        public void AHeldKeyRepeatsAfterTheKeyboardDelayUntilReleasedAndNotAfterStop()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            ICVKPluginConfigAccessor config = _ctx.PluginManager[RepeaterId].Live.Config;
            // The keyboard's own settings win over the user's.
            config.User["RepetitionInterval"] = 1000;
            config[_ctx.CurrentKeyboard]["RepetitionInterval"] = 100;
            // With the keyboard's 300 ms delay and 100 ms interval, a 900 ms hold gives a first
            // down at the push, a second one about 300 ms later, then one roughly every 100 ms.
            config[_ctx.CurrentKeyboard]["DelayBeforeRepetition"] = 300;
            _ctx.PluginManager.AutoStart(false);
            VKey key = new VKey();
            _ctx.CurrentKeyboard.DefaultZone.Add(key);
            List<DateTime> downs = new List<DateTime>();
            key.KeyDown += (s, e) => downs.Add(DateTime.Now);

            key.Push();
            TestEnv.Pump(900);
            key.Release(false);
            int count = downs.Count;
            TestEnv.Pump(300);
            // No down may follow the release during the next 300 ms.
            Assert.Equal(count, downs.Count);
            Assert.True(count >= 4, count + " key downs");
            // The bounds are loose to absorb timer jitter: 300 to 650 ms for the delay and 50 to
            // 400 ms for each 100 ms interval.
            Assert.InRange((downs[1] - downs[0]).TotalMilliseconds, 300, 650);
            for (int i = 2; i < count; i++) Assert.InRange((downs[i] - downs[i - 1]).TotalMilliseconds, 50, 400);

            // Stopped, it repeats no key, even on a keyboard made current afterwards.
            _ctx.PluginManager[RepeaterId].Status = PRIVOLIAPluginStatus.Disabled;
            // The repeater is disabled just above, and the new keyboard is made current
            // afterwards.
            _ctx.CurrentKeyboard = _ctx.Add(new VKeyboard("Other"));
            VKey other = new VKey();
            _ctx.CurrentKeyboard.DefaultZone.Add(other);
            int otherDowns = 0;
            other.KeyDown += (s, e) => otherDowns++;
            other.Push();
            TestEnv.Pump(1000);
            other.Release(false);
            // Held for 1000 ms, the key gives only the single down of its push.
            Assert.Equal(1, otherDowns);
            _ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void TheRepeaterStopsWithoutACurrentKeyboard()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            _ctx.PluginManager[SkinId].Status = PRIVOLIAPluginStatus.Disabled;
            _ctx.PluginManager.AutoStart(false);
            // The current keyboard removed, as the basic editor's Remove keyboard does.
            _ctx.Remove(_ctx.CurrentKeyboard.Name);
            // Removing the current keyboard leaves the context without one, and stopping must
            // still leave the repeater not running.
            _ctx.PluginManager.StopAllPlugins();
            Assert.False(_ctx.PluginManager[RepeaterId].Live.IsRunning);
        }

        [Fact]
        public void TheRepeaterEditorPanelsStoreTheThreeSettingsOfTheKeyboardAndOfTheUser()
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start();
            ICVKPluginConfigAccessor config = _ctx.PluginManager[RepeaterId].Live.Config;
            PRIVOLIAPluginStub editor = Assert.Single(_ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, RepeaterId));
            // The same editor makes a panel for each descriptor: the VKeyboard panel writes the
            // current keyboard's settings and the User panel writes the user's.
            foreach (PRIVOLIATypeDescriptor type in new[] { PRIVOLIATypeDescriptor.VKeyboard, PRIVOLIATypeDescriptor.User })
            {
                Control uc = editor.Edition.CreatePanel(type, _ctx.CurrentKeyboard).Controls[0];
                NumericUpDown delay = Field<NumericUpDown>(uc, "RepeatingDelayNumericUpDown");
                NumericUpDown interval = Field<NumericUpDown>(uc, "RepeatingIntervalNumericUpDown");
                delay.Value = 400;
                interval.Value = 150;
                Leave(delay);
                Leave(interval);
                // Choosing "pressed" stores OnKeyDownRepeating as false.
                Field<RadioButton>(uc, "pressedRadioButton").Checked = true;
                // Each pass reads the store that matches its panel's descriptor.
                IObjectPluginConfig stored = type == PRIVOLIATypeDescriptor.User ? config.User : config[_ctx.CurrentKeyboard];
                Assert.Equal(new object[] { 400, 150, false },
                    new[] { "DelayBeforeRepetition", "RepetitionInterval", "OnKeyDownRepeating" }.Select(k => stored[k]));
            }
            _ctx.PluginManager.StopAllPlugins();
        }
    }
}
