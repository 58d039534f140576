/*
 * Adds a radar-style pointer plugin. On Start it seeds the user settings, builds or reuses an
 * on-screen keyboard named Mouse, and hands a config built from those settings to a RadarBehaviour
 * along with a PointerDeviceRadarForm. The Mouse keyboard has six action keys, nine direction keys
 * and a back key. Move and action commands raised by the radar service go to that behaviour while
 * the plugin's proxy reports it running. The Mouse keyboard is resized whenever it becomes
 * current, and removing it stops the plugin; Stop disposes the behaviour and form, clears the
 * keyboard and zone references and detaches every handler Start attached.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Plugin identified by the GUID below, started manually by default; it owns the Mouse keyboard
    /// it creates and routes radar service commands to its current pointer behaviour.
    /// </summary>
    [PRIVOLIAPluginInfo(
            "{0BAF307A-7B50-4b5d-84EC-620876E80C7B}",
            DefaultPluginStatus = PRIVOLIAPluginStatus.Manual,
            Version = "1.0",
            Categories = new[]
          {
              "Accessibility"
          },
          PublicName = "Radar",
          Description = "Permet d'utiliser une souris grâce à un déplacement semblabe à un radar."
            )]
    public class PointerDeviceRadar : CVKPluginBase
    {
        #region Constants

        // Size of each generated key in layout units; with BaseSpace it sets the 3-column key grid
        // built in CreateRadarContext.
        private const int BaseWidth = 40;
        private const int BaseHeight = 40;
        // Gap between keys and from the layout edge; InitConfig also uses it as the default for
        // mouseSpeed, crossSpeed and arrowMove.
        private const int BaseSpace = 10;
        // Serves as the keyboard name looked up in CVKContext and as the prefix of the zone names,
        // giving "MouseAction" and "MouseMove".
        public const string ZoneAndKeyboardName = "Mouse";

        #endregion

        // Created in Start, passed to RadarBehaviour and disposed in Stop.
        private PointerDeviceRadarForm _radarForm;

        #region Constructor

        // Empty: the service properties are only used from Start onward.
        public PointerDeviceRadar()
        {

        }

        #endregion

        #region Services

        /// <summary>
        /// Service StdSkin
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public IStdSkinService StdSkinService { get; set; }

        /// <summary>
        /// Service Keyboard Change
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public IKeyboardChangeService KeyboardChange { get; set; }

        /// <summary>
        /// Service Keyboard Listener
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public IKeyboardListenerService KeyboardListener { get; set; }

        /// <summary>
        /// Service de mapping de souris
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public IPointerDeviceDriver PointerDeviceDriver { get; set; }

        /// <summary>
        /// Service de timer 
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public ICVKCommonTimer Timer { get; set; }

        /// <summary>
        /// Service de radar de souris
        /// </summary>
        [Service(Requires = PluginRequirements.MustExist)]
        public IPointerDeviceRadarService RadarService { get; set; }

        /// <summary>
        /// Service de Scroller
        /// </summary>
        [Service(Requires = PluginRequirements.OptionalTryStart)]
        public IScrollerService Scroller { get; set; }


        #endregion

        #region Behaviours

        /// <summary>Gets or sets the current pointer movebehaviour.</summary>
        private IPointerMoveBehaviour CurrentBehaviour { get; set; }

        #endregion

        #region Start and Stop

        /// <summary>
        /// Start the plugin
        /// </summary>
        public override void Start()
        {
            // Runs first so every setting read below already has a default when the user never set
            // one.
            InitConfig(); 

            // Stop detaches exactly these four handlers, so any new subscription added here must
            // also be removed there.
            RadarService.PointerDeviceRadarActionCommandSent += RadarService_PointerDeviceRadarActionCommandSent;
            RadarService.PointerDeviceRadarMoveCommandSent += RadarService_PointerDeviceRadarMoveCommandSent;
            CVKContext.CurrentKeyboardChanged += CVKContext_CurrentKeyboardChanged;
            CVKContext.KeyboardRemoved += CVKContext_KeyboardRemoved;
            _radarForm = new PointerDeviceRadarForm();

            var config = new PointerDeviceRadarConfig();
            // Convert.ToInt32 accepts any convertible stored value; the direct casts further down
            // throw InvalidCastException if the stored object has another type.
            config.RotateSpeed = Convert.ToInt32(Proxy.Config.User["rotateSpeed"]);
            config.MouseSpeed = Convert.ToInt32(Proxy.Config.User["mouseSpeed"]);
            config.CrossSpeed = Convert.ToInt32(Proxy.Config.User["crossSpeed"]);
            config.DragDropInterval = Convert.ToInt32(Proxy.Config.User["dragAndDropInterval"]);
            // The stored value is unboxed as a Color, and the line is drawn 5 units wide.
            config.Pen = new Pen((Color)Proxy.Config.User["colorLine"], 5);

            // Copies the key, pointer button and extra info from the user settings; the Contacter
            // constructor defaults are all overwritten here.
            var contacter = new Contacter
                                {
                                    DefineKey = (Keys) Proxy.Config.User["defineKey"],
                                    Button = (ButtonInfo) Proxy.Config.User["DefinedPointer"],
                                    ExtraInfo = (string) Proxy.Config.User["extraInfo"]
                                };

            config.DefinedContacter = contacter;

            // Builds the keyboard before the behaviour exists, so the behaviour is created against
            // a context that already has the Mouse keyboard.
            CreateRadarContext();
            // Only after this line are move and action events forwarded anywhere; both handlers
            // call into this property.
            CurrentBehaviour = new RadarBehaviour(this, config, _radarForm);
        }

        #endregion

        #region Event CVKContext

        /// <summary>Removes the mouse keyboard.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PRIVOLIA.Kernel.VKeyboardEventArgs" /> instance containing the event data.</param>
        private void CVKContext_KeyboardRemoved(object sender, VKeyboardEventArgs e)
        {
            // Stops only when the plugin is running and the removed keyboard is the one held in
            // MouseKeyboard, compared with ==; after Stop that property is null, so later removals
            // are ignored.
            if (Proxy.IsRunning && e.Keyboard == MouseKeyboard)
            {
                Stop();
            }
        }

        #endregion

        #region Radar Context

        /// <summary>Gets or sets the mouse keyboard.</summary>
        private VKeyboard MouseKeyboard { get; set; }

        /// <summary>Gets or sets the mouse move zone.</summary>
        private VKeyboardZone MouseMoveZone { get; set; }

        /// <summary>Gets or sets the mouse action zone.</summary>
        private VKeyboardZone MouseActionZone { get; set; }

        /// <summary>Creates the radar context.</summary>
        private void CreateRadarContext()
        {
            // An existing keyboard named Mouse is reused as is: the block below is skipped and no
            // zones or keys are built or rewired.
            MouseKeyboard = CVKContext[ZoneAndKeyboardName];

            if (MouseKeyboard == null)
            {
                // Registering with CVKContext makes the keyboard reachable by name for later
                // Starts and for the back key's Keyboard.Change command.
                MouseKeyboard = new VKeyboard(ZoneAndKeyboardName);
                CVKContext.Add(MouseKeyboard);
                // Sized now: the skin's keyboard-change handler may size its window before ours runs.
                MouseKeyboard.CurrentLayout.Width = 210;
                MouseKeyboard.CurrentLayout.Height = 300;

                // FindOrCreateZone with the prefixed names gives the zones "MouseAction" and
                // "MouseMove".
                MouseActionZone = MouseKeyboard.FindOrCreateZone(string.Format("{0}Action", ZoneAndKeyboardName));
                MouseMoveZone = MouseKeyboard.FindOrCreateZone(string.Format("{0}Move", ZoneAndKeyboardName));

                // The scroller is optional: without it the keys are still built.
                if (Scroller != null)
                {
                    // Both zones get scroll capture, so the action and direction keys are treated
                    // alike by the scroller.
                    Scroller.SetScrollCaptureState(MouseMoveZone, true);
                    Scroller.SetScrollCaptureState(MouseActionZone, true);
                }

                //Default image
                StdSkinService.SetBackgroundImage(MouseKeyboard.CurrentLayout, PointerDeviceRadarResource.Back);

                // Builds 15 keys in a 5-row, 3-column grid filled row by row: i 0 to 5 form the
                // two action rows and i 6 to 14 the three direction rows.
                for (var i = 0; i < 15; i++)
                {
                    var currentKey = new VKey();

                    // Indices 0 to 5 give the action zone exactly six keys; that count is what the
                    // Y lookup below relies on.
                    if (i <= 5)
                    {
                        MouseActionZone.Add(currentKey);
                    }
                    else
                    {
                        MouseMoveZone.Add(currentKey);
                    }

                    var actual = currentKey.Current;

                    actual.CurrentLayout.W = BaseWidth;
                    actual.CurrentLayout.H = BaseHeight;
                    // Column c = i % 3 gives X = 40c + 10(c+1): 10, 60 and 110, so a 10-unit gap
                    // separates the columns and the right column ends at 150 inside the 210-wide
                    // layout.
                    actual.CurrentLayout.X = i%3*BaseWidth + (i%3 + 1)* BaseSpace;
                    // Starting value only; column 0 adds the row offset below, and columns 1 and 2
                    // overwrite it completely.
                    actual.CurrentLayout.Y = (i%3 + 1)*BaseSpace;

                    if ((i % 3) == 0)
                    {
                        // Row r = i / 3 adds 50r, so column-0 keys sit at Y 10, 60, 110, 160 and
                        // 210; the last row ends at 250, above the back key at 260.
                        actual.CurrentLayout.Y += (i/3)*BaseHeight + (i/3)*BaseSpace;
                    }
                    else
                    {
                        // Columns 1 and 2 take Y from the key added just before them in the same
                        // zone. For i up to 5 the action zone already holds i+1 keys, so index i-1
                        // is read. From i = 6 the action zone holds 6 keys and the move zone is
                        // read at i-7; e.g. i = 7 reads move key 0, the key built at i = 6.
                        actual.CurrentLayout.Y = i < MouseActionZone.Count ? MouseActionZone[i - 1].Y : MouseMoveZone[i - MouseActionZone.Count - 1].Y;
                    }

                    // The loop index selects the key's images and command, so the grid order and
                    // the mapping in SetResourceToActualKeyByIndex must change together.
                    SetResourceToActualKeyByIndex(i, actual, StdSkinService);    
                }

                // The back key goes in the default zone, not the action or move zone, so the
                // scroller capture set above does not cover it.
                var backKey = new VKey();
                MouseKeyboard.DefaultZone.Add(backKey);
                var backActual = backKey.Current;

                // Placed at X 20 to 140 and Y 260 to 300, under the grid and ending on the
                // 300-high layout's bottom edge.
                backActual.CurrentLayout.X = 20;
                backActual.CurrentLayout.Y = 260;
                backActual.CurrentLayout.W = 120;
                backActual.CurrentLayout.H = 40;
                StdSkinService.SetDownImage(backActual.CurrentLayout, PointerDeviceRadarResource.RadarBackHover);
                StdSkinService.SetUpImage(backActual.CurrentLayout, PointerDeviceRadarResource.RadarBack);
                // The target name is captured once, when the Mouse keyboard is created: the back
                // key always returns to whichever keyboard was current at that moment.
                backActual.OnKeyPressedCommands = new[] { string.Format("Keyboard.Change(\"{0}\")", CVKContext.CurrentKeyboard.Name) };
            }
        }

        /// <summary>Current Keyboard Changed</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PRIVOLIA.Kernel.CurrentKeyboardChangedEventArgs" /> instance containing the event data.</param>
        private void CVKContext_CurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            // Reapplies the same 210 by 300 size set in CreateRadarContext each time the Mouse
            // keyboard becomes current; the two pairs of numbers must stay equal.
            if (e.CurrentKeyboard != null && e.CurrentKeyboard.Name == ZoneAndKeyboardName)
            {
                e.CurrentKeyboard.CurrentLayout.Width = 210;
                e.CurrentKeyboard.CurrentLayout.Height = 300;
            }
        }

        #endregion

        #region RadarService event

        /// <summary>EventRaisedWhenPointerDeviceRadarMoveCommandSent</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PointerDeviceMoveCommandEventArgs" /> instance containing the event data.</param>
        private void RadarService_PointerDeviceRadarMoveCommandSent(object sender, PointerDeviceMoveCommandEventArgs e)
        {
            // Events can still arrive from the radar service while the proxy is not running; those
            // are dropped.
            if (Proxy.IsRunning)
            {
                CurrentBehaviour.PointerMove(e.Direction);
            }
        }

        /// <summary>Events the raised when pointer device radar action command sent.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PointerDeviceActionCommandEventArgs" /> instance containing the event data.</param>
        private void RadarService_PointerDeviceRadarActionCommandSent(object sender, PointerDeviceActionCommandEventArgs e)
        {
            // Same guard as the move handler: actions reach the behaviour only while the proxy is
            // running.
            if (Proxy.IsRunning)
            {
                CurrentBehaviour.PointerAction(e.Action);
            }
        }

        #endregion

        #region Init Config

        /// <summary>Sets the resource to actual key by index.</summary>
        /// <param name="i">The i.</param>
        /// <param name="actualKey">The actual key.</param>
        /// <param name="skin">The skin.</param>
        private static void SetResourceToActualKeyByIndex(int i, VActualKey actualKey, IStdSkinService skin)
        {
            // Index 0 to 5 gives the action commands Radar, Cross, Drag, Click, DoubleClick and
            // RightClick. Index 6 to 14 gives moves TL, T, TR, L, C, R, BL, B, BR, which follows
            // the row-major grid positions. Any other index leaves the key without images or a
            // command.
            if (i == 0)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgRadar);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgRadar_Hover);
                // The verbatim string's doubled quotes make the command text Action followed by
                // "Radar" in quotes; the other keys follow the same Action or Move pattern.
                actualKey.OnKeyPressedCommands = new[] { @"Action""Radar""" };
            }

            if (i == 1)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgCross);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgCross_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Action""Cross""" };
            }

            if (i == 2)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseClicDrag);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseClicDrag_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Action""Drag""" };
            }

            if (i == 3)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseClic);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseClic_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Action""Click""" };
            }

            if (i == 4)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseDoubleClic);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseDoubleClic_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Action""DoubleClick""" };
            }

            if (i == 5)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseRightClic);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgMouseRightClic_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Action""RightClick""" };
            }

            if (i == 6)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpLeft);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpLeft_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""TL""" };
            }

            if (i == 7)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpMiddle);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpMiddle_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""T""" };
            }

            if (i == 8)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpRight);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerUpRight_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""TR""" };
            }

            if (i == 9)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleLeft);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleLeft_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""L""" };
            }

            if (i == 10)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleMiddle);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleMiddle_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""C""" };
            }

            if (i == 11)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleRight);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerMiddleRight_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""R""" };
            }

            if (i == 12)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownLeft);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownLeft_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""BL""" };
            }

            if (i == 13)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownMiddle);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownMiddle_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""B""" };
            }

            if (i == 14)
            {
                skin.SetUpImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownRight);
                skin.SetDownImage(actualKey.CurrentLayout, PointerDeviceRadarResource.PointerDeviceRadarImgPointerDownRight_Hover);
                actualKey.OnKeyPressedCommands = new[] { @"Move""BR""" };
            }
        }

        /// <summary>Inits the config.</summary>
        public void InitConfig()
        {
            // Each setting gets a default here; Start reads these keys right after this call.
            Proxy.Config.User.TryAdd("rotateSpeed", 20);
            Proxy.Config.User.TryAdd("mouseSpeed", BaseSpace);
            Proxy.Config.User.TryAdd("defineKey", Keys.Space);
            Proxy.Config.User.TryAdd("DefinedPointer", ButtonInfo.None);
            Proxy.Config.User.TryAdd("extraInfo", "Right");
            Proxy.Config.User.TryAdd("crossSpeed", BaseSpace);
            Proxy.Config.User.TryAdd("colorLine", Color.Red);
            Proxy.Config.User.TryAdd("dragAndDropInterval", 50);
            Proxy.Config.User.TryAdd("dragAndDropCheck", CheckState.Unchecked);
            Proxy.Config.User.TryAdd("arrowMove", BaseSpace);
        }

        #endregion

        #region Contacter

        /// <summary>Contacter Implementation</summary>
        private class Contacter : IContacter
        {
            /// <summary>
            /// Defaults for a contacter with nothing defined: no key, no button and empty extra
            /// info.
            /// </summary>
            public Contacter()
            {
                Button = ButtonInfo.None;
                ExtraInfo = string.Empty;
                DefineKey = Keys.None;
            }

            /// <summary>Gets or sets the define key.</summary>
            /// <value>The define key.</value>
            public Keys DefineKey { get; set; }

            /// <summary>Gets or sets the button.</summary>
            /// <value>The button.</value>
            public ButtonInfo Button { get; set; }

            /// <summary>Gets or sets the extra information.</summary>
            /// <value>The extra information.</value>
            public string ExtraInfo { get; set; }
        }

        #endregion

        #region Implementation Plugin

        /// <summary>
        /// Stop the plugin
        /// </summary>
        public override void Stop()
        {
            // The behaviour is disposed before the form it was given, and the property is nulled
            // so a later event cannot reach the disposed behaviour.
            if (CurrentBehaviour != null)
            {
                CurrentBehaviour.Dispose();
                CurrentBehaviour = null;
            }

            // The keyboard itself stays registered in CVKContext; only this plugin's references
            // are cleared, so the next Start finds and reuses it by name.
            _radarForm.Dispose();
            MouseActionZone = null;
            MouseMoveZone = null;
            MouseKeyboard = null;

            // Removes the same four handlers Start attached, so a later Start does not attach
            // duplicates.
            RadarService.PointerDeviceRadarActionCommandSent -= RadarService_PointerDeviceRadarActionCommandSent;
            RadarService.PointerDeviceRadarMoveCommandSent -= RadarService_PointerDeviceRadarMoveCommandSent;
            CVKContext.CurrentKeyboardChanged -= CVKContext_CurrentKeyboardChanged;
            CVKContext.KeyboardRemoved -= CVKContext_KeyboardRemoved;
        }

        #endregion
    }
}
