/*
 * Drives the logger plugin and the application launcher through a started context, as xUnit facts
 * and one theory. Each test calls TestEnv.NewUser and TestEnv.Start, changes plugin configuration
 * before AutoStart so the plugin reads it when it starts, and ends with StopAllPlugins so the next
 * test meets no leftover window. The log folder, the log window and the stubs folder are found by
 * small static helpers that read the file system and Application.OpenForms. The assertions
 * therefore check what shows on disk and on screen, not the logger's own state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using CVK.Services;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The logger with its editor panel and the application launcher, discovered from
    /// bin/Plugins.
    /// </summary>
    public class LogAndLaunchTests
    {
        static readonly Guid LogId = new Guid("{2CDE15E7-437E-412e-99BF-005AD999119D}");
        static readonly Guid LaunchId = new Guid("{F50D60FC-F5A1-4bf4-A34F-02423DA5514C}");
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");

        /// <summary>The logger's folder: the plugin's storage folder, then "log".</summary>
        static string LogFolder
        {
            // Plain concatenation, so the storage path must already end with a separator;
            // Guid.ToString gives the dashed form without braces.
            get { return CVKContext.PluginStoragePath + LogId.ToString() + Path.DirectorySeparatorChar + "log"; }
        }

        static string[] LogFiles()
        {
            // A missing folder counts as no files, so a test can take a "before" list even when
            // the logger has never run for this user.
            return Directory.Exists(LogFolder) ? Directory.GetFiles(LogFolder) : new string[0];
        }

        /// <summary>The open log window, null if none.</summary>
        static Form LogWindow()
        {
            // The log window is recognised by its shape: exactly one child control whose type is
            // named LogUserControl. SingleOrDefault throws if two such forms are open, so every
            // test must close or stop the window it opened.
            return Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.Controls.Count == 1 && f.Controls[0].GetType().Name == "LogUserControl");
        }

        static string StubsDir([CallerFilePath] string thisFile = null)
        {
            // CallerFilePath fills thisFile with this source file's path at compile time, so the
            // stubs folder is resolved beside the tests folder in the source tree, not beside the
            // build output.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "stubs"));
        }

        [Fact]
        public void TheLoggerWritesLinesAndContextExceptionsToANewFileAndToItsWindow()
        {
            TestEnv.NewUser();
            string[] before = LogFiles();
            CVKContext ctx = TestEnv.Start(null, false);
            ICVKPluginConfigAccessor config = ctx.PluginManager[LogId].Live.Config;
            // displayForm is set before AutoStart, so the window opens when the logger starts.
            config.User["displayForm"] = true;
            ctx.PluginManager.AutoStart(false);
            // before is read before the start, so Except isolates the file the logger creates on
            // starting; Assert.Single fails if it made none or several.
            string file = Assert.Single(LogFiles().Except(before));
            ILogService log = TestEnv.Service<ILogService>(ctx, LogId);

            // Windows refuses a control touched from a thread that did not create it.
            Control.CheckForIllegalCrossThreadCalls = true;
            // The line is added from a pool thread and waited for. With the check on, touching the
            // window's control directly from that thread would throw, so passing shows the logger
            // hands the text to the UI thread. The finally restores the flag for the other tests.
            try { Task.Run(() => log.AddLogLine("from a timer thread")).Wait(); }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
            // An exception raised through the context must reach the same file, as the assertion
            // on "boom" checks.
            ctx.RaiseException(this, new InvalidOperationException("boom"));
            string text = File.ReadAllText(file);
            // The pattern requires a digit and a tab just before the text, so each line is written
            // after a prefix ending in a digit.
            Assert.Matches(@"\d\tfrom a timer thread", text);
            Assert.Contains("boom", text);
            // The view is the first child of the LogUserControl. Its text fills asynchronously, so
            // PumpUntil runs the message loop until both lines appear.
            Control view = LogWindow().Controls[0].Controls[0];
            TestEnv.PumpUntil(() => view.Text.Contains("from a timer thread") && view.Text.Contains("boom"));

            // The window's position and size are kept at stop and used at the next start.
            LogWindow().Location = new System.Drawing.Point(130, 90);
            // Stopping must close the window and write its position into the user config. Only X
            // is read back here; the whole rectangle is checked after the restart.
            LogWindow().Size = new System.Drawing.Size(260, 210);
            ctx.PluginManager.StopAllPlugins();
            Assert.Null(LogWindow());
            Assert.Equal(130, config.User["FormLocationX"]);
            ctx.PluginManager.AutoStart(true);
            // AutoStart(true) restarts the plugin for the same user, and the window must reopen
            // with exactly the bounds set before the stop.
            Assert.Equal(new System.Drawing.Rectangle(130, 90, 260, 210), LogWindow().Bounds);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ClosedByItsCloseButtonTheLogWindowGetsNoMoreLines()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            ctx.PluginManager[LogId].Live.Config.User["displayForm"] = true;
            ctx.PluginManager.AutoStart(false);
            Control view = LogWindow().Controls[0].Controls[0];
            // The form is closed on its own while the logger keeps running. The service still
            // accepts the next line, but the captured view must not receive it.
            LogWindow().Close();
            TestEnv.Service<ILogService>(ctx, LogId).AddLogLine("after the close");
            Assert.DoesNotContain("after the close", view.Text);
            ctx.PluginManager.StopAllPlugins();
        }

        [Theory]
        [InlineData("clearOnNuberOfFiles", "clearNuberOfFiles", 2)]
        [InlineData("clearOnSize", "clearSize", 1)]
        [InlineData("clearOnDate", "clearDate", 10)]
        public void AtStopOldLogFilesAreDeletedByCountSizeOrAge(string rule, string limit, int value)
        {
            TestEnv.NewUser();
            // The folder is removed, so the only files are the one made at start and the three
            // written below.
            if (Directory.Exists(LogFolder)) Directory.Delete(LogFolder, true);
            CVKContext ctx = TestEnv.Start(null, false);
            ICVKPluginConfigAccessor config = ctx.PluginManager[LogId].Live.Config;
            // clearOnDate is turned off first, so only the rule under test deletes files; the
            // third row turns it back on.
            config.User["clearOnDate"] = false;
            config.User[rule] = true;
            config.User[limit] = value;
            ctx.PluginManager.AutoStart(false);
            string current = Assert.Single(LogFiles());
            // Three older logs of 800 bytes, named and dated as the logger names its files.
            string[] old = new[] { 30, 20, 5 }.Select(days =>
            {
                DateTime date = DateTime.Now.AddDays(-days);
                // The name is the date's file time from DateTime.ToFileTime plus ".txt", so a
                // later date gives a larger number.
                string f = Path.Combine(LogFolder, date.ToFileTime() + ".txt");
                File.WriteAllText(f, new string('x', 800));
                // Mono takes a file's creation time from its oldest time stamp.
                File.SetCreationTime(f, date);
                File.SetLastWriteTime(f, date);
                return f;
            }).ToArray();

            // Cleaning happens on stop, which is why the old files can be written after AutoStart.
            ctx.PluginManager.StopAllPlugins();
            // Every row expects the same survivors. With a count of 2, today's file and the
            // 5-day-old one stay. With an age of 10 days, the 30- and 20-day-old files go. The
            // size row also expects only those two oldest to be removed.
            Assert.Equal(new[] { old[2], current }.OrderBy(f => f), LogFiles().OrderBy(f => f));
        }

        [Fact]
        public void TheEditorPanelStoresTheCleaningSettingsTogglesTheWindowAndBrowsesTheFolder()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start();
            ICVKPluginConfigAccessor config = ctx.PluginManager[LogId].Live.Config;
            // As the configuration window shows the panels of the selected plugin.
            PRIVOLIAPluginStub editor = Assert.Single(ctx.PluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, LogId));
            // GetEditorPlugins with the User descriptor must offer exactly one editor for the
            // logger, and its panel is built with a null target.
            Form window = new Form();
            window.Controls.Add(editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null));
            window.Show();
            Control uc = window.Controls[0].Controls[0];

            // Setting the control values is enough: no leave event is raised before the config is
            // read, so this panel writes on change.
            TestEnv.Field<NumericUpDown>(uc, "nud_NuberOfFiles").Value = 4;
            TestEnv.Field<CheckBox>(uc, "CB_size").Checked = true;
            Assert.Equal(4, config.User["clearNuberOfFiles"]);
            Assert.Equal(true, config.User["clearOnSize"]);
            // The check box opens and closes the same window that LogWindow finds.
            TestEnv.Field<CheckBox>(uc, "CB_showlog").Checked = true;
            Assert.NotNull(LogWindow());
            TestEnv.Field<CheckBox>(uc, "CB_showlog").Checked = false;
            Assert.Null(LogWindow());

            // "browse" starts explorer.exe, found on PATH as the start command sets it.
            string path = Environment.GetEnvironmentVariable("PATH");
            // The stubs folder goes first on PATH, so its explorer stub is found before any other.
            // The finally restores PATH even if the click throws.
            Environment.SetEnvironmentVariable("PATH", StubsDir() + Path.PathSeparator + path);
            try
            {
                // Nothing is asserted afterwards: the click passes as long as it does not throw.
                TestEnv.Field<Button>(uc, "BT_browseFolder").PerformClick();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            window.Close();
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void LaunchAppStartsTheProgramOfAKeyAndRefusesACommandWithoutPath()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start();
            PRIVOLIAPluginStub stub = ctx.PluginManager[LaunchId];
            // The launcher is set to AutomaticStart before AutoStart(true) so that it runs.
            stub.Status = PRIVOLIAPluginStatus.AutomaticStart;
            ctx.PluginManager.AutoStart(true);
            ILaunchAppCommandHandlerService launcher = TestEnv.Service<ILaunchAppCommandHandlerService>(ctx, LaunchId);
            List<string> launched = new List<string>();
            launcher.ApplicationLaunched += (s, e) => launched.Add(e.Name);
            List<Exception> raised = new List<Exception>();
            ctx.ExceptionRaised += (s, e) => raised.Add(e.Exception);
            List<string> sent = new List<string>();
            // Every command the command manager reports is recorded, to show later that the
            // refused command was never sent.
            TestEnv.Service<ICommandManagerService>(ctx, CommandManagerId).CommandSent += (s, e) => sent.Add(e.Command);
            string program = TestEnv.TempFile("program.sh");
            // The script creates a marker file named after itself, which proves it ran. chmod
            // makes it executable, and WaitForExit ensures the mode is set before the key is used.
            File.WriteAllText(program, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
            VKey key = new VKey();
            ctx.CurrentKeyboard.DefaultZone.Add(key);

            key.Current.OnKeyDownCommands = new[] { "launchApp \"" + program + "\"" };
            key.Push();
            key.Release(false);
            // ApplicationLaunched has already fired with the program path as its name when Release
            // returns. The program runs separately, so its marker file is awaited with PumpUntil.
            Assert.Equal(new[] { program }, launched);
            TestEnv.PumpUntil(() => File.Exists(program + ".ran"));
            Assert.Empty(raised);

            // A bare launchApp has no path. It must raise a CommandException through the context,
            // never appear among the sent commands, and leave the launched list at one entry.
            key.Current.OnKeyDownCommands = new[] { "launchApp" };
            key.Push();
            key.Release(false);
            Assert.IsType<CommandException>(Assert.Single(raised));
            Assert.DoesNotContain("launchApp", sent);
            Assert.Single(launched);
            ctx.PluginManager.StopAllPlugins();
        }
    }
}
