using System;
using System.IO;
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

        public static string TempFile(string name)
        {
            return Path.Combine(Home, Guid.NewGuid().ToString("N") + "-" + name);
        }
    }
}
