using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PRIVOLIA.Kernel;

// Plugins share the user configuration, the tray and the message loop: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// Starts the kernel as the program does (discover bin/Plugins, restore the last context,
    /// auto-start), with the user's folders moved to a fresh temporary folder.
    /// </summary>
    static class TestEnv
    {
        static TestEnv()
        {
            string home = Path.Combine(Path.GetTempPath(), "privolia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Home = home;
        }

        public static readonly string Home;

        /// <summary>The bin/Plugins folder the build fills, next to bin/tests.</summary>
        public static string PluginsDir
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Plugins")); }
        }

        /// <summary>A new user configuration file, so that each context starts from the defaults.</summary>
        public static void NewUser()
        {
            CVKContext.UserConfigurationFilePath = Path.Combine(Home, Guid.NewGuid().ToString("N") + ".user.cvk");
        }

        /// <summary>A context started as CVKForm.OnLoad starts it.</summary>
        public static CVKContext Start(string contextPath = null, bool autoStart = true)
        {
            CVKContext ctx = new CVKContext();
            ctx.PluginManager.DiscoverPlugins(PluginsDir, true);
            if (contextPath == null) ctx.RestoreLastContext();
            else ctx.ContextLoad(contextPath);
            if (autoStart) ctx.PluginManager.AutoStart(false);
            return ctx;
        }

        /// <summary>The plugin object of a runnable plugin, through its live proxy.</summary>
        public static T Service<T>(CVKContext ctx, Guid id)
        {
            return (T)((PRIVOLIA.Kernel.Plugin.ICVKLiveEditedPluginProxy)ctx.PluginManager[id].Live).Instance;
        }

        /// <summary>Runs the message loop of this thread for a while.</summary>
        public static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>Pumps messages until the condition holds, or fails after the timeout.</summary>
        public static void PumpUntil(Func<bool> condition, int timeoutMilliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not reached");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>A field of an object, private or not, as the windows keep their controls.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs <paramref name="open"/>, answering each modal window (file dialog, message box) that
        /// it opens, again at each tick until it is gone. A window is answered one tick after it
        /// shows: Mono's file dialog hangs when accepted while it still lists its folder.
        /// </summary>
        public static void Answering(Action<Form> answer, Action open)
        {
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer())
            {
                t.Interval = 300;
                Form seen = null;
                t.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (dialog != seen) { seen = dialog; return; }
                    try { if (dialog != null) answer(dialog); }
                    catch (InvalidOperationException) { }
                };
                t.Start();
                open();
            }
        }

        /// <summary>Raises an event of a control through its protected On... method, as its window messages would.</summary>
        public static void Raise(object control, string onMethod, EventArgs e)
        {
            typeof(Control).GetMethod(onMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static IEnumerable<Control> Descendants(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        /// <summary>Presses the button of a message box that gives <paramref name="result"/>.</summary>
        public static Action<Form> Answer(DialogResult result)
        {
            return d => Descendants(d).OfType<Button>().Single(b => b.Text.Replace("&", "") == result.ToString()).PerformClick();
        }

        /// <summary>Types a file name into a file dialog and accepts it.</summary>
        public static Action<Form> FileName(string path)
        {
            return d =>
            {
                Descendants(d).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                d.AcceptButton.PerformClick();
            };
        }

        /// <summary>XButtonEvent and XKeyEvent, padded to the size of an XEvent.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        public struct XInputEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display, window, root, subwindow, time;
            public int x, y, x_root, y_root;
            public uint state, detail;
            public int same_screen;
        }

        // The libX11 calls with which tests act on the X server as a user's input or a desktop does.
        [DllImport("libX11")] public static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] public static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] public static extern int XSendEvent(IntPtr display, IntPtr w, bool propagate, IntPtr mask, ref XInputEvent e);
        [DllImport("libX11")] public static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11")] public static extern int XCloseDisplay(IntPtr display);

        public static string TempFile(string name)
        {
            return Path.Combine(Home, Guid.NewGuid().ToString("N") + "-" + name);
        }
    }
}
