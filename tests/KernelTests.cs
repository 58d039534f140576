/*
 * Tests the kernel through CVKContext. Each test begins with TestEnv.NewUser, builds or loads a
 * context, changes keyboards, keys or plugin statuses, and checks the result either directly or
 * after a save and reload. The plugin tests copy the SkinManager assembly into a fresh folder and
 * use Compile to build small plugin assemblies there. Discovery then sees a known set, including
 * an unreadable file and plugins whose services cannot be satisfied. AddKey builds a key with one
 * label, one command and a fixed rectangle, which the import check reads back.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CVK.Services;
using Microsoft.CSharp;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using Xunit;

namespace PRIVOLIA.Tests
{
    /// <summary>
    /// The kernel as the program joins it: the default context, its persistence, the
    /// keyboards of a context, and plugin discovery, start, status and exit.
    /// </summary>
    public class KernelTests
    {
        /// <summary>
        /// The SkinManager plugin id. The pasted XML in the mode test uses the same id for its
        /// plugin data.
        /// </summary>
        static readonly Guid SkinManagerId = new Guid("{1595E875-9A66-45e9-91FE-41A76EFF2B2B}");

        static VKey AddKey(VKeyboard kb, string label, string command)
        {
            VKey k = new VKey();
            // The key joins the zone before its properties are set, and the tests never attach it
            // anywhere else.
            kb.DefaultZone.Add(k);
            k.Default.UpLabel = label;
            k.Default.OnKeyPressedCommands = new[] { command };
            // The arguments are X, Y, W and H, as the save test confirms by reading 10, 20, 30, 40
            // back as X, Y, W, H. The width of 70 is checked after import.
            k.CurrentLayout.Default.SetProperties(5, 6, 70, 80);
            return k;
        }

        [Fact]
        public void FirstStartLoadsTheEmbeddedDefaultWithItsKeyboardCurrent()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            Assert.Equal(1, ctx.Count);
            // With no context file, the context holds one keyboard, "Default", and it is current.
            Assert.Same(ctx["Default"], ctx.CurrentKeyboard);
            Assert.Equal("A", ctx.CurrentKeyboard.DefaultZone[0].Current.UpLabel);
            // The first default key shows A and sends "a" when pressed.
            Assert.Equal(new[] { "sendKey \"a\"" }, ctx.CurrentKeyboard.DefaultZone[0].Current.OnKeyPressedCommands);
        }

        [Fact]
        public void ASavedContextLoadsBackEqual()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            VKeyboard kb = ctx.Add(new VKeyboard("Second"));
            VKeyboardZone zone = kb.FindOrCreateZone("Numbers");
            VKey key = new VKey();
            zone.Add(key);
            key.Default.UpLabel = "1";
            key.Default.DownLabel = "one";
            key.Default.OnKeyDownCommands = new[] { "sendKey \"1\"", "zoomUp" };
            key.CurrentLayout.Default.SetProperties(10, 20, 30, 40);
            kb.CurrentLayout.Width = 321;
            ICVKPluginConfigAccessor config = ctx.PluginManager[SkinManagerId].Live.Config;
            // Plugin data is stored per key and per keyboard through the SkinManager config. The
            // reload must return it with its type: the int 7 and the float 0.5f.
            config[key]["Count"] = 7;
            config[kb]["Ratio"] = 0.5f;
            ctx.CurrentKeyboard = kb;
            string path = TestEnv.TempFile("context.xml");
            Assert.True(ctx.ContextSave(path));

            // Starting from the saved path must restore the current keyboard, both keyboards, the
            // key in its named zone and the plugin data.
            CVKContext back = TestEnv.Start(path, false);
            VKeyboard kb2 = back.CurrentKeyboard;
            Assert.Equal("Second", kb2.Name);
            Assert.Equal(2, back.Count);
            VKey key2 = kb2.Zones.Single(z => z.Name == "Numbers")[0];
            Assert.Equal("one", key2.Default.DownLabel);
            Assert.Equal(key.Default.OnKeyDownCommands, key2.Default.OnKeyDownCommands);
            Assert.Equal(new[] { 10, 20, 30, 40 }, new[] { key2.X, key2.Y, key2.W, key2.H });
            Assert.Equal(321, kb2.CurrentLayout.Width);
            ICVKPluginConfigAccessor config2 = back.PluginManager[SkinManagerId].Live.Config;
            Assert.Equal(7, config2[key2]["Count"]);
            Assert.Equal(0.5f, config2[kb2]["Ratio"]);

            // Loading a path that does not exist leaves only the default keyboard, and it is
            // current.
            back.ContextLoad(Path.Combine(TestEnv.Home, "missing", "context.xml"));
            Assert.Equal("Default", back.CurrentKeyboard.Name);
            Assert.Equal(1, back.Count);
        }

        [Fact]
        public void KeyboardsAreAddedRenamedChangedRemovedExportedAndImported()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            VKeyboard first = ctx.CurrentKeyboard;
            VKeyboard added = ctx.Add(new VKeyboard("Default"));
            // A name already in use gets a " (1)" suffix.
            Assert.Equal("Default (1)", added.Name);

            // Rename returns true on success. Afterwards the keyboard resolves only by its new
            // name.
            Assert.True(added.Rename("Numbers"));
            Assert.Same(added, ctx["Numbers"]);
            Assert.Null(ctx["Default (1)"]);

            CurrentKeyboardChangedEventArgs change = null;
            // The change event reports both the previous and the new current keyboard.
            ctx.CurrentKeyboardChanged += (s, e) => change = e;
            ctx.CurrentKeyboard = added;
            Assert.Same(first, change.PreviousKeyboard);
            Assert.Same(added, change.CurrentKeyboard);

            AddKey(added, "7", "sendKey \"7\"");
            // Export and then Import creates a copy. The name "Numbers" is taken, so the copy
            // becomes "Numbers (1)", with the same label and width.
            VKeyboard imported = ctx.Import(ctx.Export(added));
            Assert.Equal("Numbers (1)", imported.Name);
            Assert.Equal("7", imported.DefaultZone[0].Default.UpLabel);
            Assert.Equal(70, imported.DefaultZone[0].W);

            // Removing the current keyboard returns it and leaves no current keyboard. A second
            // removal finds nothing and returns null.
            Assert.Same(added, ctx.Remove("Numbers"));
            Assert.Null(ctx.CurrentKeyboard);
            Assert.Null(ctx.Remove("Numbers"));
            // "Default" and "Numbers (1)" remain.
            Assert.Equal(2, ctx.Count);
        }

        [Fact]
        public void ModesCountOnceAndALayoutOfAModeTheKeyboardLacksIsSkippedWhole()
        {
            // A repeated mode counts once, so "Shift+Shift" equals "Shift", and a single removal
            // of Shift leaves the empty mode.
            VKeyboardMode twice = new VKeyboardMode("Shift+Shift");
            Assert.Equal(new VKeyboardMode("Shift"), twice);
            twice.Remove("Shift");
            Assert.Equal(VKeyboardMode.Empty, twice);

            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            VKeyboardZone zone = ctx.CurrentKeyboard.DefaultZone;
            // A key copied from a keyboard with a Shift mode; a plugin keeps data on its Shift layout.
            VKey.Paste("<PRIVOLIAElements Type=\"VKey\"><Key><ActualKeys><ActualKey Mode=\"\" UpLabel=\"Q\" DownLabel=\"Q\"></ActualKey></ActualKeys></Key>" +
                "<Comment VKeyboardLayoutName=\"\" /><KeyLayout Index=\"0\"><ActualKeyLayout Mode=\"Shift\" X=\"5\" Y=\"6\" W=\"7\" H=\"8\" Visible=\"true\">" +
                "<PluginData><Plugin Guid=\"{1595E875-9A66-45e9-91FE-41A76EFF2B2B}\"><Data Key=\"Count\" Type=\"System.Int32\">7</Data></Plugin></PluginData>" +
                "</ActualKeyLayout><ActualKeyLayout Mode=\"\" X=\"1\" Y=\"2\" W=\"3\" H=\"4\" Visible=\"true\" /></KeyLayout></PRIVOLIAElements>", zone);
            // A pasted key is appended at the end of the zone.
            VKey pasted = zone[zone.Count - 1];
            Assert.Equal("Q", pasted.Default.UpLabel);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { pasted.X, pasted.Y, pasted.W, pasted.H });
        }

        [Fact]
        public void ANewDefaultActualKeyReplacesTheOldOne()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            VKey a = ctx.CurrentKeyboard.DefaultZone[0], b = ctx.CurrentKeyboard.DefaultZone[1];
            // Assigning another key's default actual key replaces this key's own. Afterwards it is
            // both the empty-mode entry and the only actual key.
            a.Default = b.Default;
            Assert.Same(b.Default, a[VKeyboardMode.Empty]);
            Assert.Equal(new[] { b.Default }, a.ActualKeys);
        }

        [Fact]
        public void AKeyWithOnlyAnUpImageKeepsItThroughAPress()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            using (Bitmap up = new Bitmap(4, 4))
            using (KeyRenderer r = new KeyRenderer(ctx.CurrentKeyboard.DefaultZone[0]))
            {
                // Only an up image is given. The press and release below must leave the renderer
                // showing that image rather than clearing it.
                r.KeyUpImage = up;
                // Raise invokes the renderer's OnMouseDown handler by name, just as it invokes
                // OnMouseUp on the next line.
                TestEnv.Raise(r, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                TestEnv.Raise(r, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Assert.Same(up, r.Image);
            }
        }

        [Fact]
        public void DiscoveryStartStatusAndExit()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start();
            PRIVOLIAPluginStub skin = ctx.PluginManager[SkinManagerId];
            // Discovery reads the SkinManager's public name, version and categories. Its live
            // instance implements ISkinManagerService.
            Assert.Equal("Skin Manager", skin.PluginInfo.PublicName);
            Assert.Equal(new Version(1, 0), skin.PluginInfo.Version);
            Assert.Equal(new[] { "Advanced" }, skin.PluginInfo.Categories);
            Assert.IsAssignableFrom<ISkinManagerService>(((ICVKLiveEditedPluginProxy)skin.Live).Instance);
            // By default the SkinManager is Manual, so startup leaves it stopped.
            Assert.Equal(PRIVOLIAPluginStatus.Manual, skin.Status);
            Assert.False(skin.Live.IsRunning);

            skin.Status = PRIVOLIAPluginStatus.AutomaticStart;
            ctx.CurrentKeyboard.Rename("Renamed");
            // The status change and the rename must both be written when the application exits,
            // and the context file must exist afterwards.
            ctx.ExitApplication();
            Assert.True(File.Exists(ctx.ContextFileName));

            CVKContext next = TestEnv.Start();
            PRIVOLIAPluginStub skin2 = next.PluginManager[SkinManagerId];
            Assert.Equal(PRIVOLIAPluginStatus.AutomaticStart, skin2.Status);
            // The next start reads the stored AutomaticStart status and runs the plugin. Exiting
            // stops it again.
            Assert.True(skin2.Live.IsRunning);
            Assert.Equal("Renamed", next.CurrentKeyboard.Name);
            next.ExitApplication();
            Assert.False(skin2.Live.IsRunning);
        }

        [Fact]
        public void ABrokenDllOrAMissingRequiredServiceLeavesTheOthersRunnable()
        {
            // Each run uses its own folder, so discovery sees only the files placed there.
            string dir = Path.Combine(TestEnv.Home, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(TestEnv.PluginsDir, "PRIVOLIA.StandardPlugins.SkinManager.dll"), Path.Combine(dir, "PRIVOLIA.StandardPlugins.SkinManager.dll"));
            // A text file with a .dll extension, which discovery must report as a load error.
            File.WriteAllText(Path.Combine(dir, "Broken.dll"), "not an assembly");
            // Needy requires a service that no plugin in the folder provides.
            Compile(Path.Combine(dir, "Needy.dll"),
                "public interface IAbsentService : ICVKService {}" +
                "[PRIVOLIAPluginInfo(\"{0D3C07A4-3F6B-4A43-9C51-6E1B0C2F8E11}\", PublicName = \"Needy\", Version = \"1.0\")]" +
                "public class NeedyPlugin : CVKPluginBase { [Service(Requires = PluginRequirements.MustExist)] public IAbsentService Absent { get; set; } }");

            TestEnv.NewUser();
            CVKContext ctx = new CVKContext();
            ctx.PluginManager.DiscoverPlugins(dir, false);
            PRIVOLIAPluginInfoLayer layer = ((PRIVOLIAPluginManager)ctx.PluginManager).PluginInfoLayer;
            Assert.NotNull(layer.Discover(new FileInfo(Path.Combine(dir, "Broken.dll"))).LoadError);
            Assert.Contains(ctx.PluginManager.Plugins, s => s.PluginInfo.PublicName == "Needy");
            // Needy is listed but not runnable. Only the Skin Manager can run.
            Assert.Equal(new[] { "Skin Manager" }, ctx.PluginManager.RunnablePlugins.Select(s => s.PluginInfo.PublicName));
        }

        static void Compile(string path, string source, params string[] references)
        {
            // The compiled assembly references the kernel, Windows Forms and any extra paths, and
            // is written to the given path.
            CompilerParameters p = new CompilerParameters(new[] { typeof(CVKContext).Assembly.Location, "System.Windows.Forms.dll" }.Concat(references).ToArray(), path);
            // The prepended using lets the sources name the plugin types unqualified. Any compile
            // error fails the test.
            Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromSource(p, "using PRIVOLIA.Kernel.Plugin;" + source).Errors);
        }

        [Fact]
        public void AProviderThatCannotRunAndAStartThatThrowsLeaveTheManagerUsable()
        {
            string dir = Path.Combine(TestEnv.Home, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(TestEnv.PluginsDir, "PRIVOLIA.StandardPlugins.SkinManager.dll"), Path.Combine(dir, "PRIVOLIA.StandardPlugins.SkinManager.dll"));
            // B provides IB, but one of its [Service] types lives in an assembly that is not there.
            string gone = TestEnv.TempFile("Gone.dll");
            // Gone.dll is written outside the plugin folder, so Trio references it but discovery
            // cannot find it.
            Compile(gone, "public interface IGone {}");
            // A requires IB running, so A is not runnable either. Failing starts automatically by
            // default and throws from Start.
            Compile(Path.Combine(dir, "Trio.dll"),
                "public interface IB : ICVKService {} public interface IAbsent : ICVKService {}" +
                "[PRIVOLIAPluginInfo(\"{6B0E5C1A-2D47-4C1B-9E3A-0A5F1D7C2B01}\", PublicName = \"B\", Version = \"1.0\")]" +
                "public class B : CVKPluginBase, IB { [Service] public IGone Gone { get { return null; } set { } } [Service(Requires = PluginRequirements.MustExistAndRun)] public IAbsent Absent { get; set; } }" +
                "[PRIVOLIAPluginInfo(\"{6B0E5C1A-2D47-4C1B-9E3A-0A5F1D7C2B02}\", PublicName = \"A\", Version = \"1.0\")]" +
                "public class A : CVKPluginBase { [Service(Requires = PluginRequirements.MustExistAndRun)] public IB B { get; set; } }" +
                "[PRIVOLIAPluginInfo(\"{6B0E5C1A-2D47-4C1B-9E3A-0A5F1D7C2B03}\", PublicName = \"Failing\", Version = \"1.0\", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart)]" +
                "public class Failing : CVKPluginBase { public override void Start() { throw new System.ApplicationException(); } }", gone);

            TestEnv.NewUser();
            CVKContext ctx = new CVKContext();
            ctx.PluginManager.DiscoverPlugins(dir, false);
            ctx.RestoreLastContext();
            // Sorting makes the check independent of discovery order. B and A are absent from the
            // result.
            Assert.Equal(new[] { "Failing", "Skin Manager" }, ctx.PluginManager.RunnablePlugins.Select(s => s.PluginInfo.PublicName).OrderBy(n => n));

            // AutoStart(false) lets the exception thrown by Failing's Start escape.
            Assert.Throws<ApplicationException>(() => ctx.PluginManager.AutoStart(false));
            PRIVOLIAPluginStub skin = ctx.PluginManager[SkinManagerId];
            skin.Status = PRIVOLIAPluginStatus.AutomaticStart;
            ctx.PluginManager[new Guid("{6B0E5C1A-2D47-4C1B-9E3A-0A5F1D7C2B03}")].Status = PRIVOLIAPluginStatus.Manual;
            // With Failing set to Manual, the next automatic start runs the Skin Manager. The
            // manager is still usable after the earlier exception.
            ctx.PluginManager.AutoStart(true);
            Assert.True(skin.Live.IsRunning);
            ctx.PluginManager.StopAllPlugins();
            Assert.False(skin.Live.IsRunning);
        }

        [Fact]
        public void ASecondDiscoveryListsEachEditorOnce()
        {
            TestEnv.NewUser();
            CVKContext ctx = TestEnv.Start(null, false);
            // The plugin folder is discovered a second time, on top of the discovery that startup
            // already did.
            ctx.PluginManager.DiscoverPlugins(TestEnv.PluginsDir, true);
            PRIVOLIAPluginInfoLayer layer = ((PRIVOLIAPluginManager)ctx.PluginManager).PluginInfoLayer;
            Guid[] editors = layer.FindEditors(PRIVOLIATypeDescriptor.None).ToArray();
            Assert.NotEmpty(editors);
            // If the second discovery had added its editors again, duplicates would appear here.
            Assert.Equal(editors.Distinct(), editors);
        }
    }
}
