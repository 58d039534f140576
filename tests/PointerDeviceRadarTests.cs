using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// Pointer control from the keyboard: the radar plugin of the StandardPlugins
    /// project, discovered from bin/Plugins with the radar command service, the pointer driver,
    /// the keyboard listener, the scroller and the windows skin it runs on. Its keys are pressed
    /// on the "Mouse" keyboard; the switch reaches the listener as a key message of this
    /// program's windows does.
    /// </summary>
    public class PointerDeviceRadarTests : IDisposable
    {
        static readonly Guid RadarId = new Guid("{0BAF307A-7B50-4b5d-84EC-620876E80C7B}");
        static readonly Guid SkinId = new Guid("{28DA9022-E77C-41e6-807C-85119B07E70B}");
        static readonly Guid ScrollerId = new Guid("{94B4D3F2-EDDB-4a91-9740-D8FA6926643E}");
        static readonly Guid PointerId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid ListenerId = new Guid("{3B78EE16-16BE-458D-A249-C4724724B182}");

        CVKContext _ctx;
        string _previous;

        /// <summary>
        /// The radar started on the default context as the configuration window starts it, after the
        /// skin; the "Mouse" keyboard is made current.
        /// </summary>
        VKeyboard Start(bool scroller = true)
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start();
            _previous = _ctx.CurrentKeyboard.Name;
            if (!scroller) _ctx.PluginManager[ScrollerId].Status = PRIVOLIAPluginStatus.Disabled;
            _ctx.PluginManager[RadarId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(true);
            return _ctx.CurrentKeyboard = _ctx["Mouse"];
        }

        public void Dispose()
        {
            _ctx.PluginManager.StopAllPlugins();
        }

        T Service<T>(Guid id)
        {
            return (T)((ICVKLiveEditedPluginProxy)_ctx.PluginManager[id].Live).Instance;
        }

        Form RadarForm
        {
            get { return (Form)Service<object>(RadarId).GetType().GetField("_radarForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Service<object>(RadarId)); }
        }

        /// <summary>The key of the Mouse keyboard's zone "Mouse<paramref name="zone"/>" at <paramref name="index"/>, pressed.</summary>
        void Press(string zone, int index)
        {
            VKey k = _ctx["Mouse"].Zones.Single(z => z.Name == "Mouse" + zone)[index];
            k.Push();
            k.Release(true);
        }

        /// <summary>A key going down in a window of the program, as the listener hears it.</summary>
        void PressKey(Keys key)
        {
            Message m = Message.Create(IntPtr.Zero, 0x0100 /* WM_KEYDOWN */, (IntPtr)(int)key, IntPtr.Zero);
            Service<IMessageFilter>(ListenerId).PreFilterMessage(ref m);
        }

        /// <summary>The presses handed by the pointer driver to the input stand-in, as "Left down".</summary>
        IList Recorded
        {
            get { return (IList)Service<object>(PointerId).GetType().Assembly.GetType("PRIVOLIA.StandardPlugins.InputSimulator").GetField("Recorded").GetValue(null); }
        }

        string[] RecordedSince(int from)
        {
            return Recorded.Cast<dynamic>().Skip(from).Select(r => (string)(r.Button + (r.Down ? " down" : " up"))).ToArray();
        }

        /// <summary>Pumps until the cursor has left <paramref name="from"/> by more than <paramref name="distance"/> px, and returns where it is.</summary>
        static Point TravelFrom(Point from, int distance)
        {
            TestEnv.PumpUntil(() => Math.Abs(Cursor.Position.X - from.X) + Math.Abs(Cursor.Position.Y - from.Y) > distance);
            return Cursor.Position;
        }

        [Fact]
        public void TheMouseKeyboardHasItsZonesAndSkinImagesFitsItsWindowAndBackReturnsToThePreviousKeyboard()
        {
            VKeyboard mouse = Start();
            Assert.Equal(new[] { 6, 9 }, new[] { "MouseAction", "MouseMove" }.Select(n => mouse.Zones.Single(z => z.Name == n).Count));
            Assert.Equal(300, mouse.CurrentLayout.Height);
            ICVKPluginConfigAccessor skin = _ctx.PluginManager[SkinId].Live.Config;
            Assert.All(mouse.Zones.SelectMany(z => z.Cast<VKey>()), k => Assert.IsAssignableFrom<Image>(skin[k.Current.CurrentLayout]["UpImage"]));
            Assert.IsAssignableFrom<Image>(skin[mouse.CurrentLayout]["BackgroundImage"]);

            // Shown the first time at zoom 1: 210 x 300, the Back key inside it.
            VKey back = Assert.Single(mouse.DefaultZone.Cast<VKey>());
            Form window = TestEnv.Field<Form>(Service<object>(SkinId), "_wsForm");
            Assert.Equal(new Size(210, 300), window.ClientSize);
            Control backControl = TestEnv.Descendants(window).OfType<KeyRenderer>().Single(r => r.Key == back);
            Assert.True(window.RectangleToScreen(window.ClientRectangle).Contains(backControl.RectangleToScreen(backControl.ClientRectangle)));
            back.Push();
            back.Release(true);
            Assert.Equal(_previous, _ctx.CurrentKeyboard.Name);
        }

        [Fact]
        public void WithoutTheOptionalScrollerTheMouseKeyboardIsBuiltWhole()
        {
            VKeyboard mouse = Start(false);
            Assert.Equal(new[] { 6, 9, 1 }, new[] { "MouseAction", "MouseMove", "" }.Select(n => mouse.Zones.Single(z => z.Name == n).Count));

            // Moves and radar sessions run without it too.
            Point start = Cursor.Position = new Point(100, 100);
            Press("Move", 5);
            TravelFrom(start, 30);
            PressKey(Keys.A);
            Press("Action", 0);
            Assert.True(RadarForm.Visible);
            PressKey(Keys.Space);
            PressKey(Keys.Space);
            Assert.False(RadarForm.Visible);
        }

        [Fact]
        public void AMoveKeyStepsTheCursorUntilTheNextPressAndTheCentreKeyCentresIt()
        {
            Start();
            Point start = Cursor.Position = new Point(100, 100);
            Press("Move", 5); // Move"R"
            Point p = TravelFrom(start, 30);
            Assert.Equal(100, p.Y);
            Assert.Equal(0, (p.X - 100) % 10);
            PressKey(Keys.A);
            p = Cursor.Position;
            TestEnv.Pump(150);
            Assert.Equal(p, Cursor.Position);

            Press("Move", 4); // Move"C"
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            TestEnv.PumpUntil(() => Cursor.Position == new Point(screen.Width / 2, screen.Height / 2));
            PressKey(Keys.A);
        }

        [Fact]
        public void TheRadarLineTurnsAndTheCrossCyclesThenTheCursorTravelsTheChosenDirectionUntilTheNextPress()
        {
            Start();
            Form overlay = RadarForm;
            int refreshed = 0;
            overlay.Invalidated += (s, e) => refreshed++;

            // Fixed at once, the line still points right from the cursor.
            Point start = Cursor.Position = new Point(200, 150);
            Press("Action", 0); // Action"Radar"
            Assert.True(overlay.Visible);
            Assert.Equal(Point.Empty, overlay.PointToScreen(Point.Empty));
            PressKey(Keys.Space);
            Point p = TravelFrom(start, 40);
            Assert.True(p.X > 240 && p.Y == 150, p.ToString());
            PressKey(Keys.Space);
            Assert.False(overlay.Visible);
            p = Cursor.Position;
            TestEnv.Pump(100);
            Assert.Equal(p, Cursor.Position);

            // Fixed once the line has turned a while, it points down the right edge.
            Cursor.Position = start;
            Press("Action", 0);
            refreshed = 0;
            TestEnv.PumpUntil(() => refreshed >= 15);
            PressKey(Keys.Space);
            p = TravelFrom(start, 40);
            Assert.True(p.X > 200 && p.Y > 150, p.ToString());
            PressKey(Keys.Space);

            // The cross turns right, down, left, up: fixed on its third arm, the cursor goes left.
            Cursor.Position = start;
            Press("Action", 1); // Action"Cross"
            refreshed = 0;
            TestEnv.PumpUntil(() => refreshed >= 3);
            PressKey(Keys.Space);
            p = TravelFrom(start, 40);
            Assert.True(p.X < 160 && p.Y == 150, p.ToString());
            PressKey(Keys.Space);
            Assert.False(overlay.Visible);
        }

        [Fact]
        public void ClicksAndDragReachThePointerDriverAndARadarSessionSuspendsTheScroller()
        {
            Start();
            int from = Recorded.Count;
            Press("Action", 3); // Click
            Press("Action", 4); // DoubleClick
            Press("Action", 5); // RightClick
            Press("Action", 2); // Drag: holds the button...
            Assert.Equal(new[] { "Left down", "Left up", "Left down", "Left up", "Left down", "Left up", "Right down", "Right up", "Left down" }, RecordedSince(from));
            Press("Action", 2); // ...and releases it.
            Assert.Equal(new[] { "Left up" }, RecordedSince(from + 9));

            IScrollerService scroller = Service<IScrollerService>(ScrollerId);
            Press("Action", 0);
            Assert.False(scroller.Enabled);
            PressKey(Keys.Space);
            PressKey(Keys.Space);
            Assert.True(scroller.Enabled);
        }

        [Fact]
        public void TheSettingsPanelStoresTheSettingsThatTheRadarUsesAtItsNextStart()
        {
            Start();
            PRIVOLIAPluginStub editor = Assert.Single(_ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, RadarId));
            Control panel = editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null);
            Func<string, NumericUpDown> number = name => (NumericUpDown)panel.Controls.Find(name, true)[0];
            Assert.Equal(Color.Red, ((PictureBox)panel.Controls.Find("pictureBox_Color", true)[0]).BackColor);
            Assert.Equal(5.0m, number("dragAndDropUpDown").Value);
            number("arrowUpDown").Value = 25;
            number("mouseSpeedUpDown").Value = 30;
            number("dragAndDropUpDown").Value = 0.3m;
            ((CheckBox)panel.Controls.Find("dragAndDropCheckBox", true)[0]).Checked = true;
            TextBox key = (TextBox)panel.Controls.Find("defineKeyTextBox", true)[0];
            TestEnv.Raise(key, "OnKeyDown", new KeyEventArgs(Keys.F2));
            Assert.Equal("F2", key.Text);
            ICVKPluginConfigAccessor config = _ctx.PluginManager[RadarId].Live.Config;
            Assert.Equal(new object[] { 25, 30, 3, CheckState.Checked, Keys.F2 },
                new[] { "arrowMove", "mouseSpeed", "dragAndDropInterval", "dragAndDropCheck", "defineKey" }.Select(k => config.User[k]));

            _ctx.PluginManager[RadarId].Status = PRIVOLIAPluginStatus.Disabled;
            _ctx.PluginManager[RadarId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(true);

            // Steps of 25 px.
            Point start = Cursor.Position = new Point(100, 100);
            Press("Move", 5);
            Point p = TravelFrom(start, 30);
            Assert.Equal(0, (p.X - 100) % 25);
            PressKey(Keys.A);

            // The drag releases the button by itself after three common timer ticks.
            int from = Recorded.Count;
            Press("Action", 2);
            Assert.Equal(new[] { "Left down" }, RecordedSince(from));
            TestEnv.PumpUntil(() => Recorded.Count == from + 2);
            Assert.Equal("Left up", RecordedSince(from)[1]);

            // F2 is the switch now, Space no longer.
            Cursor.Position = start;
            Press("Action", 0);
            PressKey(Keys.Space);
            TestEnv.Pump(100);
            Assert.Equal(start, Cursor.Position);
            PressKey(Keys.F2);
            TravelFrom(start, 40);
            PressKey(Keys.F2);
            Assert.False(RadarForm.Visible);
        }
    }
}
