using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Basic;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// What a key press does: the command manager, the send-key and keyboard-change
    /// handlers and the command blackboard of the StandardPlugins project, discovered from bin/Plugins
    /// and started on the default context; then the command parser's error paths.
    /// </summary>
    public class CommandTests
    {
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");
        static readonly Guid BlackboardId = new Guid("{39A9C9E1-82A3-49ab-B59C-B661E2F64810}");

        static CVKContext Start()
        {
            TestEnv.NewUser();
            return TestEnv.Start();
        }

        /// <summary>A key added to the keyboard's default zone, sending <paramref name="pressed"/> when pressed.</summary>
        static VKey AddKey(VKeyboard kb, params string[] pressed)
        {
            VKey k = new VKey();
            kb.DefaultZone.Add(k);
            k.Current.OnKeyPressedCommands = pressed;
            return k;
        }

        static void Press(VKey k)
        {
            k.Push();
            k.Release(true);
        }

        [Fact]
        public void PressSendsTheCommandsOfTheCurrentKeyboardUnlessCanceled()
        {
            CVKContext ctx = Start();
            VKey key = AddKey(ctx.CurrentKeyboard, "c3", "c4");
            key.Current.OnKeyDownCommands = new[] { "c1" };
            key.Current.OnKeyUpCommands = new[] { "c2" };
            ICommandManagerService manager = Service<ICommandManagerService>(ctx, CommandManagerId);
            List<string> sent = new List<string>();
            manager.CommandSending += (s, e) => e.Canceled = e.Command == "c2";
            manager.CommandSent += (s, e) => sent.Add(e.Command);

            Press(key);
            Assert.Equal(new[] { "c1", "c3", "c4" }, sent);

            // The manager follows the current keyboard: the old one's keys are no longer heard.
            VKeyboard other = ctx.Add(new VKeyboard("Other"));
            ctx.CurrentKeyboard = other;
            sent.Clear();
            Press(key);
            Press(AddKey(other, "o1"));
            Assert.Equal(new[] { "o1" }, sent);
            ctx.PluginManager.StopAllPlugins();
        }

        [DllImport("libX11")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11")] static extern IntPtr XGetWMHints(IntPtr display, IntPtr w);
        [DllImport("libX11")] static extern int XSetInputFocus(IntPtr display, IntPtr w, int revertTo, IntPtr time);
        [DllImport("libX11")] static extern int XFree(IntPtr data);

        [Fact]
        public void LetterKeyOfTheDefaultContextTypesIntoTheFocusedTextBox()
        {
            CVKContext ctx = Start();
            CVKFormBase keyboard = Application.OpenForms.OfType<CVKFormBase>().Last();
            using (Form f = new Form())
            {
                TextBox box = new TextBox();
                f.Controls.Add(box);
                f.Show();
                TestEnv.Pump();
                // The keyboard window asks the window manager for no input focus: the hints of the X
                // window around its client window hold a false input field (XWMHints: long flags, Bool input).
                IntPtr d = XOpenDisplay(IntPtr.Zero), root, window, children;
                int count;
                XQueryTree(d, keyboard.Handle, out root, out window, out children, out count);
                XFree(children);
                IntPtr hints = XGetWMHints(d, window);
                Assert.Equal(0, Marshal.ReadInt32(hints, IntPtr.Size));
                XFree(hints);
                // Xvfb runs no window manager: the form gets the X input focus as a click on it would
                // give it, and Mono's SendKeys types into the window that has it.
                XSetInputFocus(d, f.Handle, 2 /* RevertToParent */, IntPtr.Zero);
                XCloseDisplay(d);
                box.Focus();
                TestEnv.Pump();

                foreach (string label in new[] { "A", "B", "C" })
                {
                    KeyRenderer key = Descendants(keyboard).OfType<KeyRenderer>().Single(r => r.KeyLabel.Text == label);
                    foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                        Raise(key, m, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                }
                TestEnv.PumpUntil(() => box.Text == "abc");
            }
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void KeyboardChangeMakesTheNamedKeyboardCurrent()
        {
            CVKContext ctx = Start();
            VKeyboard first = ctx.CurrentKeyboard;
            VKeyboard other = ctx.Add(new VKeyboard("Other"));

            Press(AddKey(first, "Keyboard.Change(\"Unknown\")"));
            Assert.Same(first, ctx.CurrentKeyboard);
            Press(AddKey(first, "Keyboard.Change(\"Other\")"));
            Assert.Same(other, ctx.CurrentKeyboard);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ParserReadsCommandsAndHandlersRejectMalformedOnes()
        {
            CommandParser p = new CommandParser("Fading(\"say \"\"hi\"\"\", 5, 0.5)");
            string s;
            double n;
            Assert.True(p.MatchIdentifier("Fading") && p.Match(CommandParser.Token.OpenParenthesis));
            Assert.True(p.IsString(out s) && p.MatchIsolatedChar(','));
            Assert.Equal("say \"hi\"", s);
            Assert.True(p.IsNumber(out n) && n == 5 && p.MatchIsolatedChar(','));
            Assert.True(p.IsNumber(out n) && n == 0.5);
            Assert.True(p.Match(CommandParser.Token.CloseParenthesis));
            Assert.Equal(CommandParser.Token.EndOfInput, p.CurrentToken);

            // A handler's CommandException is reported through the context, and the key's next
            // command is still sent.
            CVKContext ctx = Start();
            VKeyboard other = ctx.Add(new VKeyboard("Other"));
            List<Exception> raised = new List<Exception>();
            ctx.ExceptionRaised += (o, e) => raised.Add(e.Exception);
            Press(AddKey(ctx.CurrentKeyboard, "sendKey", "Keyboard.Change(Other)", "Keyboard.Change(\"Other\")"));
            Assert.Equal(2, raised.Count);
            Assert.All(raised, ex => Assert.IsType<CommandException>(ex));
            Assert.Same(other, ctx.CurrentKeyboard);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ParserMismatchesLeaveTheTokenForTheNextTry()
        {
            // FadingCommandHandler tries UnFading after a failed Fading on the same parser.
            CommandParser p = new CommandParser("UnFading");
            string s;
            double n;
            Assert.False(p.MatchIdentifier("Fading"));
            Assert.False(p.IsString(out s));
            Assert.Null(s);
            Assert.True(p.MatchIdentifier("UnFading"));

            // Menu and launchApp handlers test the token after the name: none is EndOfInput.
            p = new CommandParser("openMenu  ");
            Assert.True(p.MatchIdentifier("openMenu"));
            Assert.Equal(CommandParser.Token.EndOfInput, p.CurrentToken);
            Assert.False(p.IsNumber(out n));
        }

        [Fact]
        public void BlackboardPublishesAndWithdrawsCommands()
        {
            CVKContext ctx = Start();
            ICommandBlackboardService board = Service<ICommandBlackboardService>(ctx, BlackboardId);
            List<string> events = new List<string>();
            board.CommandAvailable += (s, e) => events.Add("+" + e.Command);
            board.CommandUnavailable += (s, e) => events.Add("-" + e.Command);

            board.PublishCommand(this, new[] { "zoomUp", "zoomDown" });
            board.UnpublishCommand(this, new[] { "zoomUp" });

            Assert.Equal(new[] { "+zoomUp", "+zoomDown", "-zoomUp" }, events);
            List<string> names = new List<string>();
            IEnumerator en = board.GetEnumerator();
            while (en.MoveNext()) names.Add(((KeyValuePair<string, object>)en.Current).Key);
            Assert.Equal(new[] { "zoomDown" }, names);
            ctx.PluginManager.StopAllPlugins();
        }
    }
}
