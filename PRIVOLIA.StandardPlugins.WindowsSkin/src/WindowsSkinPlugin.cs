/*
 * Hosts a keyboard skin in a Windows Forms window. Start builds a form holding a keyboard panel
 * and a small minimized panel, fills in missing configuration defaults and picks the saved
 * keyboard. It then sizes and shows the window and wires keyboard, mouse and timer events; Stop
 * saves the window bounds and keyboard name and tears these down again. Optional services injected
 * through the property setters feed pointer presses, highlights, zoom, menu, fading and minimize
 * requests into handlers that drive the form and panel. Window position and size flow both ways
 * with a skin manager through UpdateSkinInfo and OnSkinInfoChanged, guarded by _imMoving, and a
 * layout change of the current keyboard restarts the whole plugin.
 */
using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.StandardPlugins.WindowsSkin.Properties;
using CVK.Services;
using System.Windows.Forms;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    /// <summary>
    /// Classe implémentant les fonctionnalités d'un skin standard du CVK.
    /// </summary>
    [PRIVOLIAPluginInfo("{28DA9022-E77C-41e6-807C-85119B07E70B}",
        PublicName = "aaaa",
        DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Version = "1.0",
        Categories = new string[] { "Visual" }
        )]
    public class WindowsSkinPlugin : CVKPluginBase, IStdSkinService
    {
        // Window message values passed to Win32.SendMessage. OnMouseDown sends WM_NCLBUTTONDOWN
        // with HT_CAPTION so that a press on the keyboard panel drags the whole window as if its
        // caption were grabbed. OnMouseUp sends WM_SYSCOMMAND with SC_DRAGMOVE on every release.
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_DRAGMOVE = 0xF012;

        #region Attributes
        // Started when the pointer leaves the panel with fading enabled, and stopped when it comes
        // back. Each tick fades the form.
        private System.Windows.Forms.Timer _inactivityTimer;
        private WindowsSkinForm _wsForm;
        private WindowsSkinPanel _wsPanel;
        private MinimizeWindowsSkinPanel _wsMinimizePanel;
        // True only while UpdateSkinInfo assigns FocusedSkin. This lets OnSkinInfoChanged tell the
        // plugin's own report apart from an outside change, so it does not move the form back.
        private bool _imMoving;
        private IPointerDeviceDriver _pointerDeviceDriver;
        private IKeyHighLighterService _keyHighLighterService;
        private ISkinManagerService _skinManager;
        private IZoomActionCommandHandlerService _zoomAction;
        private IMenuCommandHandlerService _menuService;
        private ILogService _logService;
        private IFadingCommandHandlerService _fadingService;
        private IChangeFormStateCommandHandlerService _minimizeService;
        // Press point inside the minimized panel. MoveMinimizePanel measures drag offsets against
        // it, and _minimizePanelMoving decides whether they are applied.
        private Point _minimizePanelMouseDownLocation;
        private bool _minimizePanelMoving;
        private Point _mouseStartOnPanel;
        // Screen position of the last press reported by the pointer driver. The skin menu opens at
        // this point.
        private Point _mouseStartOnScreen;
        // Set when a press starts outside the panel, so MouseEnter and MouseLeave skip hover and
        // fading reactions while that press crosses the panel. Any button release clears both
        // press flags.
        private bool _externMouseDown;
        private bool _skinPanelMouseDown;
        // Nesting depth of IStdSkinService.SuspendLayout calls. While it is above zero, key
        // property changes are not redrawn, and it never goes below zero.
        private int _layoutSuspendCount;
        #endregion
        #region Properties
        // Each service setter detaches its handlers from the old instance before attaching them to
        // the new one. Replacing or clearing a service therefore never leaves a handler subscribed
        // twice or left on a stale instance.
        [Service(Requires = PluginRequirements.Optional)]
        public IFadingCommandHandlerService FadingService
        {
            get { return _fadingService; }
            set
            {
                if (_fadingService != null)
                {
                    _fadingService.WakeUp -= OnUnFadingDetected;
                }
                _fadingService = value;
                if (_fadingService != null)
                {
                    _fadingService.WakeUp += OnUnFadingDetected;
                }

            }
        }

        // Required service: its MenuOpen event is the only way the skin menu is toggled.
        [Service(Requires = PluginRequirements.MustExistAndRun)]
        public IMenuCommandHandlerService Menu
        {
            get
            {
                return _menuService;
            }
            set
            {
                if (_menuService != null)
                {
                    _menuService.MenuOpen -= OnMenuOpen;
                }

                _menuService = value;

                if (_menuService != null)
                {
                    _menuService.MenuOpen += OnMenuOpen;
                }

            }
        }

        [Service(Requires = PluginRequirements.Optional)]
        public ILogService LogService
        {
            get
            {
                return _logService;
            }
            set
            {
                _logService = value;
            }
        }

        // Presses from this driver are screen-wide events, unlike the panel's own mouse events.
        // They are used to spot presses outside the panel and to place the menu.
        [Service(Requires = PluginRequirements.Optional)]
        public IPointerDeviceDriver PointerDeviceDriver
        {
            get
            {
                return _pointerDeviceDriver;
            }
            set
            {
                if (_pointerDeviceDriver != null)
                {
                    _pointerDeviceDriver.PointerButtonDown -= OnPointerButtonDown;
                    _pointerDeviceDriver.PointerButtonUp -= OnPointerButtonUp;
                }

                _pointerDeviceDriver = value;

                if (_pointerDeviceDriver != null)
                {
                    _pointerDeviceDriver.PointerButtonDown += OnPointerButtonDown;
                    _pointerDeviceDriver.PointerButtonUp += OnPointerButtonUp;
                }
            }
        }

        [Service(Requires = PluginRequirements.Optional)]
        public ISkinManagerService SkinManager
        {
            get
            {
                return _skinManager;
            }
            set
            {
                _skinManager = value;
            }
        }

        // Highlights announced by this service reach the panel through OnNewHighLight.
        [Service(Requires = PluginRequirements.Optional)]
        public IKeyHighLighterService KeyHighLighterPlugin
        {
            get
            {
                return _keyHighLighterService;
            }
            set
            {
                if (_keyHighLighterService != null)
                {
                    _keyHighLighterService.HighLighted -= OnNewHighLight;
                }

                _keyHighLighterService = value;

                if (_keyHighLighterService != null)
                {
                    _keyHighLighterService.HighLighted += OnNewHighLight;
                }
            }
        }

        [Service(Requires = PluginRequirements.Optional)]
        public IZoomActionCommandHandlerService ZoomAction
        {
            get
            {
                return _zoomAction;
            }
            set
            {
                if (_zoomAction != null)
                {
                    _zoomAction.ZoomAction -= OnZoomAction;
                }

                _zoomAction = value;

                if (_zoomAction != null)
                {
                    _zoomAction.ZoomAction += OnZoomAction;
                }
            }
        }

        // Its ChangeState event minimizes the form, and OnMaximize reports back to it once the
        // form is restored.
        [Service(Requires = PluginRequirements.Optional)]
        public IChangeFormStateCommandHandlerService MinizerService
        {
            get
            {
                return _minimizeService;
            }
            set
            {
                if (_minimizeService != null)
                {
                    _minimizeService.ChangeState -= GoMinimize;
                }
                _minimizeService = value;
                if (_minimizeService != null)
                {
                    _minimizeService.ChangeState += GoMinimize;
                }
            }
        }
        #endregion
        #region CVKBase

        /// <summary>
        /// Démarrage du plugin.
        /// </summary>
        public override void Start()
        {
            // Order matters here. The form and panels must exist before Initialization configures
            // them, and Initialization fills in the defaults and shows the form before
            // InfoCommunication reports the form's bounds.
            Creation();
            Initialization();
            InfoCommunication();
            TimersInitialization();

            // Reassigning the same driver runs the setter again: it removes and re-adds the
            // pointer handlers. This restores them after Stop detached them during a Restart,
            // while keeping a single subscription.
            PointerDeviceDriver = _pointerDeviceDriver;
        }

        #region Register
        /// <summary>
        /// Créations et enregistrement des évènements de création.
        /// </summary>
        private void Creation()
        {
            // A fresh form and fresh panels are built on every Start, so Restart yields new
            // controls. Most handlers attached here are removed again in Stop before the form is
            // disposed.
            _wsPanel = new WindowsSkinPanel(this.Proxy);
            _wsMinimizePanel = new MinimizeWindowsSkinPanel();
            _wsMinimizePanel.MouseDown += BeginMovingMinimizePanel;
            _wsMinimizePanel.MouseUp += FinishMovingMinimizePanel;
            _wsMinimizePanel.MouseMove += MoveMinimizePanel;
            _wsMinimizePanel.MouseDoubleClick += OnMaximize;
            _wsForm = new WindowsSkinForm(this.Proxy);
            _wsForm.ClientSizeChanged += OnFormClientSizeChanged;
            _wsForm.FormClosing += OnFormClosing;
            _wsForm.LocationChanged += OnLocationChanged;
            _wsForm.ResizeEnd += OnResizeEnded;
            // Both panels share the form's container, and only one is shown at a time. GoMinimize
            // and OnMaximize switch between them.
            _wsForm.ContainerPanel.Controls.Add(_wsPanel);
            _wsForm.ContainerPanel.Controls.Add(_wsMinimizePanel);


            // The skin manager is optional: without one the window starts unmanaged.
            if (_skinManager != null)
                _skinManager.SkinInfoChanged += OnSkinInfoChanged;
        }

        /// <summary>
        /// Déroulement de l'initalisation.
        /// </summary>
        private void Initialization()
        {
            // The skin starts in its normal, unminimized state.
            _wsMinimizePanel.Hide();
            // Defaults go in first because every later line casts user values read back from the
            // configuration.
            LoadDefaultUserConfiguration();
            // Reselects the keyboard name saved by Stop. If several keyboards share that name, the
            // loop keeps the last match; with no match, the current keyboard stays as it was.
            if ((string)Proxy.Config.User["CurrentKeyboardName"] != null)
            {
                foreach (VKeyboard vk in Proxy.CVKContext)
                {
                    if (vk.Name == (string)Proxy.Config.User["CurrentKeyboardName"])
                    {
                        Proxy.CVKContext.CurrentKeyboard = vk;
                    }
                }
            }
            // Needs a current keyboard. Its layout gets its defaults before ShowBorders reads
            // ShowBorder and the border colors from that layout.
            LoadDefaultKeyboardConfiguration(Proxy.CVKContext.CurrentKeyboard.CurrentLayout);
            _wsPanel.ComputeContext();
            ShowBorders((bool)Proxy.Config.FindClosestValue("ShowBorder", Proxy.CVKContext.CurrentKeyboard.CurrentLayout));
            ChangeTitleBar((bool)Proxy.Config.User["ShowTitleBar"]);
            _wsForm.FadingDuration = (int)Proxy.Config.User["FadingDuration"];
            _wsForm.MaxOpacity = (float)Proxy.Config.User["MainOpacity"];
            _wsForm.MinOpacity = (float)Proxy.Config.User["MinOpacity"];
            // The size is chosen before the form is shown and the location after. ResizeOperation
            // then fits the panel into the size without border and reports the bounds to the skin
            // manager.
            _wsForm.FindBestSize();
            _wsForm.Show();
            _wsForm.FindBestLocation();
            ResizeOperation();

            // Keyboard events are wired last, once the window reflects the current keyboard.
            // OnKeyboardChanged moves these subscriptions whenever the current keyboard changes.
            Proxy.CVKContext.CurrentKeyboardChanged += OnKeyboardChanged;
            KeyboardEventRegistration(Proxy.CVKContext.CurrentKeyboard);
            MouseEventRegistration();
        }

        /// <summary>
        /// Lancement des communications avec le skin manager.
        /// </summary>
        private void InfoCommunication()
        {
            if (_skinManager != null)
            {
                // The skin that was focused before this one is recorded as last used.
                // UpdateSkinInfo then makes this window the focused skin.
                _skinManager.LastUsedSkin = _skinManager.FocusedSkin;
            }
            UpdateSkinInfo();
        }

        /// <summary>
        /// Enregistre les évènements relatifs à la souris.
        /// </summary>
        private void MouseEventRegistration()
        {
            _wsPanel.MouseUp += OnMouseUp;
            _wsPanel.MouseMove += OnMouseMove;
            _wsPanel.MouseDown += OnMouseDown;
            _wsPanel.MouseEnter += MouseEnter;
            _wsPanel.MouseLeave += MouseLeave;
        }

        /// <summary>
        /// Enregistre les évènements relatifs aux modifications apportées au clavier.
        /// </summary>
        /// <param name="keyboard">Le clavier dont il est question.</param>
        private void KeyboardEventRegistration(VKeyboard keyboard)
        {
            // A null keyboard is skipped, which leaves the skin without keyboard events until
            // OnKeyboardChanged supplies one.
            if (keyboard != null)
            {
                keyboard.CurrentModeChanged += OnModeChange;
                keyboard.ActualKeyAdded += OnActualKeyAdded;
                keyboard.KeyAdded += OnKeyboardStructChange;
                keyboard.KeyMoved += OnKeyMoved;
                keyboard.KeyRemoved += OnKeyboardStructChange;
                keyboard.KeyPropertyChanged += OnKeyPropertyChanged;
                keyboard.ZoneAdded += OnKeyboardStructChange;
                keyboard.ZoneRemoved += OnKeyboardStructChange;
                // CurrentLayoutChanged gets two handlers. The first restarts the whole plugin so
                // that the new layout is rebuilt from scratch.
                keyboard.CurrentLayoutChanged += CurrentKeyboard_CurrentLayoutChanged;
                keyboard.CurrentLayoutChanged += OnKeyboardStructChange;
                keyboard.SizeChanged += OnKeyboardSizeChanged;
            }
        }

        /// <summary>
        /// Initialise les timers utilisés dans ce plugin (seulement le timer d'inactivité pour l'instant).
        /// </summary>
        private void TimersInitialization()
        {
            _inactivityTimer = new System.Windows.Forms.Timer();
            // The pointer must stay away from the panel for 5000 ms before the first fade.
            _inactivityTimer.Interval = 5000;
            _inactivityTimer.Tick += OnInactivityTick;
        }

        /// <summary>
        /// Charge la configuration par défaut d'un layout de clavier.
        /// </summary>
        /// <param name="keyboardLayout">Le layout sur lequel elle doit être appliquée.</param>
        internal void LoadDefaultKeyboardConfiguration(VKeyboardLayout keyboardLayout)
        {
            // Layout-level defaults, read by ShowBorders, SetBackgroundImage and Initialization.
            // This is called again on each keyboard change so that a new layout gets them too.
            Proxy.Config[keyboardLayout].TryAdd("UpImage", Resources.touche_F);
            Proxy.Config[keyboardLayout].TryAdd("DownImage", Resources.touche_syst);
            Proxy.Config[keyboardLayout].TryAdd("BackgroundImage", Resources.fond);
            Proxy.Config[keyboardLayout].TryAdd("FontColor", Color.Black);
            Proxy.Config[keyboardLayout].TryAdd("Font", new Font(new FontFamily("Arial"), 11f, FontStyle.Bold));
            Proxy.Config[keyboardLayout].TryAdd("IsTransparency", false);
            Proxy.Config[keyboardLayout].TryAdd("KeyTransparency", false);
            Proxy.Config[keyboardLayout].TryAdd("ShowBorder", true);
            Proxy.Config[keyboardLayout].TryAdd("FirstLayerBorderColor", Color.White);
            Proxy.Config[keyboardLayout].TryAdd("SecondLayerBorderColor", SystemColors.ActiveBorder);
            Proxy.Config[keyboardLayout].TryAdd("ShowLabels", true);
        }

        /// <summary>
        /// Charge la configuration par défaut de l'utilisateur.
        /// </summary>
        internal void LoadDefaultUserConfiguration()
        {
            // User-level defaults. Each value's type must match the cast used where it is read:
            // FadingDuration is unboxed as int and MainOpacity as float, so a stored value of
            // another type would make those casts throw.
            Proxy.Config.User.TryAdd("WidthRatio", 0.7f);
            Proxy.Config.User.TryAdd("HeightRatio", 0.2f);
            Proxy.Config.User.TryAdd("ZoomRatio", 0.1f);
            Proxy.Config.User.TryAdd("IsDockable", false);
            Proxy.Config.User.TryAdd("ShowTitleBar", true);
            Proxy.Config.User.TryAdd("HoverEffects", true);
            Proxy.Config.User.TryAdd("FadingDuration", 10000);
            Proxy.Config.User.TryAdd("UseFadingEffects", false);
            Proxy.Config.User.TryAdd("MainOpacity", 0.95f);
            Proxy.Config.User.TryAdd("MinOpacity", 0.3f);
            Proxy.Config.User.TryAdd("DockingSensivity", 100);
            Proxy.Config.User.TryAdd("LiveResizing", false);
            Proxy.Config.User.TryAdd("LabelResizable", true);
            Proxy.Config.User.TryAdd("DefaultCursor", Cursors.Hand);
        }


        #endregion

        /// <summary>
        /// Arrêt du plugin.
        /// </summary>
        public override void Stop()
        {
            // While minimized, the form's current bounds are not the keyboard's, so RestoreBounds
            // supplies the size and place it returns to. Otherwise the form's RealSkinLocation and
            // RealSkinSize are saved.
            if (_wsForm.WindowState == FormWindowState.Minimized)
            {
                Proxy.Config.User["SkinLocationSaved"] = _wsForm.RestoreBounds.Location;
                Proxy.Config.User["SkinSizeSaved"] = _wsForm.RestoreBounds.Size;
            }
            else
            {
                Proxy.Config.User["SkinLocationSaved"] = _wsForm.RealSkinLocation;
                Proxy.Config.User["SkinSizeSaved"] = _wsForm.RealSkinSize;
            }
            // Saved so Initialization can reselect this keyboard on the next start; with none
            // current (its keyboard was removed) no name is saved.
            Proxy.Config.User["CurrentKeyboardName"] = Proxy.CVKContext.CurrentKeyboard != null ? Proxy.CVKContext.CurrentKeyboard.Name : null;
            // Start subscribes to the context and the current keyboard again, so these handlers
            // are removed here to keep each event from arriving twice after a Restart.
            Proxy.CVKContext.CurrentKeyboardChanged -= OnKeyboardChanged;
            if (Proxy.CVKContext.CurrentKeyboard != null)
                KeyboardEventUnRegistration(Proxy.CVKContext.CurrentKeyboard);

            // The panels' and form's handlers are removed before the form is disposed. The field
            // is then set to null, which the IStdSkinService layout methods check for.
            _wsPanel.MouseUp -= OnMouseUp;
            _wsPanel.MouseMove -= OnMouseMove;
            _wsPanel.MouseDown -= OnMouseDown;
            _wsPanel.MouseEnter -= MouseEnter;
            _wsPanel.MouseLeave -= MouseLeave;
            _wsMinimizePanel.MouseDown -= BeginMovingMinimizePanel;
            _wsMinimizePanel.MouseUp -= FinishMovingMinimizePanel;
            _wsMinimizePanel.MouseMove -= MoveMinimizePanel;
            _wsMinimizePanel.MouseDoubleClick -= OnMaximize;
            _wsForm.ClientSizeChanged -= OnFormClientSizeChanged;
            _wsForm.FormClosing -= OnFormClosing;
            _wsForm.LocationChanged -= OnLocationChanged;
            // The pointer handlers are removed directly without clearing the field, so Start can
            // reattach them through the PointerDeviceDriver setter.
            if (_pointerDeviceDriver != null)
            {
                _pointerDeviceDriver.PointerButtonDown -= OnPointerButtonDown;
                _pointerDeviceDriver.PointerButtonUp -= OnPointerButtonUp;
            }
            _wsForm.Dispose();
            _wsForm = null;
            // Clears the focused skin that UpdateSkinInfo set on the skin manager.
            if (_skinManager != null)
            {
            _skinManager.SkinInfoChanged -= OnSkinInfoChanged;
            _skinManager.FocusedSkin = null;
            }
        }

        /// <summary>
        /// Enlève ou réinitialise les évènements liés aux modifcations du clavier.
        /// </summary>
        /// <param name="keyboard">Le clavier en question.</param>
        private void KeyboardEventUnRegistration(VKeyboard keyboard)
        {
            // Mirrors KeyboardEventRegistration. The LayoutAdded, LayoutRemoved and LayoutRenamed
            // handlers removed here are not added there, and in C# removing a handler that is not
            // attached does nothing.
            keyboard.CurrentModeChanged -= OnModeChange;
            keyboard.ActualKeyAdded -= OnActualKeyAdded;
            keyboard.KeyAdded -= OnKeyboardStructChange;
            keyboard.KeyMoved -= OnKeyMoved;
            keyboard.KeyRemoved -= OnKeyboardStructChange;
            keyboard.KeyPropertyChanged -= OnKeyPropertyChanged;
            keyboard.ZoneAdded -= OnKeyboardStructChange;
            keyboard.ZoneRemoved -= OnKeyboardStructChange;
            keyboard.LayoutAdded -= OnKeyboardStructChange;
            keyboard.LayoutRemoved -= OnKeyboardStructChange;
            keyboard.LayoutRenamed -= OnKeyboardStructChange;
            keyboard.CurrentLayoutChanged -= OnKeyboardStructChange;
            keyboard.CurrentLayoutChanged -= CurrentKeyboard_CurrentLayoutChanged;
            keyboard.SizeChanged -= OnKeyboardSizeChanged;
        }

        /// <summary>
        /// Réajuste la taille de la form et du panel aux changements de la taille du clavier.
        /// </summary>
        private void ResizeOperation()
        {
            // The panel takes the form's inner size and redraws at it, then the new bounds go to
            // the skin manager. Most paths that change the window's size end here.
            _wsPanel.Size = _wsForm.SizeWithoutBorder;
            _wsPanel.ForceResize();
            UpdateSkinInfo();
        }

        /// <summary>
        /// Met à jour les info du skin auprès du skin manager.
        /// </summary>
        public void UpdateSkinInfo()
        {
            // Without a skin manager, nothing is reported.
            if (_skinManager != null)
            {
            // The flag is raised only around the assignment. A SkinInfoChanged raised while
            // FocusedSkin is being set is therefore ignored by OnSkinInfoChanged instead of moving
            // the form.
            _imMoving = true;
            _skinManager.FocusedSkin = new SkinInfo(_wsForm.Name
                , _wsForm.Location.X
                , _wsForm.Location.Y
                , _wsForm.Width
                , _wsForm.Height);
            _imMoving = false;
            }
        }
        #endregion
        #region Handlers

        #region SkinManager
        /// <summary>
        /// Gère le changement du skin actif de la part du skin manager.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnSkinInfoChanged(object sender, SkinInfoEventArgs e)
        {
            // Applies an outside change of name, place and size. Setting Location and the size may
            // also raise the form's own LocationChanged and ClientSizeChanged events, which report
            // the bounds back through UpdateSkinInfo.
            if (!_imMoving)
            {
                _wsForm.Name = e.Info.Name;
                _wsForm.Location = new Point(e.Info.XPosition, e.Info.YPosition);
                _wsForm.Width = e.Info.Width;
                _wsForm.Height = e.Info.Height;
                ResizeOperation();
            }
        }
        #endregion
        #region Pointer Management

        /// <summary>
        /// Gère l'enfoncement d'un bouton de pointer device.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnPointerButtonDown(object sender, PointerDeviceEventArgs e)
        {
            // Ignored while the plugin is not running.
            if (this.Proxy.IsRunning)
            {
                _mouseStartOnScreen = new Point(e.X, e.Y);
                // IsOverPanel is given a screen point here. A press anywhere else is marked as
                // external.
                if (!_wsPanel.IsOverPanel(_mouseStartOnScreen))
                {
                    _externMouseDown = true;
                }
            }
        }

        /// <summary>
        /// Gère le retranchement d'un bouton de pointer device.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnPointerButtonUp(object sender, PointerDeviceEventArgs e)
        {
            if (this.Proxy.IsRunning)
            {
                // Any release ends both kinds of press, wherever it happens.
                _externMouseDown = _skinPanelMouseDown = false;
            }
        }
        #endregion
        #region Mouse Events

        /// <summary>
        /// Gère la sortie de la souris du panel du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void MouseLeave(object sender, EventArgs e)
        {
            // Skipped while an external press is held, so dragging across the panel from outside
            // leaves highlights and fading alone.
            if (this.Proxy.IsRunning && !_externMouseDown)
            {
                if ((bool)this.Proxy.Config.User["HoverEffects"])
                {
                    _wsPanel.ClearHighlightedKeyRenderers();
                }
                // Starts the countdown only if it is not already running.
                if ((bool)this.Proxy.Config.User["UseFadingEffects"] && !_inactivityTimer.Enabled)
                {
                    _inactivityTimer.Start();
                }
            }
        }

        /// <summary>
        /// Gère l'entrée de la souris dans le panel du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void MouseEnter(object sender, EventArgs e)
        {
            if (this.Proxy.IsRunning && !_externMouseDown)
            {
                // Entering the panel brings back a faded form and stops the countdown. Fading
                // therefore only starts while the pointer stays away.
                if (!_wsForm.IsAwaken)
                {
                    _wsForm.WakeUp();
                }
                if ((bool)this.Proxy.Config.User["UseFadingEffects"] && _inactivityTimer.Enabled)
                {
                    _inactivityTimer.Stop();
                }
                // Docking effects take their sensitivity from the user configuration, which
                // defaults to 100.
                if ((bool)this.Proxy.Config.User["IsDockable"])
                {
                    _wsForm.DockingEffects((int)this.Proxy.Config.User["DockingSensivity"]);
                }
            }
        }

        /// <summary>
        /// Gère l'enfoncement d'un bouton de la souris.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Releasing capture before sending the caption message lets Windows take over a
            // left-button press. The window then follows the pointer while the button is held.
            _mouseStartOnPanel = new Point(e.X, e.Y);
            _skinPanelMouseDown = true;
            Win32.ReleaseCapture();
            if (e.Button == MouseButtons.Left)
            {
                Win32.SendMessage(_wsForm.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, false);
            }

        }

        /// <summary>
        /// Gère le relâchement du bouton de la souris.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Clears both press flags, whichever button was released.
            _externMouseDown = _skinPanelMouseDown = false;
            Win32.SendMessage(_wsForm.Handle, WM_SYSCOMMAND, SC_DRAGMOVE, false);

        }

        /// <summary>
        /// Gère le mouvement de la souris sur le skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // While no press on the panel is in progress and hover effects are on, every move
            // clears the highlighted key renderers.
            if (!_skinPanelMouseDown && (bool)this.Proxy.Config.User["HoverEffects"])
            {
                _wsPanel.ClearHighlightedKeyRenderers();
            }
        }


        #region Mouvement du panel minimisé

        /// <summary>
        /// Termine le déplacement du panel minimisé.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void FinishMovingMinimizePanel(object sender, MouseEventArgs e)
        {
            _minimizePanelMoving = false;
        }

        /// <summary>
        /// Démarre le déplacement du panel minimisé.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void BeginMovingMinimizePanel(object sender, MouseEventArgs e)
        {
            // e.Location is in the minimized panel's coordinates.
            _minimizePanelMoving = true;
            _minimizePanelMouseDownLocation = e.Location;
        }

        /// <summary>
        /// Effectue le déplacement du panel minimisé.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void MoveMinimizePanel(object sender, MouseEventArgs e)
        {
            // The panel moves with the form, so after each move the cursor sits near the same
            // panel point and offsets do not pile up. For example, pressed at (10,5), a move
            // reported at (14,8) shifts the form by (4,3), which puts the cursor back near (10,5)
            // in the panel.
            int differenceX = e.X - _minimizePanelMouseDownLocation.X;
            int differenceY = e.Y - _minimizePanelMouseDownLocation.Y;
            if (_minimizePanelMoving)
            {
                _wsForm.Location = new System.Drawing.Point(_wsForm.Location.X + differenceX, _wsForm.Location.Y + differenceY);
            }
        }

        #endregion
        #endregion

        #region TimerEvents

        /// <summary>
        /// Gère le Tick du Timer d'inactivité.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnInactivityTick(object sender, EventArgs e)
        {
            // Fades only while fading is enabled. The form starts its fade, and the fading
            // service, if present, gets the same name, duration and opacity bounds.
            if (this.Proxy.IsRunning && (bool)this.Proxy.Config.User["UseFadingEffects"])
            {
                _wsForm.BeginFading();
                if (_fadingService != null)
                {
                    _fadingService.GoFade(_wsForm.Name, _wsForm.FadingDuration, _wsForm.MaxOpacity, _wsForm.MinOpacity);
                }
                if (_logService != null)
                {
                    _logService.AddLogLine("Skin fades...");
                }
                // The timer stops once the form is no longer awake. If the form is still awake,
                // the timer keeps ticking every 5000 ms and fades it again.
                if (!_wsForm.IsAwaken)
                {
                    _inactivityTimer.Stop();
                }
            }
        }
        #endregion
        #region CVK Event Handlers

        /// <summary>
        /// Gère le changement du clavier utilisé.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            // Handlers move from the old keyboard to the new one, so that only the current
            // keyboard drives the skin.
            if (e.PreviousKeyboard != null)
            {
                KeyboardEventUnRegistration(e.PreviousKeyboard);
            }
            if (e.CurrentKeyboard != null)
            {
                KeyboardEventRegistration(e.CurrentKeyboard);

                // The new layout gets its defaults before ShowBorders reads them.
                LoadDefaultKeyboardConfiguration(e.CurrentKeyboard.CurrentLayout);
                ShowBorders((bool)Proxy.Config.FindClosestValue("ShowBorder", e.CurrentKeyboard.CurrentLayout));

                // The panel's content is recomputed with layout suspended, and ResumeLayout(true)
                // then lays the form out once.
                _wsForm.SuspendLayout();
                _wsPanel.ComputeContext();
                _wsForm.ResumeLayout(true);
            }
            // Runs even when there is no new keyboard, so the panel and the skin manager still
            // follow the form's size.
            ResizeOperation();
        }

        private void CurrentKeyboard_CurrentLayoutChanged(object sender, VKeyboardEventArgs e)
        {
            // A layout change rebuilds everything through Stop and Start: settings are saved, the
            // form is disposed, and a new one is built for the new layout.
            Restart();
        }

        private void OnKeyboardStructChange(object sender, EventArgs e)
        {
            // Any change to keys, zones or the current layout rebuilds the panel's context and
            // refits it to the form.
            _wsPanel.ComputeContext();
            ResizeOperation();
        }

        private void OnKeyboardSizeChanged(object sender, VKeyboardLayoutSizeEventArgs e)
        {
            // Size changes of layouts other than the displayed one are ignored. For the current
            // layout, the panel resizes to the new keyboard size and the form's inner size then
            // follows the panel's client size.
            if (e.Layout == this.Proxy.CVKContext.CurrentKeyboard.CurrentLayout)
            {
                _wsPanel.KeyboardSizeChanged(e.Width, e.Height);
                _wsForm.SizeWithoutBorder = _wsPanel.ClientSize;
            }
        }

        private void OnKeyMoved(object sender, VKeyMovedEventArgs e)
        {
            // Only the moved key is redrawn; the context is not recomputed.
            _wsPanel.UpdateKey(e.Key);
        }

        private void OnActualKeyAdded(object sender, VActualKeyEventArgs e)
        {
            // A newly added actual key is drawn on its own, without recomputing the context.
            _wsPanel.UpdateKey(e.Key);
        }

        private void OnModeChange(object sender, VKeyboardModeEventArgs e)
        {
            // The panel receives the new mode as its string form.
            _wsPanel.ChangeMode(e.NewMode.ToString());
        }

        private void OnKeyPropertyChanged(object sender, VKeyPropertyEventArgs e)
        {
            // Key changes are skipped while layout is suspended through IStdSkinService, and
            // ResumeLayout(true) refreshes the whole context instead. Changes to the Command
            // property never redraw a key.
            if (_layoutSuspendCount == 0 && e.PropertyName != "Command")
            {
                _wsPanel.UpdateKey(e.Key);
            }
        }
        #endregion
        #region Skin Event Handlers
        /// <summary>
        /// Gère la fermeture du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the skin window asks the context to exit the whole application.
            this.Proxy.CVKContext.ExitApplication();
        }

        /// <summary>
        /// Gère le déplacement de la form.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnLocationChanged(object sender, EventArgs e)
        {
            // Every move of the form is reported to the skin manager.
            UpdateSkinInfo();
        }

        /// <summary>
        /// Gère le changement de taille du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnFormClientSizeChanged(object sender, EventArgs e)
        {
            // With LiveResizing, the panel follows every client size change. Otherwise only the
            // new bounds are reported, and the panel catches up in OnResizeEnded once the user
            // finishes resizing.
            if ((bool)this.Proxy.Config.User["LiveResizing"])
            {
                ResizeOperation();
            }
            else
            {
                UpdateSkinInfo();
            }
        }

        /// <summary>
        /// Gère le réveil demandé par le service de fading.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnUnFadingDetected(object sender, EventArgs e)
        {
            // Wakes the form whenever the fading service raises WakeUp while the plugin runs.
            if (this.Proxy.IsRunning)
            {
                _wsForm.WakeUp();
            }
        }
        #endregion
        #region Button Event Handlers

        /// <summary>
        /// Gère la fin du redimensionnement du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnResizeEnded(object sender, EventArgs e)
        {
            // Refits the panel once at the end of a user move or resize, then logs the bounds when
            // a log service is present.
            ResizeOperation();
            if (_logService != null)
            {
                LogService.AddLogLine("Skin : " + _wsForm.Name + " moved in point (" + _wsForm.Location.X + ":" + _wsForm.Location.Y + ")" + " or resized to ("
                    + _wsForm.Width + "," + _wsForm.Height + ")");
            }

        }

        /// <summary>
        /// Gère les réactions d'un zoom du clavier.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnZoomAction(object sender, ZoomActionEventArgs e)
        {
            // Zoom keeps the keyboard horizontally centered and its bottom edge in place. For
            // example, with a client size of 1000x300 and a ZoomRatio of 0.1, zooming in gives
            // 1100x330 and moves the form 50 left and 30 up. Zooming out from the same size gives
            // 900x270 and moves the form 50 right and 30 down.
            if (this.Proxy.IsRunning)
            {
                int actualHeight, actualWidth;
                Rectangle SystemSize;
                float ZoomOfKeyboard;
                actualHeight = _wsForm.ClientSize.Height;
                actualWidth = _wsForm.ClientSize.Width;
                SystemSize = Screen.PrimaryScreen.WorkingArea;
                ZoomOfKeyboard = (float)Proxy.Config.User["ZoomRatio"];
                // Zooming in stops once either client dimension comes within 100 pixels of the
                // primary screen's working area.
                if (e.ZoomPlus && _wsForm.ClientSize.Height < SystemSize.Height - 100 && _wsForm.ClientSize.Width < SystemSize.Width - 100)//pour pas zoomer a l'infini ^^
                {
                    _wsForm.ClientSize = new Size((int)(actualWidth + actualWidth * ZoomOfKeyboard), (int)(actualHeight + actualHeight * ZoomOfKeyboard)); //+ratio
                    _wsForm.Location = new Point((int)(_wsForm.Location.X - (actualWidth * ZoomOfKeyboard)/2), (int)(_wsForm.Location.Y - actualHeight * ZoomOfKeyboard));
                }
                else if (e.ZoomMinus)
                {
                    // Zooming out needs both client dimensions above 100 pixels; otherwise nothing
                    // changes.
                    if (_wsForm.ClientSize.Height > 100)
                    {
                        if (_wsForm.ClientSize.Width > 100) //100 = taille minimale
                        {
                            _wsForm.ClientSize = new Size((int)(actualWidth - actualWidth * ZoomOfKeyboard), (int)(actualHeight - actualHeight * ZoomOfKeyboard));
                            _wsForm.Location = new Point((int)(_wsForm.Location.X + (actualWidth * ZoomOfKeyboard)/2), (int)(_wsForm.Location.Y + actualHeight * ZoomOfKeyboard));
                        }
                    }
                }
                // Runs whether or not a zoom was applied.
                ResizeOperation();
            }
        }

        /// <summary>
        /// Gère la mise en surbrillance des touches.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnNewHighLight(object sender, HighLightedEventArgs e)
        {
            if (this.Proxy.IsRunning)
            {
                // The selected keys are stored on the panel before highlighting, and the form is
                // woken so that a faded skin becomes visible.
                _wsPanel.KeySentByHighlighter = e.SelectedKeys;
                _wsForm.WakeUp();
                _wsPanel.Highliting(e);
            }
        }

        /// <summary>
        /// Gère l'ouverture du menu lié au skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnMenuOpen(object sender, MenuOpenEventArgs e)
        {
            // Only the menu named WindowsSkinMenu concerns this skin. Each request toggles it, and
            // the menu opens at the last screen point where the pointer driver reported a press.
            if (this.Proxy.IsRunning && e.Menu == "WindowsSkinMenu")
            {
                if (_wsForm.MenuOpened)
                {
                    _wsForm.HideMenu();
                }
                else
                {
                    _wsForm.ShowMenu(_mouseStartOnScreen);
                }
            }
        }

        /// <summary>
        /// Gère la minimisation du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void GoMinimize(object sender, ChangeFormStateEventArgs e)
        {
            if (this.Proxy.IsRunning)
            {
                // Requests for other forms, or for actions other than minimizing, are ignored. The
                // swap from the keyboard panel to the minimized panel happens inside a suspended
                // layout, so the form lays out only once.
                if (e.FormName == _wsForm.Name && e.MinimizeAction)
                {
                    _wsForm.SuspendLayout();
                    _wsForm.MinimizeMe();
                    _wsPanel.Hide();
                    _wsMinimizePanel.Show();
                    _wsForm.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Gère la maximisation du skin.
        /// </summary>
        /// <param name="sender">L'envoyeur.</param>
        /// <param name="e">Les arguments de l'évènement.</param>
        private void OnMaximize(object sender, MouseEventArgs e)
        {
            // Reached by double-clicking the minimized panel, which only GoMinimize shows, and
            // GoMinimize only runs from the minimize service's ChangeState event. After the panels
            // are swapped back, that service is told the form is starting again.
            _wsForm.SuspendLayout();
            _wsForm.MaximizeMe();
            _wsPanel.Show();
            _wsMinimizePanel.Hide();
            _wsForm.ResumeLayout(true);
            _minimizeService.ActionStatus(_wsForm.Name, CVKFormActionStatus.Starting);
        }
        #endregion
        #endregion
        #region Services
        // Each overload passes its image, and the key layout when one is given, to the matching
        // panel method.
        public void SetDownImage(Image im)
        {
         _wsPanel.OnDownImageChanged(im);   
        }

        public void SetDownImage(Image im, VKeyLayout editedVKeyLayout)
        {
            _wsPanel.OnDownImageChanged(im,editedVKeyLayout);
        }

        public void SetDownImage(Image img, VActualKeyLayout editedActualKeyLayout)
        {
            _wsPanel.OnDownImageChanged(img, editedActualKeyLayout);
        }

        public void SetUpImage(Image im)
        {  
            _wsPanel.OnUpImageChanged(im);
        }

        public void SetUpImage(Image im, VKeyLayout editedVKeyLayout)
        {
            _wsPanel.OnUpImageChanged(im, editedVKeyLayout);
        }

        public void SetUpImage(Image img, VActualKeyLayout editedActualKeyLayout)
        {
            _wsPanel.OnUpImageChanged(img, editedActualKeyLayout);
        }

        public void SetFont(Font font, Color color)
        {
            _wsPanel.OnFontChanged(font, color);
        }

        public void SetFont(Font font, Color color, VKeyLayout editedVKeyLayout)
        {
            _wsPanel.OnFontChanged(font, color, editedVKeyLayout);
        }

        public void SetFont(Font font, Color color, VActualKeyLayout editedActualKeyLayout)
        {
            _wsPanel.OnFontChanged(font, color, editedActualKeyLayout);
        }

        public void SetBackgroundImage(Image image)
        {
            // The image is not applied while the current layout is set to transparency.
            if (!(bool)Proxy.Config[Proxy.CVKContext.CurrentKeyboard.CurrentLayout]["IsTransparency"])
            {
                _wsPanel.BackgroundImage = image;
            }
        }

        public void SetTransparency(bool isTransparent)
        {
            // The form is invalidated as well, so that it repaints along with the panel.
            _wsPanel.SetTransparency(isTransparent);
            _wsForm.Invalidate();
        }

        public void SetTransparencyKeys()
        {
            _wsPanel.SetKeysTransparent();
        }

        public void SetThisKeyTransparent(bool isTransparent, VKeyLayout editedVKeyLayout)
        {
            _wsPanel.SetThisKeyTransparent(isTransparent, editedVKeyLayout);
        }

        public void SetFadingDuration(int duration)
        {
            // Affects fades started later by the inactivity timer, which also passes this duration
            // to the fading service.
            _wsForm.FadingDuration = duration;
        }

        public void SetMinOpacity(float opacity)
        {
            // Out-of-range values fall back to 1, not to the nearest bound, so -0.2 and 1.5 both
            // become full opacity.
            if (opacity < 0 || opacity > 1)
            {
                opacity = 1;
            }
            _wsForm.MinOpacity = opacity;
        }

        public void SetMaxOpacity(float opacity)
        {
            if (opacity < 0 || opacity > 1)
            {
                opacity = 1;
            }
            _wsForm.MaxOpacity = opacity;
            _wsForm.WakeUp();    
        }

        public void SetIncludedPicture(PictureBox pb, Kernel.VActualKeyLayout editedActualKeyLayout)
        {
            _wsPanel.OnIncludedPictureChanged(pb, editedActualKeyLayout);
        }
    
        public void ShowBorders(Boolean bShowBorder) 
        {
            // Colors come from the current layout's configuration, so
            // LoadDefaultKeyboardConfiguration must have run for that layout first.
            _wsForm.OuterLayerBorderColor = (Color)Proxy.Config[Proxy.CVKContext.CurrentKeyboard.CurrentLayout]["FirstLayerBorderColor"];
            _wsForm.InnerLayerBorderColor = (Color)Proxy.Config[Proxy.CVKContext.CurrentKeyboard.CurrentLayout]["SecondLayerBorderColor"];
            _wsForm.ShowBorder = bShowBorder;
            _wsForm.Invalidate();
        }

        public void SetGlobalSize(float widthRatio, float heightRatio)
        {
            // Out-of-range ratios become 1. The form is centered horizontally and placed up from
            // the bottom, minus the task bar height times widthRatio. On a 1920x1080 screen with a
            // 1920x1040 working area (task bar 40), ratios 0.5 and 0.25 give a 960x260 form at
            // (480, 760), where 760 = 1040*0.75 - 40*0.5.
            if (widthRatio > 1 || widthRatio < 0)
            {
                widthRatio = 1;
            }
            if (heightRatio > 1 || heightRatio < 0)
            {
                heightRatio = 1;
            }
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int taskBarHeight = Screen.PrimaryScreen.Bounds.Height - Screen.PrimaryScreen.WorkingArea.Height;
            int positionX = (int)(screenWidth * (1 - widthRatio) / 2);
            int positionY = (int)(screenHeight * (1 - heightRatio) - taskBarHeight * widthRatio);
            _wsForm.Size = new Size((int)(screenWidth * widthRatio), (int)(screenHeight * heightRatio));
            _wsForm.Location = new Point(positionX, positionY);
            ResizeOperation();
        }

        public bool SetTransparencyOnLabels
        {
            set
            {
                _wsPanel.SetTransparencyOnLabels(value);
            }
        }

        public bool MouseMoveHoverEffects
        {
            set
            {
                _wsPanel.SetHoverEffectsOnMouseMove = value;
            }
        }

        public void ShowLabelOfThisKey(Boolean show, VKeyLayout editedVKeyLayout)
        {
            _wsPanel.ShowLabelOfThisKey(show, editedVKeyLayout);
        }

        public void RecomputeZones()
        {
            // Rebuilds the panel's content and redraws it at its current size, without changing
            // the form's size or notifying the skin manager.
            _wsPanel.ComputeContext();
            _wsPanel.ForceResize();
            
        }

        public void ChangeTitleBar(bool show)
        {
            // With a title bar, the system's sizable frame surrounds the form, so the custom
            // border width is 0. Without one, the form has no system frame, uses a border width of
            // 4 and leaves the taskbar. Either way, ResizeOperation refits the panel because the
            // size without border changes.
            if (show)
            {
                _wsForm.BorderWidth = 0;
                _wsForm.formBorderStyle = FormBorderStyle.Sizable;
                _wsForm.ShowInTaskbar = true;
                _wsForm.MaximizeBox = false;
                _wsForm.RefreshBorders();
                ResizeOperation();
            }
            else
            {
                _wsForm.BorderWidth = 4;
                _wsForm.formBorderStyle = FormBorderStyle.None;                
                _wsForm.ShowInTaskbar = false;
                _wsForm.RefreshBorders();
                ResizeOperation();
            }
        }

        #endregion
        private void Restart()
        {
            // Stop saves the state and disposes the form, then Start builds new controls. Injected
            // services stay attached; the pointer driver and skin manager handlers, which Stop
            // removes, are added back by Start.
            Stop();
            Start();
        }

        #region IStdSkinService Membres

        public void SetBackgroundImage(VKeyboardLayout kl, System.Drawing.Image backImage)
        {
            // These members only write to the configuration of the given layout, zone or key,
            // unlike the overloads above that pass images straight to the panel.
            Proxy.Config[kl]["BackgroundImage"] = backImage;
        }

        /// <summary>
        /// Montre la zone z.
        /// </summary>
        /// <param name="z">La zone en question.</param>
        public void ShowZone(VKeyboardZone z)
        {
            Proxy.Config[z]["Visible"] = true;
        }

        /// <summary>
        /// Cache la zone z.
        /// </summary>
        /// <param name="z">La zone en question.</param>
        public void HideZone(VKeyboardZone z)
        {
            Proxy.Config[z]["Visible"] = false;
        }

        public void SetDownImage(VActualKeyLayout aL, System.Drawing.Image downImage)
        {
            Proxy.Config[aL]["DownImage"] = downImage;
        }

        public void SetUpImage(VActualKeyLayout aL, System.Drawing.Image upImage)
        {
            Proxy.Config[aL]["UpImage"] = upImage;
        }
        #endregion

        #region IStdSkinService Membres


        void IStdSkinService.SuspendLayout()
        {
            // Counts nested suspensions even when no form exists.
            _layoutSuspendCount++;
            if (_wsForm != null)
            {
                _wsForm.SuspendLayout();
            }
        }

        void IStdSkinService.ResumeLayout()
        {
            // Extra resumes are clamped, so after two suspends and three resumes the count is 0,
            // not -1.
            _layoutSuspendCount--;
            if (_layoutSuspendCount < 0)
            {
                _layoutSuspendCount = 0;
            }
            if (_wsForm != null)
            {
                _wsForm.ResumeLayout();
            }
        }

        void IStdSkinService.ResumeLayout(bool performLayout)
        {
            _layoutSuspendCount--;
            if (_layoutSuspendCount < 0)
            {
                _layoutSuspendCount = 0;
            }
            if (_wsForm != null)
            {
                _wsForm.ResumeLayout(performLayout);
            }
            // Key changes skipped in OnKeyPropertyChanged while suspended are caught up here by
            // refreshing the whole context and redrawing. A resume without layout does not catch
            // them up.
            if (performLayout)
            {
                _wsPanel.RefreshContext();
                _wsPanel.ForceResize();
            }
        }

        #endregion



    }
}
