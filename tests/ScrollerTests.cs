using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// Switch scanning by zones: the scroller plugin of the StandardPlugins project,
    /// discovered from bin/Plugins with the highlighter, common timer, keyboard listener and
    /// pointer driver it runs on, and its editor's panels. The switch reaches the listener and the
    /// driver as the messages of this program's windows do.
    /// </summary>
    public class ScrollerTests : IDisposable
    {
        static readonly Guid ScrollerId = new Guid("{94B4D3F2-EDDB-4a91-9740-D8FA6926643E}");
        static readonly Guid HighLighterId = new Guid("{EA7CC31E-53EF-4F76-A33C-EBFF552D372A}");
        static readonly Guid PointerId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid ListenerId = new Guid("{3B78EE16-16BE-458D-A249-C4724724B182}");
        static readonly Guid TimerId = new Guid("{C8E90716-7541-4B87-91D2-2BC5145B2157}");
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");

        CVKContext _ctx;
        IScrollerService _scroller;
        /// <summary>The labels of the keys lit at each highlight, "a b" for a zone of keys a and b.</summary>
        List<string> _lit = new List<string>();

        /// <summary>
        /// A context whose keyboard "Scan" has the zones Z1 (keys a, b), Z2 (key h, hidden) and
        /// Z3 (key c), a key sending <c>scanned "label"</c> when pressed; the scroller runs on it.
        /// </summary>
        CVKContext Start()
        {
            string path = TestEnv.TempFile("scan.xml");
            File.WriteAllText(path, "<CVKContext><Keyboards><Keyboard Name=\"Scan\" Selected=\"true\" Modes=\"\"><Zones>"
                + Zone("Z1", "a", "b") + Zone("Z2", "h") + Zone("Z3", "c")
                + "</Zones><Layouts Current=\"\"><Layout Name=\"\" Width=\"300\" Height=\"100\"><LayoutZone Name=\"Z2\">"
                + "<KeyLayout Index=\"0\"><ActualKeyLayout Mode=\"\" X=\"0\" Y=\"0\" W=\"40\" H=\"40\" Visible=\"false\" /></KeyLayout>"
                + "</LayoutZone></Layout></Layouts></Keyboard></Keyboards></CVKContext>");
            TestEnv.NewUser();
            _ctx = TestEnv.Start(path, false);
            _ctx.PluginManager[ScrollerId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(false);
            _scroller = Service<IScrollerService>(ScrollerId);
            Service<IKeyHighLighterService>(HighLighterId).HighLighted += (s, e) => _lit.Add(string.Join(" ", e.SelectedKeys.Select(k => k.Current.UpLabel)));
            return _ctx;
        }

        static string Zone(string name, params string[] labels)
        {
            return "<Zone Name=\"" + name + "\"><Keys>" + string.Concat(labels.Select(l => "<Key><ActualKeys><ActualKey Mode=\"\" UpLabel=\"" + l
                + "\" DownLabel=\"" + l + "\"><OnKeyPressed><Command>scanned \"" + l + "\"</Command></OnKeyPressed></ActualKey></ActualKeys></Key>"))
                + "</Keys></Zone>";
        }

        public void Dispose()
        {
            _ctx.PluginManager.StopAllPlugins();
        }

        T Service<T>(Guid id)
        {
            return (T)((ICVKLiveEditedPluginProxy)_ctx.PluginManager[id].Live).Instance;
        }

        ICVKPluginConfigAccessor Config
        {
            get { return _ctx.PluginManager[ScrollerId].Live.Config; }
        }

        string Last
        {
            get { return _lit.LastOrDefault(); }
        }

        /// <summary>The switch key, as the listener hears it in a window of the program; returns whether it went no further.</summary>
        bool PressKey(Keys key = Keys.Space)
        {
            Message m = Message.Create(IntPtr.Zero, 0x0100 /* WM_KEYDOWN */, (IntPtr)(int)key, IntPtr.Zero);
            return Service<IMessageFilter>(ListenerId).PreFilterMessage(ref m);
        }

        /// <summary>The left button going down or up in a window of the program.</summary>
        void Button(bool down)
        {
            Message m = Message.Create(IntPtr.Zero, down ? 0x0201 : 0x0202, IntPtr.Zero, IntPtr.Zero);
            Service<IMessageFilter>(PointerId).PreFilterMessage(ref m);
        }

        /// <summary>Pumps until <paramref name="count"/> more highlights, and returns them.</summary>
        string[] Next(int count)
        {
            int from = _lit.Count;
            TestEnv.PumpUntil(() => _lit.Count >= from + count);
            return _lit.Skip(from).ToArray();
        }

        [Fact]
        public void TicksLightZonesThenTheChosenZonesKeysAndTheSwitchPressesTheLitKey()
        {
            Start();
            List<string> sent = new List<string>();
            Service<ICommandManagerService>(CommandManagerId).CommandSent += (s, e) => sent.Add(e.Command);

            // The zone with only a hidden key and the empty default zone are passed over.
            Assert.Equal(new[] { "a b", "c", "a b", "c" }, Next(4));
            TestEnv.PumpUntil(() => Last == "a b");
            Assert.True(PressKey());
            Assert.Equal("a", Last);
            Assert.Equal(new[] { "b" }, Next(1));
            PressKey();
            Assert.Equal(new[] { "scanned \"b\"" }, sent);
            Assert.Equal("a b", Last);

            // After one pass over the keys (LoopTimesNumber) the scan returns to the zones...
            PressKey();
            Assert.Equal(new[] { "b", "a b", "c" }, Next(3));
            // ... unless the zone captures it.
            _scroller.SetScrollCaptureState(_ctx.CurrentKeyboard.Zones.Single(z => z.Name == "Z1"), true);
            TestEnv.PumpUntil(() => Last == "a b");
            PressKey();
            Assert.Equal(new[] { "b", "a", "b", "a" }, Next(4));
            PressKey();
            Assert.Equal("scanned \"a\"", sent.Last());
            Assert.Equal("a", Last);
            Assert.Equal(new[] { "b", "a" }, Next(2));
        }

        [Fact]
        public void DisabledTheScanStopsUntilResumedAndAKeyboardChangeRestartsOnTheNewKeyboard()
        {
            Start();
            TestEnv.PumpUntil(() => Last == "a b");
            _scroller.Enabled = false;
            int count = _lit.Count;
            Assert.False(PressKey());
            TestEnv.Pump(400);
            Assert.Equal(count, _lit.Count);

            // Resumed, it lights again where it stood and goes on.
            _scroller.Resume();
            Assert.True(_scroller.Enabled);
            Assert.Equal(new[] { "a b" }, _lit.Skip(count));
            Assert.Equal(new[] { "c" }, Next(1));

            VKeyboard other = _ctx.Add(new VKeyboard("Other"));
            foreach (string zone in new[] { "X", "Y" })
            {
                VKey k = new VKey();
                other.FindOrCreateZone(zone).Add(k);
                k.Current.UpLabel = zone.ToLower();
            }
            TestEnv.PumpUntil(() => Last == "a b");
            PressKey();
            _ctx.CurrentKeyboard = other;
            Assert.Equal(new[] { "x", "y", "x" }, Next(3));
        }

        [Fact]
        public void WithoutACurrentKeyboardTheSwitchEntersNothingUntilAKeyboardIsCurrentAgain()
        {
            Start();
            TestEnv.PumpUntil(() => Last == "a b");
            _ctx.Remove("Scan");
            Assert.Null(_ctx["Scan"]);
            TestEnv.Pump(300);
            Assert.True(PressKey());

            VKeyboard other = _ctx.Add(new VKeyboard("Other"));
            VKey x = new VKey();
            other.FindOrCreateZone("X").Add(x);
            x.Current.UpLabel = "x";
            _ctx.CurrentKeyboard = other;
            // The switch before the first step on it enters nothing either.
            Assert.True(PressKey());
            TestEnv.PumpUntil(() => Last == "x");
        }

        [Fact]
        public void TheFirstKeyOfAZoneStaysLitAndALongPointerInputLeavesACaptureZone()
        {
            Start();
            Config.User["ListenMouse"] = true;
            Config.User["ListenKey"] = false;
            Config.User["FirstKeyTicksDelay"] = 3;
            _scroller.SetScrollCaptureState(_ctx.CurrentKeyboard.Zones.Single(z => z.Name == "Z1"), true);
            int ticks = 0;
            Service<ICVKCommonTimer>(TimerId).Tick += (s, e) => ticks++;

            // The switch key is now a key as any other.
            TestEnv.PumpUntil(() => Last == "a b");
            Assert.False(PressKey());
            Assert.Equal("a b", Last);

            Button(true);
            Button(false);
            Assert.Equal("a", Last);
            ticks = 0;
            Assert.Equal(new[] { "b" }, Next(1));
            Assert.Equal(3, ticks);

            // Held 10 ticks (LongInputDurationRatio), the button leaves the zone.
            Button(true);
            TestEnv.PumpUntil(() => ticks >= 13);
            Button(false);
            Assert.Equal("a b", Last);
            Assert.Equal(new[] { "c" }, Next(1));
        }

        [Fact]
        public void TheEditorsPanelsStoreTheSettingsAndAZonesCaptureState()
        {
            Start();
            PRIVOLIAPluginStub editor = _ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, ScrollerId).Single();
            Panel user = editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null);
            List<Control> controls = user.Controls[0].Controls.Cast<Control>().ToList();
            CheckBox[] boxes = controls.OfType<CheckBox>().ToArray();
            NumericUpDown[] numbers = controls.OfType<NumericUpDown>().ToArray();
            ComboBox key = controls.OfType<ComboBox>().Single();
            // Enabled, ListenKey (with KeyContacter), ListenMouse; the defaults are shown.
            Assert.Equal(new[] { true, true, false }, boxes.Select(b => b.Checked));
            Assert.Equal(Keys.Space, key.SelectedItem);
            Assert.Equal(new decimal[] { 1, 10, 1 }, numbers.Select(n => n.Value));

            boxes[0].Checked = false;
            boxes[1].Checked = false;
            boxes[2].Checked = true;
            key.SelectedItem = Keys.Enter;
            numbers[0].Value = 2;
            numbers[1].Value = 20;
            numbers[2].Value = 4;
            string[] names = { "Enabled", "ListenKey", "ListenMouse", "KeyContacter", "LoopTimesNumber", "LongInputDurationRatio", "FirstKeyTicksDelay" };
            Assert.Equal(new object[] { false, false, true, Keys.Enter, 2, 20, 4 }, names.Select(n => Config.User[n]));

            VKeyboardZone z3 = _ctx.CurrentKeyboard.Zones.Single(z => z.Name == "Z3");
            _scroller.SetScrollCaptureState(z3, true);
            CheckBox capture = editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.VKeyboardZone, z3).Controls[0].Controls.OfType<CheckBox>().Single();
            Assert.True(capture.Checked);
            capture.Checked = false;
            Assert.False((bool)Config[z3]["ScrollCaptureZone"]);
        }
    }
}
