/*
 * Tests the shared input services by starting a fresh context with chosen plugins set to start
 * automatically, then driving them the way a user would: from a worker thread, through X events
 * posted to a real form, or through plugin status changes. Start stores the context in _ctx so
 * that Dispose, which xUnit calls after each test on its own instance, can stop every plugin.
 * NewForm puts a form at a fixed screen spot, and Send posts a press and its matching release to
 * that form's window. Each test pumps until its condition holds and then asserts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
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
    /// The shared input services of the StandardPlugins project, discovered from
    /// bin/Plugins: the key highlighter (drawn by the windows skin), the pointer device driver, the keyboard listener, and the
    /// common timer as the common timer window shows it. Clicks and keys reach this
    /// program's windows through the X server, as a user's do.
    /// </summary>
    public class InputServicesTests : IDisposable
    {
        static readonly Guid HighLighterId = new Guid("{EA7CC31E-53EF-4F76-A33C-EBFF552D372A}");
        static readonly Guid PointerId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid ListenerId = new Guid("{3B78EE16-16BE-458D-A249-C4724724B182}");
        static readonly Guid TimerId = new Guid("{C8E90716-7541-4B87-91D2-2BC5145B2157}");
        static readonly Guid TimerWindowId = new Guid("{62C9697A-95A1-475e-AFDE-1094B018382A}");
        static readonly Guid SendKeyId = new Guid("{214161EF-DFDE-4785-94B0-2334599DB99A}");

        /// <summary>
        /// Dispose reads this field, so every test must set it, through Start or directly as the
        /// timer window test does.
        /// </summary>
        CVKContext _ctx;

        /// <summary>A context whose <paramref name="started"/> plugins start with the automatic ones.</summary>
        CVKContext Start(params Guid[] started)
        {
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            // Setting the status before AutoStart makes these plugins start in the same pass as
            // the plugins that already start automatically.
            foreach (Guid id in started) _ctx.PluginManager[id].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(false);
            return _ctx;
        }

        public void Dispose()
        {
            _ctx.PluginManager.StopAllPlugins();
        }

        static Form NewForm(params Control[] controls)
        {
            Form f = new Form();
            // Without Manual, Windows Forms ignores Location and picks its own spot, and the
            // client-to-screen points the tests expect would move.
            f.StartPosition = FormStartPosition.Manual;
            f.Location = new Point(100, 100);
            f.Controls.AddRange(controls);
            f.Show();
            TestEnv.Pump();
            return f;
        }

        /// <summary>The key renderers inside a control.</summary>
        static IEnumerable<KeyRenderer> Renderers(Control c)
        {
            // Recursive walk: for each child, the renderers nested inside it come first, then the
            // child itself if it is a KeyRenderer. The empty array lets other controls add
            // nothing.
            return c.Controls.Cast<Control>().SelectMany(x => Renderers(x).Concat(x is KeyRenderer ? new[] { (KeyRenderer)x } : new KeyRenderer[0]));
        }

        /// <summary>
        /// These are X11 core event type codes. Each release code is its press code plus one, and
        /// Send relies on that.
        /// </summary>
        const int KeyPress = 2, KeyRelease = 3, ButtonPress = 4, ButtonRelease = 5;

        /// <summary>
        /// Sends X input events to the window of <paramref name="f"/>: a button (1 left, 3 right)
        /// pressed then released at <paramref name="client"/>, or a key given by its keysym.
        /// </summary>
        static void Send(Form f, int down, uint button, Point client, uint keysym = 0)
        {
            // A new display connection is opened for each call and closed at the end, so calls
            // share no display state.
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            Point screen = f.PointToScreen(client);
            // Key events carry a keycode, which the server's keyboard mapping derives from the
            // keysym. Latin-1 keysyms equal their character codes, so 'a' passes 0x61. Pointer
            // events carry the button number instead.
            uint detail = keysym != 0 ? XKeysymToKeycode(d, (IntPtr)keysym) : button;
            // The event types are down and then down+1, so every press is followed by its release.
            foreach (int type in new[] { down, down + 1 })
            {
                // On a ButtonRelease the state has the button's mask bit set, because the button
                // was down before the event. Button 1 gives 0x100 and button 3 gives 0x400.
                // Presses and key events carry 0.
                XInputEvent e = new XInputEvent { type = type, display = d, window = f.Handle, root = XDefaultRootWindow(d),
                    x = client.X, y = client.Y, x_root = screen.X, y_root = screen.Y, detail = detail, same_screen = 1,
                    state = type == ButtonRelease ? 0x100u << (int)(button - 1) : 0 };
                // With an empty event mask, the event goes to the client that created the window,
                // which is this process.
                XSendEvent(d, f.Handle, false, IntPtr.Zero, ref e);
            }
            XCloseDisplay(d);
        }

        [Fact]
        public void KeysHighlightedFromAWorkerThreadArriveOnTheUiThread()
        {
            CVKContext ctx = Start(HighLighterId);
            IKeyHighLighterService highLighter = Service<IKeyHighLighterService>(ctx, HighLighterId);
            List<VKey> keys = ctx.CurrentKeyboard.DefaultZone.Take(2).ToList();
            IList<VKey> got = null;
            int thread = 0;
            // Records the keys and the id of the thread the event was raised on. The assertions
            // below need both.
            highLighter.HighLighted += (s, e) => { got = e.SelectedKeys; thread = Thread.CurrentThread.ManagedThreadId; };

            // The highlight is requested from a worker thread. The test then requires the event to
            // arrive on the test's own thread.
            new Thread(() => highLighter.SetKeysToHighlight(keys)).Start();
            TestEnv.PumpUntil(() => got != null);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
            Assert.Equal(keys, got);
            Assert.Equal(keys, highLighter.KeysHighLighted);

            // The keyboard window shows these keys, and only these, with their highlighted image.
            List<KeyRenderer> drawn = Application.OpenForms.Cast<Form>().SelectMany(Renderers).Where(r => ctx.CurrentKeyboard.DefaultZone.Contains(r.Key)).ToList();
            // There must be more drawn keys than highlighted ones: with two keys highlighted, at
            // least three renderers. This makes sure the next check also sees keys that are not
            // highlighted.
            Assert.True(drawn.Count > keys.Count);
            Assert.True(new HashSet<VKey>(drawn.Where(r => r.Image == r.KeyDownImage).Select(r => r.Key)).SetEquals(keys));
        }

        [Fact]
        public void ClicksOnAWindowAreReportedAndSimulatedClicksReachTheStandIn()
        {
            CVKContext ctx = Start();
            IPointerDeviceDriver driver = Service<IPointerDeviceDriver>(ctx, PointerId);
            List<string> seen = new List<string>();
            // Each event becomes "down Left x,y extra". The expected strings show left clicks
            // carry no extra text and right clicks carry "Right".
            driver.PointerButtonDown += (s, e) => seen.Add("down " + e.ButtonInfo + " " + e.X + "," + e.Y + " " + e.ExtraInfo);
            driver.PointerButtonUp += (s, e) => seen.Add("up " + e.ButtonInfo + " " + e.X + "," + e.Y + " " + e.ExtraInfo);
            using (Form f = NewForm())
            {
                // The cursor is where the user clicks.
                Cursor.Position = f.PointToScreen(new Point(20, 30));
                TestEnv.Pump();
                // Each Send posts a press and a release, so two calls give the four events awaited
                // below.
                Send(f, ButtonPress, 1, new Point(20, 30));
                Send(f, ButtonPress, 3, new Point(20, 30));
                TestEnv.PumpUntil(() => seen.Count == 4);
                Point p = f.PointToScreen(new Point(20, 30));
                string at = " " + p.X + "," + p.Y + " ";
                // The reported positions are screen coordinates, not the client point (20,30) that
                // was clicked.
                Assert.Equal(new[] { "down Left" + at, "up Left" + at, "down Right" + at + "Right", "up Right" + at + "Right" }, seen);
            }

            // Simulated clicks take the current cursor position, which appears in the record as
            // Point's text form {X=40,Y=50}.
            Cursor.Position = new Point(40, 50);
            driver.SimulateButtonDown(ButtonInfo.Right, "Right");
            driver.SimulateButtonUp(ButtonInfo.Right, "Right");
            // Reads the static Recorded list of InputSimulator from the driver's own assembly by
            // reflection. Only the last two entries are compared, so entries added earlier in the
            // run do not matter.
            IList recorded = (IList)driver.GetType().Assembly.GetType("PRIVOLIA.StandardPlugins.InputSimulator").GetField("Recorded").GetValue(null);
            Assert.Equal(new[] { "Right True {X=40,Y=50}", "Right False {X=40,Y=50}" },
                recorded.Cast<dynamic>().Skip(recorded.Count - 2).Select(r => (string)(r.Button + " " + r.Down + " " + r.Position)));
        }

        [Fact]
        public void KeysPressedInAWindowAreReportedAndACanceledKeyGoesNoFurther()
        {
            CVKContext ctx = Start();
            IKeyboardListenerService listener = Service<IKeyboardListenerService>(ctx, ListenerId);
            List<Keys> seen = new List<Keys>();
            // Only A is canceled. B passes on to the focused text box.
            listener.KeyDown += (s, e) => { seen.Add(e.KeyCode); e.Cancel = e.KeyCode == Keys.A; };
            TextBox box = new TextBox();
            using (Form f = NewForm(box))
            {
                box.Focus();
                // The lowercase 'a' keysym is reported as Keys.A.
                Send(f, KeyPress, 0, Point.Empty, 'a');
                Send(f, KeyPress, 0, Point.Empty, 'b');
                TestEnv.PumpUntil(() => seen.Count == 2);
                // The extra pump after both reports lets the B keystroke reach the text box before
                // its Text is read.
                TestEnv.Pump();
                Assert.Equal("A,B", string.Join(",", seen));
                // The box holds only "b" because the canceled A never reached it.
                Assert.Equal("b", box.Text);
            }
        }

        [Fact]
        public void TheCommonTimerWindowFollowsTheTimerAndTheSendKeyHandler()
        {
            // The context is built here instead of through Start because the send key handler must
            // be disabled before the first automatic start. _ctx is still set, so Dispose works.
            TestEnv.NewUser();
            _ctx = TestEnv.Start(null, false);
            _ctx.PluginManager[SendKeyId].Status = PRIVOLIAPluginStatus.Disabled;
            _ctx.PluginManager[TimerWindowId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(false);

            // Shown, titled from its resource, another colour at each tick.
            Form w = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Common timer window");
            Assert.True(w.Visible);
            List<Color> colours = new List<Color>();
            w.BackColorChanged += (s, e) => colours.Add(w.BackColor);
            TestEnv.PumpUntil(() => colours.Count >= 3);
            // All collected colours must differ: at least three ticks, none repeating a colour.
            Assert.Equal(colours.Count, colours.Distinct().Count());

            int left = w.Left;
            _ctx.PluginManager[SendKeyId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            _ctx.PluginManager.AutoStart(true);
            // Enabling the send key handler and starting it with AutoStart(true) moves the window
            // 50 pixels to the right.
            Assert.Equal(left + 50, w.Left);

            _ctx.PluginManager[TimerId].Status = PRIVOLIAPluginStatus.Disabled;
            // Once the timer is disabled, the window ends on pink and stays shown and undisposed.
            Assert.Equal(Color.Pink, colours.Last());
            Assert.True(w.Visible && !w.IsDisposed);
        }
    }
}
