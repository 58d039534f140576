/*
 * Drives the windows skin plugin end to end. Each test starts a fresh user and context through
 * TestEnv, then reaches the keyboard window, its key panel and the editors' panels through Windows
 * Forms controls, raising their handlers directly and answering dialogs through TestEnv helpers.
 * Keys are found by label either in the model (Key) or on screen (Renderer). A test can therefore
 * change the model and check the window, or act on a control and check the value read back through
 * the skin's configuration accessor. Most tests end by stopping all plugins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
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
    /// The keyboard window: the windows skin and its command handlers, started on the
    /// default context with the plugins of bin/Plugins, driven through its window's controls.
    /// </summary>
    public class WindowsSkinTests
    {
        /// <summary>
        /// Plugin identifiers, used to look plugins up in the plugin manager and, for the skin and
        /// auto-scroll, as the owner when editor panels are requested.
        /// </summary>
        static readonly Guid SkinId = new Guid("{28DA9022-E77C-41e6-807C-85119B07E70B}");
        static readonly Guid SkinEditorId = new Guid("{99CF66E5-95A9-4c65-A90F-3183E208A92C}");
        static readonly Guid CommandManagerId = new Guid("{68E6C886-F420-465F-B96B-8AC9BC443CCC}");
        static readonly Guid SkinManagerId = new Guid("{1595E875-9A66-45e9-91FE-41A76EFF2B2B}");
        static readonly Guid PointerDriverId = new Guid("{A65F9645-721B-4DFD-9592-590453F66BC6}");
        static readonly Guid FadingId = new Guid("{A3DDF34E-8556-47af-9789-D2EF993D5EF9}");
        static readonly Guid AutoScrollId = new Guid("{DD7B7833-2A9B-453E-85C0-643593030D95}");
        static readonly Guid VisualEditorId = new Guid("{91BA5107-1553-1c53-6680-07A20B4228C0}");

        /// <summary>
        /// A new user comes before each start. Tests that start with other arguments, such as no
        /// file and no autostart, call the two steps themselves.
        /// </summary>
        static CVKContext Start()
        {
            TestEnv.NewUser();
            return TestEnv.Start();
        }

        /// <summary>The keyboard window of the last started skin.</summary>
        static CVKFormBase Window
        {
            // Last() picks the most recently opened keyboard form, so after a restart the new
            // window is found rather than an older one. It throws when no such form is open.
            get { return Application.OpenForms.OfType<CVKFormBase>().Last(); }
        }

        static Control KeyPanel
        {
            // The keys live in the container's child named CVK_Windows_Skin_Panel. The container's
            // other child is the minimized logo, which the minimize test finds by excluding this
            // panel. The string indexer gives null when no child has that name.
            get { return Window.ContainerPanel.Controls["CVK_Windows_Skin_Panel"]; }
        }

        static KeyRenderer Renderer(string label)
        {
            // Single throws when no renderer, or more than one, shows the label, so each call also
            // checks that the label is unique on screen.
            return KeyPanel.Controls.OfType<KeyRenderer>().Single(r => r.KeyLabel.Text == label);
        }

        static VKey Key(CVKContext ctx, string label)
        {
            // Searches the model rather than the screen, by the up label of the key's current
            // actual key. First throws when no key has that label.
            return ctx.CurrentKeyboard.DefaultZone.First(k => k.Current.UpLabel == label);
        }

        /// <summary>
        /// The key is added to the default zone before its label and commands are set. The params
        /// become its on-press commands, and are empty when none are given.
        /// </summary>
        static VKey AddKey(VKeyboard kb, string label, params string[] pressed)
        {
            VKey k = new VKey();
            kb.DefaultZone.Add(k);
            k.Current.UpLabel = label;
            k.Current.OnKeyPressedCommands = pressed;
            return k;
        }

        static void Press(VKey k)
        {
            // Push then Release(true) make one full press. The pump follows so that the window has
            // handled the press before the caller checks it.
            k.Push();
            k.Release(true);
            TestEnv.Pump();
        }

        static void Click(Control c, Point up)
        {
            // The press always lands at 5, 5 inside the control, and only the release point
            // varies. This lets a test release outside the control, as at -5, 5, to check that
            // such a click sends nothing.
            Raise(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, up.X, up.Y, 0));
        }

        static Control Find(Control parent, string name)
        {
            // Searches all descendants, and Single requires the name to be unique within the
            // parent.
            return parent.Controls.Find(name, true).Single();
        }

        /// <summary>The panel a skin editor builds for an edited object, as the configuration window asks for it.</summary>
        static Control Editor(CVKContext ctx, PRIVOLIATypeDescriptor type, object edited)
        {
            // Of the editor plugins listed for the type with the skin as owner, only the skin
            // editor's is taken, and its panel is built for the edited object. Single throws if
            // that editor is absent or listed twice.
            return ctx.PluginManager.GetEditorPlugins(type, SkinId).Single(s => s.PluginInfo.PluginID == SkinEditorId).Edition.CreatePanel(type, edited);
        }

        /// <summary>The visual editor, started as the configuration window starts a plugin.</summary>
        static object StartVisualEditor(CVKContext ctx)
        {
            // Marking the plugin for automatic start and running AutoStart starts it the way the
            // configuration window does. It comes back as an object whose private fields the
            // helpers below read by name.
            ctx.PluginManager[VisualEditorId].Status = PRIVOLIAPluginStatus.AutomaticStart;
            ctx.PluginManager.AutoStart(true);
            return Service<object>(ctx, VisualEditorId);
        }

        /// <summary>The visual editor's renderer of a key.</summary>
        static Control Shown(object editor, VKey key)
        {
            // Reads the editor's private renderer list, matching by key identity rather than by
            // label.
            return Field<List<KeyRenderer>>(editor, "_keyboardkeyRenderers").Single(r => r.Key == key);
        }

        /// <summary>A control of the panels that the visual editor's extension window offers behind its Options buttons.</summary>
        static Control Offered(object editor, string name)
        {
            // Each Options button carries its panel in Tag. OfType drops buttons whose Tag is not
            // a Panel, and Single requires exactly one offered control with the name.
            return Descendants(Field<Form>(editor, "_extensionWindow")).OfType<Button>().Select(b => b.Tag).OfType<Panel>()
                .SelectMany(p => p.Controls.Find(name, true)).Single();
        }

        /// <summary>Picks the size 20 in a font dialog, then presses the button that gives <paramref name="result"/>.</summary>
        static Action<Form> Size20(DialogResult result)
        {
            // The returned action runs on the shown font dialog. It finds the one list with an
            // entry exactly "20", selects that entry, then closes the dialog with the given
            // result, so the OK and Cancel tests pick the same size.
            return d =>
            {
                ListBox sizes = Descendants(d).OfType<ListBox>().Single(l => l.FindStringExact("20") >= 0);
                sizes.SelectedIndex = sizes.FindStringExact("20");
                Answer(result)(d);
            };
        }

        [Fact]
        public void WindowShowsTheCurrentKeyboardAndFollowsTheModel()
        {
            CVKContext ctx = Start();
            // At start the window must be shown and not fully faded.
            Assert.True(Window.Visible && Window.Opacity > 0);
            KeyRenderer[] keys = KeyPanel.Controls.OfType<KeyRenderer>().ToArray();
            // The default keyboard has eight keys, and their renderers appear in this order.
            Assert.Equal(new[] { "A", "B", "C", "D", "Menu", "Hide", "Zoom+", "Zoom-" }, keys.Select(k => k.KeyLabel.Text));
            KeyRenderer b = Renderer("B");
            // A renderer's position is the key's model position scaled by the renderer's ratios
            // and truncated to int. B is at 80, 10, so with ratios 1.5 and 1 it would be drawn at
            // 120, 10.
            Assert.Equal(new Point((int)(80 * b.XRatio), (int)(10 * b.YRatio)), b.Location);

            AddKey(ctx.CurrentKeyboard, "E");
            // Adding E to the model adds a ninth renderer to the panel.
            Assert.Equal(9, KeyPanel.Controls.Count);
            ctx.CurrentKeyboard.DefaultZone.Remove(Key(ctx, "A"));
            Assert.DoesNotContain(KeyPanel.Controls.OfType<KeyRenderer>(), r => r.KeyLabel.Text == "A");

            // A layout change restarts the window once, however many changes came before.
            int stops = 0;
            // Only SkinInfoChanged events whose Info is null are counted, each as one stop. Other
            // changes add nothing.
            Service<ISkinManagerService>(ctx, SkinManagerId).SkinInfoChanged += (s, e) => stops += e.Info == null ? 1 : 0;
            VKeyboardLayout first = ctx.CurrentKeyboard.CurrentLayout;
            // Two switches, to the new layout and back, give the two stops asserted below. The
            // panel then again holds eight renderers, with E in and A out.
            ctx.CurrentKeyboard.CurrentLayout = ctx.CurrentKeyboard.AddLayout("Second");
            ctx.CurrentKeyboard.CurrentLayout = first;
            Assert.Equal(2, stops);
            Assert.Equal(8, KeyPanel.Controls.Count);

            // The other keyboard gets a size and a single key, so making it current rebuilds the
            // panel with Z alone.
            VKeyboard other = ctx.Add(new VKeyboard("Other"));
            other.CurrentLayout.Width = 100;
            other.CurrentLayout.Height = 60;
            AddKey(other, "Z");
            ctx.CurrentKeyboard = other;
            Assert.Equal("Z", KeyPanel.Controls.OfType<KeyRenderer>().Single().KeyLabel.Text);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void ClickOnAKeySendsItsCommand()
        {
            CVKContext ctx = Start();
            List<string> sent = new List<string>();
            // Every command the manager sends is recorded, so an empty list after the first click
            // shows that nothing was sent.
            Service<ICommandManagerService>(ctx, CommandManagerId).CommandSent += (s, e) => sent.Add(e.Command);

            // Released outside the key, the press is not a key press.
            Click(Renderer("B"), new Point(-5, 5));
            Assert.Empty(sent);
            // Released at 5, 5 inside B, the click sends B's command with the key text quoted.
            Click(Renderer("B"), new Point(5, 5));
            Assert.Equal(new[] { "sendKey \"b\"" }, sent);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void SkinMenuSavesLoadsConfiguresAndExits()
        {
            CVKContext ctx = Start();
            // The menu is a private field of the window, read by name.
            ContextMenuStrip menu = Field<ContextMenuStrip>(Window, "ContextSkinMenu");
            // The Menu key toggles the context menu: a first press shows it and a second hides it.
            Press(Key(ctx, "Menu"));
            Assert.True(menu.Visible);
            Press(Key(ctx, "Menu"));
            Assert.False(menu.Visible);

            string file = TestEnv.TempFile("ctx.xml");
            // Answering gives the file name to the dialog the item opens. The file then existing
            // shows the context was written.
            Answering(FileName(file), () => menu.Items["saveAsToolStripMenuItem"].PerformClick());
            Assert.True(System.IO.File.Exists(file));

            ctx.CurrentKeyboard.Rename("Renamed");
            // Loading the saved file brings back the keyboard name it had at save time, undoing
            // the rename.
            Answering(FileName(file), () => menu.Items["loadToolStripMenuItem"].PerformClick());
            Assert.Equal("Default", ctx.CurrentKeyboard.Name);

            // The skin configuration window edits the running window.
            ((ToolStripMenuItem)menu.Items["toolStripMenuItem1"]).DropDownItems["skinConfigurationToolStripMenuItem"].PerformClick();
            // The configuration window is taken as the last open form, just after the click opened
            // it.
            Form config = Application.OpenForms.Cast<Form>().Last();
            // Unchecking its only check box removes the running window's border.
            Descendants(config).OfType<CheckBox>().Single().Checked = false;
            Assert.Equal(FormBorderStyle.None, Window.FormBorderStyle);
            config.Close();

            bool exited = false;
            ctx.OnExitApplication += (s, e) => exited = true;
            // Exit asks first: No leaves the context running, and Yes raises OnExitApplication.
            Answering(Answer(DialogResult.No), () => menu.Items["exitToolStripMenuItem"].PerformClick());
            Assert.False(exited);
            Answering(Answer(DialogResult.Yes), () => menu.Items["exitToolStripMenuItem"].PerformClick());
            Assert.True(exited);
        }

        [Fact]
        public void MinimizeZoomAndFadingCommandsActOnTheWindow()
        {
            CVKContext ctx = Start();
            // The size before hiding is kept, to check that restoring gives it back.
            Size size = Window.Size;
            Press(Key(ctx, "Hide"));
            // With the keys hidden, the container's other child, the logo, is shown and the window
            // shrinks to its minimum size.
            Control logo = Window.ContainerPanel.Controls.Cast<Control>().Single(c => c != KeyPanel);
            Assert.True(logo.Visible && !KeyPanel.Visible);
            Assert.Equal(Window.MinimumSize, Window.Size);
            Control picture = logo.Controls[0];
            // The logo's picture gets a press and release and then a mouse-click event. After
            // these the keys show again and the earlier size is back.
            Click(picture, new Point(5, 5));
            Raise(picture, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.True(KeyPanel.Visible && !logo.Visible);
            Assert.Equal(size, Window.Size);

            int width = Window.ClientSize.Width;
            // Zoom+ widens the client area and Zoom- narrows it. Only the direction is checked,
            // not the amount.
            Press(Key(ctx, "Zoom+"));
            Assert.True(Window.ClientSize.Width > width);
            width = Window.ClientSize.Width;
            Press(Key(ctx, "Zoom-"));
            Assert.True(Window.ClientSize.Width < width);

            // Fading is written as its usage text says, with a comma after the name.
            FadingEventArgs fading = null;
            Service<IFadingCommandHandlerService>(ctx, FadingId).Fading += (s, e) => fading = e;
            // The duration arrives as given, while the opacities arrive as percentages: 50 becomes
            // 0.5 and 30 becomes 0.3.
            Press(AddKey(ctx.CurrentKeyboard, "F", "Fading(\"WindowsSkinForm\", 10, 50, 30)"));
            Assert.Equal(10, fading.Duration);
            Assert.Equal(0.5f, fading.InitialOpacity);
            Assert.Equal(0.3f, fading.MinimumOpacity);
            // Once fading has begun the window is not awake, and the UnFading command wakes it
            // again.
            Window.BeginFading();
            Assert.False(Window.IsAwaken);
            Press(AddKey(ctx.CurrentKeyboard, "U", "UnFading"));
            Assert.True(Window.IsAwaken);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void WindowPositionAndSizePersistAcrossAStopAndAStart()
        {
            TestEnv.NewUser();
            // Started without a file and without autostart, so the pointer driver can be disabled
            // before any plugin starts.
            CVKContext ctx = TestEnv.Start(null, false);
            // The pointer driver is optional: the skin stops without it.
            ctx.PluginManager[PointerDriverId].Status = PRIVOLIAPluginStatus.Disabled;
            ctx.PluginManager.AutoStart(false);
            // The bounds are set and pumped before the exit, so the window has them when the skin
            // stops.
            Window.Location = new Point(40, 30);
            Window.Size = new Size(400, 180);
            TestEnv.Pump();
            ctx.ExitApplication();
            // The stopped skin no longer follows the keyboard.
            ctx.CurrentKeyboard.CurrentLayout.Width = 300;

            // The restart keeps the same user, and the window comes back at 40, 30 with size 400
            // by 180, despite the layout width change made while stopped.
            ctx = TestEnv.Start();
            Assert.Equal(new Rectangle(40, 30, 400, 180), Window.Bounds);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void SkinEditorsChangeTheConfigurationAndTheWindow()
        {
            CVKContext ctx = Start();
            VKeyboardLayout layout = ctx.CurrentKeyboard.CurrentLayout;
            // The skin's configuration is read per edited object: the keyboard layout, a key
            // layout or an actual key layout.
            ICVKPluginConfigAccessor config = ctx.PluginManager[SkinId].Live.Config;
            // Not named .png: Mono's file dialog makes thumbnails of the images of the folder it
            // shows, and hangs when it is answered before they are made.
            string png = TestEnv.TempFile("key.img");
            // An 8 by 8 bitmap, PNG content under the other extension.
            new Bitmap(8, 8).Save(png, System.Drawing.Imaging.ImageFormat.Png);

            // In the keyboard layout's panel, transparency is written to the layout's
            // configuration and leaves the key panel with no background image.
            Control keyboardPanel = Editor(ctx, PRIVOLIATypeDescriptor.VKeyboardLayout, layout);
            ((CheckBox)Find(keyboardPanel, "IsTransparencyCheckBox")).Checked = true;
            Assert.Equal(true, config[layout]["IsTransparency"]);
            Assert.Null(KeyPanel.BackgroundImage);
            // The chosen file becomes the layout's UpImage, and every renderer shows that same
            // instance.
            Answering(FileName(png), () => Raise(Find(keyboardPanel, "UpImagePictureBox"), "OnClick", EventArgs.Empty));
            Image up = (Image)config[layout]["UpImage"];
            Assert.All(KeyPanel.Controls.OfType<KeyRenderer>(), r => Assert.Same(up, r.Image));

            // At key level, KeyTransparency is stored for A's key layout, and A's renderer then
            // has no image.
            Control keyPanel = Editor(ctx, PRIVOLIATypeDescriptor.VKeyLayout, Key(ctx, "A").CurrentLayout);
            ((CheckBox)Find(keyPanel, "ImageTransparencyCheckBox")).Checked = true;
            Assert.Equal(true, config[Key(ctx, "A").CurrentLayout]["KeyTransparency"]);
            Assert.Null(Renderer("A").Image);
            // "Show label" hides the label, not the key.
            ((CheckBox)Find(keyPanel, "ShowLabelCheckbox")).Checked = false;
            Assert.True(Renderer("A").Visible && !Renderer("A").KeyLabel.Visible);

            // An actual key's own image takes precedence over the layout's. B shows the instance
            // stored for its actual key layout, a different one from the layout's UpImage.
            VActualKeyLayout b = Key(ctx, "B").Current.CurrentLayout;
            Control actualKeyPanel = Editor(ctx, PRIVOLIATypeDescriptor.VActualKeyLayout, b);
            Answering(FileName(png), () => Raise(Find(actualKeyPanel, "pbKeyUp"), "OnClick", EventArgs.Empty));
            Assert.Same(config[b]["UpImage"], Renderer("B").Image);
            Assert.NotSame(up, Renderer("B").Image);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void KeyEditorsSkipAFileThatIsNoImageAndAnEdgeFollowsTheCursor()
        {
            CVKContext ctx = Start();
            ICVKPluginConfigAccessor config = ctx.PluginManager[SkinId].Live.Config;
            string bad = TestEnv.TempFile("bad.img");
            // Plain text under an image extension. Choosing it must leave UpImage unset rather
            // than store anything.
            System.IO.File.WriteAllText(bad, "not an image");
            VKey a = Key(ctx, "A");
            Control keyPanel = Editor(ctx, PRIVOLIATypeDescriptor.VKeyLayout, a.CurrentLayout);
            Answering(FileName(bad), () => Raise(Find(keyPanel, "UpImagePictureBox"), "OnClick", EventArgs.Empty));
            Assert.Null(config[a.CurrentLayout]["UpImage"]);

            // The included picture's right edge, pressed then dragged 5 and 6 px out, ends 6 px wider.
            Control actualKeyPanel = Editor(ctx, PRIVOLIATypeDescriptor.VActualKeyLayout, a.Current.CurrentLayout);
            ((CheckBox)Find(actualKeyPanel, "cbIncludedPicture")).Checked = true;
            ((CheckBox)Find(actualKeyPanel, "cbMovePictureBox")).Checked = true;
            // Including the picture and allowing it to move are both checked before the drag, so
            // the picture box takes the mouse moves.
            Control picture = Find(actualKeyPanel, "pbIncluded");
            int width = picture.Width;
            // With a width of 50: pressed at 48, then moved to 53 and 54, the width ends at 56.
            // That is the original plus the 6 px between the press and the last move, not plus
            // both moves added together.
            Raise(picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, width - 2, 10, 0));
            Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, width + 3, 10, 0));
            Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, width + 4, 10, 0));
            Assert.Equal(width + 6, picture.Width);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void TheSkinRunsWithoutItsSkinManagerAndWithoutACurrentKeyboard()
        {
            TestEnv.NewUser();
            // Without autostart, so the skin manager can be disabled before anything starts.
            CVKContext ctx = TestEnv.Start(null, false);
            ctx.PluginManager[SkinManagerId].Status = PRIVOLIAPluginStatus.Disabled;
            // One more plugin, given only by its identifier, is disabled as well.
            ctx.PluginManager[new Guid("{2F01C819-0D9A-438d-AF3B-F115091FAB70}")].Status = PRIVOLIAPluginStatus.Disabled;
            ctx.PluginManager.AutoStart(false);
            // With these plugins off, the skin still runs and shows the eight default keys.
            Assert.True(ctx.PluginManager[SkinId].Live.IsRunning && Window.Visible);
            Assert.Equal(8, KeyPanel.Controls.Count);

            // The current keyboard removed, as the basic editor's Remove keyboard does.
            ctx.Remove(ctx.CurrentKeyboard.Name);
            // RecomputeZones is reached through reflection on the skin's service object. With no
            // current keyboard it must return normally, since any exception it throws fails the
            // test.
            object skin = Service<object>(ctx, SkinId);
            skin.GetType().GetMethod("RecomputeZones").Invoke(skin, null);
            ctx.PluginManager.StopAllPlugins();
            // After the stop, the skin reports that it is no longer running.
            Assert.False(ctx.PluginManager[SkinId].Live.IsRunning);
        }

        [Fact]
        public void TheSettingsPanelsLabelsAreHighEnoughForTheirText()
        {
            CVKContext ctx = Start();
            // Auto-scroll panels are built like the skin editor's, but from the only editor listed
            // for each type with that owner.
            Func<PRIVOLIATypeDescriptor, object, Control> scanPanel = (type, o) => ctx.PluginManager.GetEditorPlugins(type, AutoScrollId).Single().Edition.CreatePanel(type, o);
            // Skin editor panels for the user, the layout and a key layout, plus auto-scroll
            // panels for the user, keyboard and key. Null is the edited object for the user
            // panels.
            Control[] panels =
            {
                Editor(ctx, PRIVOLIATypeDescriptor.User, null),
                Editor(ctx, PRIVOLIATypeDescriptor.VKeyboardLayout, ctx.CurrentKeyboard.CurrentLayout),
                Editor(ctx, PRIVOLIATypeDescriptor.VKeyLayout, Key(ctx, "A").CurrentLayout),
                scanPanel(PRIVOLIATypeDescriptor.User, null),
                scanPanel(PRIVOLIATypeDescriptor.VKeyboard, ctx.CurrentKeyboard),
                scanPanel(PRIVOLIATypeDescriptor.VKey, Key(ctx, "A")),
            };
            // Mono draws nothing of a label whose one line of text does not fit its height.
            Assert.All(panels.SelectMany(Descendants).OfType<Label>(), l => Assert.True(TextRenderer.MeasureText(l.Text, l.Font).Height <= l.Height, l.Text));
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void TheVisualEditorOffersThePanelOfTheSelectedKeysActualKey()
        {
            CVKContext ctx = Start();
            // The visual editor is started first, so its renderers and extension window exist.
            object editor = StartVisualEditor(ctx);
            // Clicking B's renderer in the editor selects B, so the offered panels belong to B's
            // actual key.
            Click(Shown(editor, Key(ctx, "B")), new Point(5, 5));
            Control changeFont = Offered(editor, "bChangeFont");
            // Picking 20 with OK stores a 20-point font for B's actual key layout, and the skin's
            // renderer for B uses that same instance.
            Answering(Size20(DialogResult.OK), () => Raise(changeFont, "OnClick", EventArgs.Empty));
            Font font = (Font)ctx.PluginManager[SkinId].Live.Config[Key(ctx, "B").Current.CurrentLayout]["Font"];
            Assert.Equal(20, font.Size);
            Assert.Same(font, Renderer("B").KeyLabel.Font);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void AKeysShowLabelIsKeptInTheContext()
        {
            CVKContext ctx = Start();
            object editor = StartVisualEditor(ctx);
            Click(Shown(editor, Key(ctx, "A")), new Point(5, 5));
            ((CheckBox)Offered(editor, "ShowLabelCheckbox")).Checked = false;
            // Unchecking Show label for A is kept in the saved context. Started again from that
            // file, A's label is hidden while B's stays shown.
            string file = TestEnv.TempFile("ctx.xml");
            Assert.True(ctx.ContextSave(file));
            ctx.PluginManager.StopAllPlugins();

            ctx = TestEnv.Start(file);
            Assert.False(Renderer("A").KeyLabel.Visible);
            Assert.True(Renderer("B").KeyLabel.Visible);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void CancelInChangeFontLeavesTheFontAsItWas()
        {
            CVKContext ctx = Start();
            object editor = StartVisualEditor(ctx);
            ICVKPluginConfigAccessor config = ctx.PluginManager[SkinId].Live.Config;
            VKey a = Key(ctx, "A");
            // For each edited object: note its stored font, click the given control, open the
            // named font button and cancel after picking 20. The stored font must then be the same
            // instance as before, or still null if none was set.
            Action<Control, string, object> cancel = (clicked, button, edited) =>
            {
                object font = config[edited]["Font"];
                Click(clicked, new Point(5, 5));
                Control changeFont = Offered(editor, button);
                Answering(Size20(DialogResult.Cancel), () => Raise(changeFont, "OnClick", EventArgs.Empty));
                Assert.Same(font, config[edited]["Font"]);
            };
            // The keyboard's panel, the key's and its actual key's.
            cancel(Field<Control>(editor, "_middlePanel"), "OpenFDButton", ctx.CurrentKeyboard.CurrentLayout);
            // A's renderer is clicked twice: OpenFDButton edits A's key layout, and bChangeFont
            // edits its actual key layout.
            cancel(Shown(editor, a), "OpenFDButton", a.CurrentLayout);
            cancel(Shown(editor, a), "bChangeFont", a.Current.CurrentLayout);
            ctx.PluginManager.StopAllPlugins();
        }

        [Fact]
        public void SkinManagerLearnsTheWindowAndMovesIt()
        {
            CVKContext ctx = Start();
            // The focused skin is read after the window moves, so its name and bounds must follow
            // the window.
            ISkinManagerService manager = Service<ISkinManagerService>(ctx, SkinManagerId);
            Window.Location = new Point(20, 25);
            SkinInfo info = manager.FocusedSkin;
            Assert.Equal("WindowsSkinForm", info.Name);
            Assert.Equal(Window.Bounds, new Rectangle(info.XPosition, info.YPosition, info.Width, info.Height));

            // Setting the focused skin moves and resizes the window to the given bounds. Once the
            // plugins stop, no skin is focused.
            manager.FocusedSkin = new SkinInfo("WindowsSkinForm", 60, 70, 320, 160);
            Assert.Equal(new Rectangle(60, 70, 320, 160), Window.Bounds);
            ctx.PluginManager.StopAllPlugins();
            Assert.Null(manager.FocusedSkin);
        }
    }
}
