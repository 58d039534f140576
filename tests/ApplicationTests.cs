extern alias app;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using app::PRIVOLIA.Application;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;
using static PRIVOLIA.Tests.TestEnv;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The tray application: the program is run as Program.Main runs it, the jobs
    /// go through the tray menu's items, and each run ends through the menu's Exit.
    /// </summary>
    public class ApplicationTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly Guid LogId = new Guid("{2CDE15E7-437E-412e-99BF-005AD999119D}");
        const string LaunchAppDll = "PRIVOLIA.Plugins.LaunchApp.dll";

        static CVKContext Ctx(CVKForm form)
        {
            return Field<CVKContext>(form, "_ctx");
        }

        static void Click(CVKForm form, string item)
        {
            Field<ToolStripMenuItem>(form, item).PerformClick();
        }

        /// <summary>
        /// The form looks for plugins in a Plugins folder next to its assembly, which the test
        /// runner has copied: that folder gets a copy of the built bin/Plugins.
        /// </summary>
        static string FormPluginsDir()
        {
            string dir = Path.Combine(Path.GetDirectoryName(typeof(CVKForm).Assembly.Location), "Plugins");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
                foreach (string f in Directory.GetFiles(TestEnv.PluginsDir, "*.dll"))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            }
            return dir;
        }

        /// <summary>
        /// Runs the program as Program.Main does, for the test's user; once OnLoad has done the
        /// start-up, does the job, then clicks Exit, which must end Application.Run.
        /// </summary>
        static void Run(string[] args, Action<CVKForm> job)
        {
            FormPluginsDir();
            CVKForm form = args.Length > 0 ? new CVKForm(args[0]) : new CVKForm();
            ExceptionDispatchInfo failure = null;
            form.Load += delegate
            {
                form.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        job(form);
                        Click(form, "menuSystrayItemClose");
                    }
                    catch (Exception ex)
                    {
                        // Nothing may escape into the message loop: the plugins are stopped and the
                        // form closed, which ends the run, and the failure is thrown after it.
                        failure = ExceptionDispatchInfo.Capture(ex);
                        try { Ctx(form).PluginManager.StopAllPlugins(); } catch (Exception) { }
                        form.Close();
                    }
                });
            };
            Application.Run(form);
            if (failure != null) failure.Throw();
        }

        /// <summary>
        /// Answers the modal windows that <paramref name="click"/> opens, as a user would: a file
        /// dialog gets the next of <paramref name="typed"/> in its focused field, then its default
        /// button is pressed. Returns the texts of the message boxes shown (Mono's MessageBox form
        /// keeps its text in a field).
        /// </summary>
        static List<string> Answer(Action click, params string[] typed)
        {
            List<string> messages = new List<string>();
            Queue<string> answers = new Queue<string>(typed);
            TestEnv.Answering(modal =>
            {
                FieldInfo text = modal.GetType().GetField("msgbox_text", Private);
                if (text != null) messages.Add((string)text.GetValue(modal));
                else modal.ActiveControl.Text = answers.Dequeue();
                ((Button)modal.AcceptButton).PerformClick();
            }, click);
            return messages;
        }

        /// <summary>A context file with two keyboards, written by the kernel for a new user.</summary>
        static string TwoKeyboardContext()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            ctx.Add(ctx.CurrentKeyboard.Clone());
            string path = TestEnv.TempFile("two.xml");
            Assert.True(ctx.ContextSave(path));
            TestEnv.NewUser();
            return path;
        }

        static ToolStripItem[] KeyboardItems(CVKForm form)
        {
            return Field<ToolStripMenuItem>(form, "ChoseKeyboard").DropDownItems.Cast<ToolStripItem>().ToArray();
        }

        [Fact]
        public void StartDiscoversPluginsRestoresOrLoadsTheContextAutoStartsAndListsTheKeyboards()
        {
            string path = TwoKeyboardContext();
            IEnumerable<Guid> built = TestEnv.Start(null, false).PluginManager.Plugins.Select(s => s.PluginInfo.PluginID).ToList();
            TestEnv.NewUser();
            Run(new string[0], form =>
            {
                CVKContext ctx = Ctx(form);
                Assert.Equal(built.OrderBy(g => g), ctx.PluginManager.Plugins.Select(s => s.PluginInfo.PluginID).OrderBy(g => g));
                Assert.Equal(CVKContext.DefaultContextFileName, ctx.ContextFileName);
                IEnumerable<PRIVOLIAPluginStub> automatic = ctx.PluginManager.RunnablePlugins.Where(s => s.Status == PRIVOLIAPluginStatus.AutomaticStart);
                Assert.NotEmpty(automatic);
                Assert.All(automatic, s => Assert.True(s.Live.IsRunning));
                ToolStripItem[] items = KeyboardItems(form);
                Assert.Equal(ctx.Select(k => k.Name), items.Select(i => i.Text));
                Assert.Equal(ctx.CurrentKeyboard.Name, items.Single(i => i.Image != null).Text);
            });
            Run(new[] { path }, form => Assert.Equal(2, KeyboardItems(form).Length));
            // The same user again, without argument: the context loaded last is restored.
            Run(new string[0], form => Assert.Equal(path, Ctx(form).ContextFileName));
        }

        [Fact]
        public void OpenAndSaveAsGoThroughTheFileDialogs()
        {
            string path = TwoKeyboardContext();
            string saved = TestEnv.TempFile("saved.xml");
            Run(new string[0], form =>
            {
                CVKContext ctx = Ctx(form);
                Answer(() => Click(form, "mFileOpen"), path);
                Assert.Equal(path, ctx.ContextFileName);
                Assert.Equal(2, ctx.Count);
                Answer(() => Click(form, "mFileSaveAs"), saved);
                Assert.Equal(saved, ctx.ContextFileName);
            });
            TestEnv.NewUser();
            Assert.Equal(2, TestEnv.Start(saved, false).Count);
        }

        [Fact]
        public void ChoosingAKeyboardInTheSubmenuMakesItCurrent()
        {
            string path = TwoKeyboardContext();
            Run(new[] { path }, form =>
            {
                CVKContext ctx = Ctx(form);
                ToolStripItem other = KeyboardItems(form).Single(i => i.Image == null);
                other.PerformClick();
                Assert.Equal(other.Text, ctx.CurrentKeyboard.Name);
                Assert.Same(other, KeyboardItems(form).Single(i => i.Image != null));
            });
        }

        [Fact]
        public void AddingAPluginDllCopiesAndDiscoversItOnceOnly()
        {
            TestEnv.NewUser();
            string target = Path.Combine(FormPluginsDir(), LaunchAppDll);
            string source = Path.Combine(TestEnv.PluginsDir, LaunchAppDll);
            File.Delete(target);
            try
            {
                Run(new string[0], form =>
                {
                    List<string> discovered = new List<string>();
                    Ctx(form).PluginManager.PluginDiscovered += e => discovered.Add(e.Info.Info.PublicName);
                    Assert.Equal(new[] { Resource("restartCVK") }, Answer(() => Click(form, "mDLLOpen"), source));
                    Assert.True(File.Exists(target));
                    Assert.NotEmpty(discovered);
                    discovered.Clear();
                    Assert.Equal(new[] { Resource("samePlugin") }, Answer(() => Click(form, "mDLLOpen"), source));
                    Assert.Empty(discovered);
                });
            }
            finally
            {
                // The folder is shared by the tests of this class.
                if (!File.Exists(target)) File.Copy(source, target);
            }
        }

        /// <summary>A string of the program's CVKResources.</summary>
        static string Resource(string key)
        {
            return new System.Resources.ResourceManager("PRIVOLIA.Application.CVKResources", typeof(CVKForm).Assembly).GetString(key);
        }

        /// <summary>Opens the configuration window and selects a plugin in its list.</summary>
        static CVKConfigForm ConfigureLogger(CVKForm form)
        {
            Click(form, "menuSystrayItemOption");
            CVKConfigForm config = Field<CVKConfigForm>(form, "_configForm");
            Assert.True(config.Visible);
            Choose(Field<ListView>(config, "pluginList"), LogId);
            return config;
        }

        /// <summary>Selects a plugin's row in the configuration window's list.</summary>
        internal static void Choose(ListView list, Guid id)
        {
            list.Items.Cast<ListViewItem>().Single(i => ((PRIVOLIAPluginStub)i.Tag).PluginInfo.PluginID == id).Selected = true;
        }

        /// <summary>Picks a status in the window's box, as the user's choice commits it.</summary>
        internal static void PickStatus(CVKConfigForm config, PRIVOLIAPluginStatus status)
        {
            ComboBox box = Field<ComboBox>(config, "statusBox");
            box.SelectedItem = status;
            config.GetType().GetMethod("OnStatusBoxSelectionChangeCommitted", Private).Invoke(config, new object[] { box, EventArgs.Empty });
        }

        [Fact]
        public void TheConfigurationWindowListsPluginsShowsAnEditorPanelAndSetsAStatusThatPersists()
        {
            TestEnv.NewUser();
            Run(new string[0], form =>
            {
                ICVKPluginManager plugins = Ctx(form).PluginManager;
                CVKConfigForm config = ConfigureLogger(form);
                ListView list = Field<ListView>(config, "pluginList");
                Assert.Equal(plugins.Plugins.Select(s => s.PluginInfo.PublicName).OrderBy(n => n),
                    list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));
                Assert.Contains(Field<FlowLayoutPanel>(config, "editorPanels").Controls.Cast<Control>(), p => p.Controls.Cast<Control>().Any(c => c.GetType().Name == "LogEditorUC"));

                ICVKLivePlugin logger = plugins[LogId].Live;
                PickStatus(config, PRIVOLIAPluginStatus.Disabled);
                Assert.False(logger.IsRunning);
                Assert.Equal(PRIVOLIAPluginStatus.Disabled.ToString(), list.SelectedItems[0].SubItems[3].Text);
            });
            Run(new string[0], form =>
            {
                Assert.Equal(PRIVOLIAPluginStatus.Disabled, Ctx(form).PluginManager[LogId].Status);
                PickStatus(ConfigureLogger(form), PRIVOLIAPluginStatus.AutomaticStart);
                Assert.True(Ctx(form).PluginManager[LogId].Live.IsRunning);
            });
        }

        [Fact]
        public void AboutLicenceThanksAndTheErrorBalloonOpenTheirWindows()
        {
            TestEnv.NewUser();
            Run(new string[0], form =>
            {
                Click(form, "aboutCVKToolStripMenuItem");
                Click(form, "licenseToolStripMenuItem");
                Click(form, "ThanksItem");
                Assert.True(AboutCVKForm.OpenAboutForm().Visible);
                Assert.True(CVKLicenseForm.OpenLicenseForm().Visible);
                Assert.Single(Application.OpenForms.OfType<ThanksPage>(), f => f.Visible);

                try
                {
                    throw new InvalidOperationException("boom");
                }
                catch (Exception ex)
                {
                    Ctx(form).RaiseException(this, ex);
                }
                NotifyIcon icon = Field<NotifyIcon>(form, "systrayIcon");
                Assert.Equal("boom", icon.BalloonTipText);
                Assert.Equal(ToolTipIcon.Error, icon.BalloonTipIcon);
                // Mono raises the balloon's click through this method.
                typeof(NotifyIcon).GetMethod("OnBalloonTipClicked", Private).Invoke(icon, new object[] { EventArgs.Empty });
                ExceptionForm details = Assert.Single(Application.OpenForms.OfType<ExceptionForm>());
                Assert.Contains("boom", details.Controls[0].Text);
                Assert.Contains(nameof(AboutLicenceThanksAndTheErrorBalloonOpenTheirWindows), details.Controls[0].Text);
            });
        }

        [Fact]
        public void ExitStopsThePluginsWritesTheDirtyContextAndEndsTheProgram()
        {
            string path = TwoKeyboardContext();
            List<PRIVOLIAPluginStub> running = null;
            Run(new[] { path }, form =>
            {
                CVKContext ctx = Ctx(form);
                running = ctx.PluginManager.RunnablePlugins.Where(s => s.Live.IsRunning).ToList();
                ctx.Remove(ctx.First(k => k != ctx.CurrentKeyboard).Name);
            });
            Assert.NotEmpty(running);
            Assert.All(running, s => Assert.False(s.Live.IsRunning));
            TestEnv.NewUser();
            Assert.Equal(1, TestEnv.Start(path, false).Count);

            // The program itself, docked in a system tray: Exit ends it at once, with status 0.
            string output;
            Assert.Equal(0, ExitFromTheTray(out output));
            Assert.DoesNotContain("Unhandled Exception", output);
        }

        /// <summary>An X event, with the fields of a client message, a map or an unmap.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        struct XEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display, window, messageType;     // a map or unmap: the parent, then the window
            public int format;                              // a map: override_redirect, set on a menu
            public IntPtr time, opcode, icon;               // a client message's data
        }

        [DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y, uint width, uint height, uint border, IntPtr borderColor, IntPtr background);
        [DllImport("libX11")] static extern int XSetSelectionOwner(IntPtr display, IntPtr selection, IntPtr owner, IntPtr time);
        [DllImport("libX11")] static extern int XSelectInput(IntPtr display, IntPtr w, IntPtr mask);
        [DllImport("libX11")] static extern int XPending(IntPtr display);
        [DllImport("libX11")] static extern int XNextEvent(IntPtr display, out XEvent e);
        [DllImport("libX11")] static extern int XWarpPointer(IntPtr display, IntPtr src, IntPtr dest, int srcX, int srcY, uint srcWidth, uint srcHeight, int destX, int destY);
        [DllImport("libX11")] static extern int XFlush(IntPtr display);

        const int KeyPress = 2, ButtonPress = 4, UnmapNotify = 18, MapNotify = 19, ClientMessage = 33;

        /// <summary>Waits for the next X event that <paramref name="wanted"/> takes.</summary>
        static XEvent Next(IntPtr d, Func<XEvent, bool> wanted)
        {
            XEvent e = new XEvent();
            TestEnv.PumpUntil(() => XPending(d) > 0 && XNextEvent(d, out e) == 0 && wanted(e), 20000);
            return e;
        }

        /// <summary>Presses and releases a button, or a key given by its keysym, on a window.</summary>
        static void Send(IntPtr d, IntPtr w, int down, uint detail)
        {
            foreach (int type in new[] { down, down + 1 })
            {
                XInputEvent e = new XInputEvent { type = type, display = d, window = w, root = XDefaultRootWindow(d), same_screen = 1,
                    detail = down == KeyPress ? XKeysymToKeycode(d, (IntPtr)detail) : detail };
                XSendEvent(d, w, false, IntPtr.Zero, ref e);
            }
            XFlush(d);
        }

        /// <summary>
        /// Starts bin/PRIVOLIA.Application.exe for a new user, the test being the system tray (the
        /// owner of _NET_SYSTEM_TRAY_S0, to which the program docks its icon). Once the program
        /// has started, Exit is chosen as a user does: a right click on the icon opens the menu,
        /// Up goes to Exit, its last item, and Return chooses it. Returns the exit code.
        /// </summary>
        static int ExitFromTheTray(out string output)
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            IntPtr tray = XCreateSimpleWindow(d, XDefaultRootWindow(d), 0, 0, 1, 1, 0, IntPtr.Zero, IntPtr.Zero);
            XSetSelectionOwner(d, XInternAtom(d, "_NET_SYSTEM_TRAY_S0", false), tray, IntPtr.Zero);
            XSelectInput(d, XDefaultRootWindow(d), (IntPtr)(1 << 19) /* SubstructureNotifyMask */);
            string home = TestEnv.TempFile("home");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(TestEnv.PluginsDir, "..", "PRIVOLIA.Application.exe") + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = TestEnv.Home };
            foreach (string v in new[] { "HOME", "XDG_CONFIG_HOME", "XDG_DATA_HOME" }) start.EnvironmentVariables[v] = home;
            using (Process p = Process.Start(start))
            {
                try
                {
                    Task<string> stdout = p.StandardOutput.ReadToEndAsync(), stderr = p.StandardError.ReadToEndAsync();
                    IntPtr icon = Next(d, e => e.type == ClientMessage && e.window == tray && e.opcode == IntPtr.Zero /* SYSTEM_TRAY_REQUEST_DOCK */).icon;
                    // Started: the hidden tray form, then at the end the loading window, are unmapped.
                    Next(d, e => e.type == UnmapNotify);
                    Next(d, e => e.type == UnmapNotify);
                    // The pointer, which other tests move, rests off the menu: over it, it would pick an item.
                    XWarpPointer(d, IntPtr.Zero, XDefaultRootWindow(d), 0, 0, 0, 0, 0, 0);
                    Send(d, icon, ButtonPress, 3);
                    Next(d, e => e.type == MapNotify && e.format != 0);          // the menu shows
                    Send(d, icon, KeyPress, 0xff52 /* Up */);
                    Send(d, icon, KeyPress, 0xff0d /* Return */);
                    Assert.True(p.WaitForExit(20000), "the program is still running");
                    output = stdout.Result + stderr.Result;
                    return p.ExitCode;
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                    XCloseDisplay(d);
                }
            }
        }
    }
}
