using System;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
	/// <summary>
	/// Classe permettant de faire fonctionner le comportment Radar
	/// </summary>
	internal class RadarBehaviour : IPointerMoveBehaviour, System.IDisposable
	{

        /// <summary>
        /// Objet <see cref="PointerDeviceRadar"/>
        /// </summary>
        private readonly PointerDeviceRadar _plugin;

        /// <summary>
        /// Objet <see cref="PointerDeviceRadarConfig"/>.
        /// </summary>
        private readonly PointerDeviceRadarConfig _config;

        /// <summary>
        /// Objet <see cref="Graphics"/>
        /// </summary>
        private readonly System.Drawing.Graphics _graphicsObj;

        /// <summary>
        /// Objet <see cref="Form"/>
        /// </summary>
        private readonly System.Windows.Forms.Form _radarForm;

        /// <summary>
        /// Directions du pointeur.
        /// </summary>
        private PointerDeviceDirections _dir;

        /// <summary>
        /// Objet <see cref="Timer"/> pour le changement de position du pointeur.
        /// </summary>
        private System.Windows.Forms.Timer _mouseTimer;

        /// <summary>
        /// Rotation du radar.
        /// </summary>
        private System.Windows.Forms.Timer _rotateTimer;

        /// <summary>
        /// Le type de radar.
        /// </summary>
        private int _radarMode;

        /// <summary>
        ///  Type de radar précédent.
        /// </summary>
        private int _oldRadarMode;

        /// <summary>
        /// L'idice des 4 icones différentes.
        /// </summary>
        private int _changingIcon;

        /// <summary>
        /// Accelaration du mouvement souris avec les fléches.
        /// </summary>
        private int _arrowMove;

        /// <summary>
        /// Faire ou arrêter un clic ou double clic avec un glisser déposer.
        /// </summary>
        private bool _isDraging;

        /// <summary>
        /// Compteur pour le temps d'attente d'une demande de clique.
        /// </summary>
        private int _dragAndDropInterval;

        /// <summary>
        /// Nombre de cliques.
        /// </summary>
        private int _numberClick;

        /// <summary>
        /// Indice du point courant de la ligne.
        /// </summary>
        private int _pointIndex;

        /// <summary>
        /// Position du pointeur.
        /// </summary>
        private System.Drawing.Point _movingPoint;

        /// <summary>
        /// Position souris d'origine.
        /// </summary>
        private System.Drawing.Point _pointerPosition;

        /// <summary>
        /// Position du pointeur en Y.
        /// </summary>
        private int _pointerPositionY;

        /// <summary>
        /// Position du pointeur en X.
        /// </summary>
        private int _pointerPositionX;

        /// <summary>
        /// Longueur du radar.
        /// </summary>
        private int _endPositionX;

        /// <summary>
        /// Largeur du radar.
        /// </summary>
        private int _endPositionY;

        /// <summary>
        /// Faire en boucle une seul fois le getLinePoints.
        /// </summary>
        private int _oneTime;

        /// <summary>
        /// Une ligne de radar.
        /// </summary>
        private System.Drawing.Point[] _droitePoints = null;

        /// <summary>
        /// Donne la configuration de l'AddOn.
        /// </summary>
        public IRadarPluginConfig Config
        {
            get
            {
                return _config;
            }
        }

        /// <summary>
        /// Récupère l'accélération.
        /// </summary>
        private int ArrowMove
        {
            get
            {
                return _arrowMove;
            }
        }

        /// <summary>
        /// Indique si le pointeur est en cours de déplacement.
        /// </summary>
        public bool IsMoving
        {
            get;
            set;
        }

        /// <summary>
        /// Indique qu'aucune session ni aucun déplacement n'est en cours : l'état du scroller, ou
        /// celui du comportement quand le scroller (optionnel) est absent.
        /// </summary>
        private bool Idle
        {
            get { return _plugin.Scroller != null ? _plugin.Scroller.Enabled : !IsMoving && _radarMode == -1; }
        }

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="PRIVOLIA.StandardPlugins.RadarBehaviour"/>.
		/// </summary>
		/// <param name="plugin"><see cref="PointerDeviceRadar"/> Le plugin associé</param>
		/// <param name="config">La configuration pour ce mode</param>
		/// <param name="radarForm">La forme du radar, sur laquelle la ligne et la croix sont dessinées</param>
		public RadarBehaviour(PointerDeviceRadar plugin, PointerDeviceRadarConfig config, System.Windows.Forms.Form radarForm)
		{
			_plugin = plugin;
			_config = config;
            // Convert.ToInt32 throws if the stored value cannot be read as a number, and a null
            // value gives 0. At 0, stepwise moves leave the cursor in place.
            _arrowMove = System.Convert.ToInt32(_plugin.Proxy.Config.User["arrowMove"]);
            _mouseTimer = new System.Windows.Forms.Timer();
            // MouseSpeed is both this timer's interval in milliseconds and, in mode 2, the number
            // of line points skipped per tick.
            _mouseTimer.Interval = config.MouseSpeed;
            _rotateTimer = new System.Windows.Forms.Timer();
            // RotateSpeed is both this timer's interval in milliseconds and the pixel step Rotate
            // takes per tick.
            _rotateTimer.Interval = config.RotateSpeed;
            _radarMode = -1;
            // Drawing through this Graphics goes straight onto the form and is lost on the next
            // repaint. It is disposed in Dispose.
            _graphicsObj = radarForm.CreateGraphics();
            _radarForm = radarForm;
            // These handlers stay attached for the object's lifetime and act only while a radar
            // session runs.
            _plugin.KeyboardListener.KeyDown += new EventHandler<KeyHookEventArgs>(OnUserAction);
            _plugin.PointerDeviceDriver.PointerButtonDown += new PointerDeviceEventHandler(OnUserAction);
		}

		#region IPointerMoveBehaviour Membres

        /// <summary>
        /// Types de gestures possíbles.
        /// </summary>
        /// <param name="act"><see cref="PointerDeviceAction"/></param>
		public void PointerAction(PointerDeviceAction act)
		{
            switch (act)
            {
                case PointerDeviceAction.Click:
                    Click();
                    break;
                case PointerDeviceAction.DoubleClick:
                    DoubleClick();
                    break;
                case PointerDeviceAction.RightClick:
                    RightClick();
                    break;
                case PointerDeviceAction.RadarClick:
                    RadarClick();
                    break;
                case PointerDeviceAction.DragClick:
                    DragClick();
                    break;
                case PointerDeviceAction.CrossClick:
                    CrossClick();
                    break;
            }
		}


		/// <summary>
		/// Réalise les opérations de déplacement du pointeur.
		/// </summary>
        /// <param name="dir"><see cref="PointerDeviceDirections"/></param>
		public void PointerMove(PointerDeviceDirections dir)
		{
			// An enabled scroller (without one, IsMoving and the mode) means no session or move is
			// running. Disabling it keeps a second call from adding MoveCursor to Tick again. The
			// move then ends on the next key or button press of any kind.
			if (Idle)
			{	
                IsMoving = true;
                _dir = dir;
                _mouseTimer.Tick += new EventHandler(MoveCursor);
                _mouseTimer.Start();
                if (_plugin.Scroller != null)
                {
                    _plugin.Scroller.Enabled = false;
                }
                _plugin.PointerDeviceDriver.PointerButtonDown += new PointerDeviceEventHandler(OnPointerDown);
                _plugin.KeyboardListener.KeyDown += new EventHandler<KeyHookEventArgs>(OnKeyDown);
			}
		}

        /// <summary>
        /// Termine le mode mouvement lorque le bouton est appuyé.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Evènement</param>
        private void OnPointerDown(object sender, PointerDeviceEventArgs e)
        {
            if (IsMoving)
            {
                EndMove();
            }
        }

        /// <summary>
        /// Termine le mode mouvement lorque le bouton du clavier est appuyé.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Evènement</param>
        private void OnKeyDown(object sender, KeyHookEventArgs e)
        {
            if (IsMoving)
            {
                EndMove();
            }
        }

        /// <summary>
        /// Termine le mode mouvement.
        /// </summary>
        private void EndMove()
        {
            // The Idle test makes a repeated call do nothing, so the handlers are removed only
            // once.
            if (!Idle)
            {
                IsMoving = false;
                _mouseTimer.Stop();
                _mouseTimer.Tick -= new EventHandler(MoveCursor);
                _plugin.PointerDeviceDriver.PointerButtonDown -= new PointerDeviceEventHandler(OnPointerDown);
                _plugin.KeyboardListener.KeyDown -= new EventHandler<KeyHookEventArgs>(OnKeyDown);
                if (_plugin.Scroller != null)
                {
                    _plugin.Scroller.Enabled = true;
                    _plugin.Scroller.Resume();
                }
            }
        }

        /// <summary>
        /// Déplace le cursor en appliquant ces nouvelles positions.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The evenement</param>
        private void MoveCursor(object sender, EventArgs e)
        {
            // Each mouse-timer tick, every MouseSpeed milliseconds, moves the cursor ArrowMove
            // pixels on each axis the direction names. With ArrowMove 5 and MouseSpeed 50 that is
            // about 100 pixels per second. Diagonals step both axes, so they cover more distance
            // per tick.
            switch (_dir)
            {
                case PointerDeviceDirections.MoveTop:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y - ArrowMove);
                    break;
                case PointerDeviceDirections.MoveTopLeft:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X - ArrowMove, System.Windows.Forms.Cursor.Position.Y - ArrowMove);
                    break;
                case PointerDeviceDirections.MoveTopRight:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X + ArrowMove, System.Windows.Forms.Cursor.Position.Y - ArrowMove);
                    break;
                case PointerDeviceDirections.MoveBottom:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y + ArrowMove);
                    break;
                case PointerDeviceDirections.MoveBottomLeft:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X - ArrowMove, System.Windows.Forms.Cursor.Position.Y + ArrowMove);
                    break;
                case PointerDeviceDirections.MoveBottomRight:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X + ArrowMove, System.Windows.Forms.Cursor.Position.Y + ArrowMove);
                    break;
                case PointerDeviceDirections.MoveLeft:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X - ArrowMove, System.Windows.Forms.Cursor.Position.Y);
                    break;
                case PointerDeviceDirections.MoveRight:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X + ArrowMove, System.Windows.Forms.Cursor.Position.Y);
                    break;
                // None puts the cursor at the centre of the primary screen instead of moving it.
                case PointerDeviceDirections.None:
                    System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2);
                    break;
            }
        }

        /// <summary>
        /// Lance la procédure du radar en fonction du nombre de clique.
        /// </summary>
        private void Process()
        {
            // premiére touche appuyée
            if (_numberClick == 0)
            {
                // Gestion des actions d'initialisation du mode croix et mide radar
                InitRadarAction();
                // Etant en mode radar
                if (_radarMode == 0)
                {
                    BeginRadarAction();
                    // Dessin d'une ligne afin de produire l'effet de réglage du mode radar. Cette ligne est dessinée sur le formulaire du mode radar.     
                    _graphicsObj.DrawLine(_config.Pen, _pointerPositionX, _pointerPositionY, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, _pointerPositionY);
                }
                else
                {
                    BeginRadarAction();
                    // The system cursor stays hidden while the cross is shown and reappears once
                    // the direction is fixed.
                    System.Windows.Forms.Cursor.Hide();
                    System.Drawing.Image img = PointerDeviceRadarResource.PointerDeviceRadarImgCrossRight;
                    _graphicsObj.DrawImage(img, _pointerPositionX - (img.Width / 2), _pointerPositionY - (img.Height / 2));
                }

                // Both modes start pointing right at pointer height, where the first line was
                // drawn.
                _endPositionX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                _endPositionY = _pointerPosition.Y;
            }
            // Deuxième touche appuyée
            else if (_numberClick == 1)
            {
                _rotateTimer.Tick += new EventHandler(TimerRotate_Tick);
                _rotateTimer.Start();
                _numberClick++;
            }
            else if (_numberClick == 2)
            {
                // Only the cross mode hid the cursor.
                if (_radarMode == 1)
                {
                    System.Windows.Forms.Cursor.Show();
                }
                // From here TimerRotate_Tick moves the cursor along the fixed direction. The end
                // point no longer changes, since mode 2 neither rotates nor turns the cross.
                _oldRadarMode = _radarMode;
                // Mode Déplacement souris avec les flêches
                _radarMode = 2;
                _numberClick++;
            }
            // Troisième touche appuyée comporte un effet de désactivation des modes et un nettoyage de la forme du radar.
            else if (_numberClick > 2)
            {
                // A further press hides the form and turns the scroller back on, ending the
                // session.
                EndRadarAction();
            }
        }

        /// <summary>
        /// Gestion des actions d'initialisation du mode croix et mode radar.
        /// </summary>
        private void InitRadarAction()
        {
            _changingIcon = 0;
            _pointIndex = 0;
            // The cursor position is converted to form client coordinates because all drawing goes
            // through the form's Graphics.
            _pointerPosition = _radarForm.PointToClient(System.Windows.Forms.Cursor.Position);
            _pointerPositionY = _pointerPosition.Y;
            _pointerPositionX = _pointerPosition.X;
            _numberClick++;
        }

        /// <summary>
        /// Gestion de l'activation des modes.
        /// </summary>
        private void BeginRadarAction()
        {
            _radarForm.Visible = true;
            // A disabled scroller lets OnUserAction pass presses to Process and keeps PointerMove
            // from starting a move during the session.
            if (_plugin.Scroller != null)
            {
                _plugin.Scroller.Enabled = false;
            }
        }

        /// <summary>
        /// Les actions après la désactivation des modes et le nettoyage du radar.
        /// </summary>
        private void EndRadarAction()
        {
            _rotateTimer.Stop();
            // Removing with a new delegate instance works because delegates with the same target
            // and method compare equal.
            _rotateTimer.Tick -= new EventHandler(TimerRotate_Tick);
            _oneTime = 0;
            _numberClick = 0;
            // -1 makes both OnUserAction handlers ignore the switch until RadarClick or CrossClick
            // starts a new session.
            _radarMode = -1;
            // Cache la forme du radar
            _radarForm.Visible = false;
            // on réactive le scroller
            if (_plugin.Scroller != null)
            {
                _plugin.Scroller.Enabled = true;
            }
        }

        /// <summary>
        /// Gestion des clics du radar.
        /// </summary>
        private void RadarClick()
        {
            // mode radar.
            _radarMode = 0;
            // The mode must be set before these calls, since the first Process call reads it to
            // choose between line and cross. The first call draws the line and moves _numberClick
            // from 0 to 1; the second starts the rotate timer and moves it to 2. One action thus
            // shows and starts the sweep. Later switch presses reach Process through OnUserAction:
            // at 2 the direction is fixed and the cursor follows it, and above 2 the session ends.
            Process();
            Process();
        }

        /// <summary>
        /// Gestionnaire d'action envoyé lorque l'utilisateur appuie sur le bouton défini ou la touche définie dans l'application.
        /// </summary>
        /// <param name="sender">L'objet <see cref="Object"/> envoyant l'événement</param>
        /// <param name="e">Les arguments de l'événement <see cref="KeyHookEventArgs"/></param>
        private void OnUserAction(object sender, KeyHookEventArgs e)
        {
            // Acts only during a radar session (scroller off, mode not -1) and not during a
            // stepwise move. The scroller is also off during a move, so without the IsMoving test
            // the press that ends a move could also advance the radar. A key code of 0 means no
            // key is defined and never matches. The cast throws InvalidCastException if Proxy does
            // not implement ICVKLivePlugin.
            if (((ICVKLivePlugin)_plugin.Proxy).IsRunning && !Idle && !IsMoving && Config.DefinedContacter.DefineKey != 0 && e.KeyCode == Config.DefinedContacter.DefineKey && _radarMode != -1)
            {
                Process();
            }
        }

        /// <summary>
        /// Gestionnaire d'action envoyé lorque l'utilisateur appuie sur le bouton défini ou la touche définie dans l'application.
        /// </summary>
        /// <param name="sender">L'objet <see cref="Object"/> envoyant l'événement</param>
        /// <param name="e">Les arguments de l'événement <see cref="PointerDeviceEventArgs"/></param>
        private void OnUserAction(object sender, PointerDeviceEventArgs e)
        {
            // Same rule for the pointer switch: button and extra info must both match, and
            // ButtonInfo.None means no button is defined.
            if (((ICVKLivePlugin)_plugin.Proxy).IsRunning && !Idle && !IsMoving && Config.DefinedContacter.Button != ButtonInfo.None && e.ButtonInfo == Config.DefinedContacter.Button && e.ExtraInfo == Config.DefinedContacter.ExtraInfo && _radarMode != -1)
            {
                Process();
            }
        }

        /// <summary>
        /// Gestion du Clique lorqu'on est dans le mode croix.
        /// </summary>
        private void CrossClick()
        {
            _radarMode = 1;
            // Same pair of calls as RadarClick, with mode 1 so the first call draws the cross.
            Process();
            Process();
        }

        /// <summary>
        /// Gestion des clics sur les boutons souris.
        /// </summary>
        private void DragClick()
        {
            // Verifie si la case drag est active dans le fichier config et fait des clics sur les boutons davantages.
            if (System.Windows.Forms.CheckState.Unchecked.Equals((System.Windows.Forms.CheckState)_plugin.Proxy.Config.User["dragAndDropCheck"]))
            {
                if (_isDraging)
                {
                    _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Left, "");
                    _isDraging = false;
                }
                else
                {
                    _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Left, "");
                    _isDraging = true;
                }
            }
            else
            {
                // With the drag option checked, the button goes down now and DragAndDrop_Tick
                // releases it after DragDropInterval ticks of _plugin.Timer.
                _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Left, "");
                _plugin.Timer.Tick += new EventHandler(DragAndDrop_Tick);
            }
        }
        /// <summary>
        /// Arrête du clique souris.
        /// </summary>
        /// <param name="sender">The sender</param>
		/// <param name="e">Evénement</param>
        private void DragAndDrop_Tick(object sender, EventArgs e)
        {
            _dragAndDropInterval++;
            if (_dragAndDropInterval == _config.DragDropInterval)
            {
                // The counter is reset before the release so the next drag counts from zero.
                _dragAndDropInterval = 0;
                _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Left, "");
                _plugin.Timer.Tick -= new EventHandler(DragAndDrop_Tick);
            }
        }

        /// <summary>
        /// Gestion de simple clique souris.
        /// </summary>
        private void Click()
        {
            _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Left, "");
            _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Left, "");
        }
        /// <summary>
        /// Gestion de double clique souris.
        /// </summary>
        private void DoubleClick()
        {
            // Two press–release pairs are sent back to back. Whether the target sees a
            // double-click depends on the system double-click time.
            _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Left, "");
            _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Left, "");
            _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Left, "");
            _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Left, "");
        }

        /// <summary>
        /// Gestion du droit clique souris.
        /// </summary>
        private void RightClick()
        {
            _plugin.PointerDeviceDriver.SimulateButtonDown(ButtonInfo.Right, "Right");
            _plugin.PointerDeviceDriver.SimulateButtonUp(ButtonInfo.Right, "Right");
        }

        /// <summary>
        /// Permet de donner l'effet de l'aquis d'un point 
        /// et faire rotater le radar à droit, en haut, en bas et à  gauche.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Evenement</param>
        private void TimerRotate_Tick(object sender, EventArgs e)
        {
            // mode radar.
            if (_radarMode == 0)
            {
                _radarForm.Refresh();
                // Rotate moves the end point clockwise around the screen border: down the right
                // edge, left along the bottom, up the left edge, right along the top, then down
                // the right edge again. Refresh first wipes the previous line, because lines drawn
                // through CreateGraphics are not kept when the form repaints. With RotateSpeed 10,
                // a tick comes about every 10 ms with a 10-pixel step, roughly 1000 pixels of
                // border per second.
                Rotate();
                _graphicsObj.DrawLine(_config.Pen, _pointerPositionX, _pointerPositionY, _endPositionX, _endPositionY);
            }
            // mode cross.
            else if (_radarMode == 1)
            {
                // _config.Interval counts rotate ticks, and the cross turns only every CrossSpeed
                // ticks. With RotateSpeed 20 and CrossSpeed 25 it turns about every 500 ms. The
                // counter lives on the config object, so it carries over between sessions.
                _config.Interval += 1;
                if (_config.Interval == _config.CrossSpeed)
                {
                    _endPositionX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    _endPositionY = _pointerPositionY;
                    _radarForm.Refresh();
                    // GetIconFromContext picks the image and also moves the end point to the
                    // matching screen edge, so the direction shown is the one mode 2 follows.
                    System.Drawing.Image img = GetIconFromContext();
                    _graphicsObj.DrawImage(img, _pointerPositionX - (img.Width / 2), _pointerPositionY - (img.Height / 2));
                    _config.Interval = 0;
                }
            }
            // mode déplacement souris avec les flêches.
            else if (_radarMode == 2)
            {
                // The line is built once per session, from the chosen edge point back to the
                // pointer, so its last entry is the point next to the pointer. EndRadarAction
                // resets _oneTime so the next session builds it again.
                if (_oneTime == 0)
                {
                    _droitePoints = GetLinePoints(_endPositionX, _endPositionY, _pointerPositionX, _pointerPositionY);
                    _pointIndex = _droitePoints.Length - 1;
                    _oneTime++;
                }
                _radarForm.Cursor = System.Windows.Forms.Cursor.Current;
                // Walking the index downward moves the cursor outward from the pointer toward the
                // edge, skipping MouseSpeed points per tick. With MouseSpeed 3 it visits indexes
                // n-1, n-4, n-7 and so on.
                if (_pointIndex >= 0)
                {
                    // Line points are in form client coordinates, as taken in InitRadarAction, so
                    // they are turned back into screen coordinates before the cursor moves.
                    _movingPoint = _radarForm.PointToScreen(_droitePoints[_pointIndex]);
                }
                // A point on or past any primary-screen border, or a used-up index, sends the walk
                // back to the point next to the pointer, so the cursor sweeps the line again. When
                // the index is already negative, _movingPoint keeps its previous value for that
                // tick.
                if (_movingPoint.X <= 0 || _movingPoint.X >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width || _movingPoint.Y >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height || _movingPoint.Y <= 0 || _pointIndex < 0)
                {
                    _pointIndex = _droitePoints.Length - 1;
                }
                System.Windows.Forms.Cursor.Position = new System.Drawing.Point(_movingPoint.X, _movingPoint.Y);
                _pointIndex -= _config.MouseSpeed;
            }
        }
 
        /// <summary>
        /// Permet de faire tourner la droite de pointeur.
        /// </summary>
        private void Rotate()
        {
            //Left to Right
            if (_endPositionY < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
            {
                if (_endPositionX >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width && _endPositionX != 0)
                {
                    // Only one edge moves per call; each return keeps the later tests from moving
                    // the point a second time in the same tick.
                    _endPositionY += _config.RotateSpeed;
                    return;
                }
            }
            //Top to Down
            if (_endPositionY >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height && _endPositionX > 0)
            {
                // The end point can pass Height by up to RotateSpeed - 1 pixels, which keeps this
                // bottom-edge test true on later ticks.
                _endPositionX -= _config.RotateSpeed;
                return;
            }
            //Right To Left 
            if (_endPositionX <= 0 && _endPositionY > 0)
            {
                // Clamping to exactly 0 keeps the top-edge step below, which needs x >= 0, usable
                // once y reaches the top.
                if (_endPositionX < 0)
                    _endPositionX = 0;
                _endPositionY -= _config.RotateSpeed;
                return;
            }
            //Down to Top
            if (_endPositionY <= 0)
            {
                // Along the top x grows until it reaches Width, after which the right-edge test
                // takes over and the sweep repeats.
                if (_endPositionX < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width && _endPositionX >= 0)
                    _endPositionX += _config.RotateSpeed;
            }
        }

        /// <summary>
        /// Permet de récupérer les icônes de droite, en haut, en bas et de gauche puis de modifier la direction de la droite.
        /// </summary>
        /// <returns>Les images de données sous forme d'un objet <see cref="Image"/></returns>
        private System.Drawing.Image GetIconFromContext()
        {
            // Cycles right, down, left, up, one step per call. InitRadarAction resets
            // _changingIcon to 0 so each session starts from the right.
            switch (_changingIcon)
            {
                // To right
                case 0:
                    _endPositionX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    _endPositionY = _pointerPositionY;
                    _changingIcon++;
                    return PointerDeviceRadarResource.PointerDeviceRadarImgCrossRight;
                // To down
                case 1:
                    _endPositionX = _pointerPositionX;
                    _endPositionY = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                    _changingIcon++;
                    return PointerDeviceRadarResource.PointerDeviceRadarImgCrossDown;
                // To left
                case 2:
                    _endPositionX = 0;
                    _endPositionY = _pointerPositionY;
                    _changingIcon++;
                    return PointerDeviceRadarResource.PointerDeviceRadarImgCrossLeft;
                // To up
                case 3:
                    _endPositionX = _pointerPositionX;
                    _endPositionY = 0;
                    _changingIcon = 0;
                    return PointerDeviceRadarResource.PointerDeviceRadarImgCrossUp;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Permet de récupérer les points d'aquis de la droite des découpages.
        /// </summary>
        /// <param name="xa">Abscisse de départ</param>
        /// <param name="ya">Ordonnée de départ</param>
        /// <param name="xb">Abscisse d'arrivé</param>
        /// <param name="yb">Ordonnée d'arrivé</param>
        /// <returns>Tableau de points<see cref="Point"/></returns>
        private System.Drawing.Point[] GetLinePoints(int xa, int ya, int xb, int yb)
        {
            // Integer Bresenham walk from (xa, ya) toward (xb, yb). It takes one step along the
            // longer axis per point and leaves out the end point itself, so the array holds
            // max(|dx|, |dy|) points indexed by distance from the start. Example: (0,0) to (4,2)
            // gives (0,0), (1,0), (2,1), (3,1). When both ends coincide the array is empty. The
            // result is also kept in _droitePoints.
            int x;
            int y;
            int diffX = xb - xa;
            int diffY = yb - ya;
            int incX;
            int incY;
            int p;
            int twoDy;
            int twoDysupDx;
            int twoDx;
            int twoDxsupDy;
            int diffAbsX;
            int diffAbsY;

            if (diffX > 0)
            {
                incX = 1;
            }
            else
            {
                incX = -1;
                // diffX is made non-negative so the array length and decision values work on
                // magnitudes; the direction lives only in incX.
                diffX = diffX * (-1);
            }

            if (diffY > 0)
            {
                incY = 1;
            }
            else
            {
                incY = -1;
                diffY = diffY * (-1);
            }

            if (diffX >= diffY)
            {
                // p is the decision value. While it stays at or below zero only x advances; once
                // it is positive, y also steps by incY and p drops by 2*(diffX - diffY). In the
                // example p runs 0, 4, 0, 4, 0.
                p = 2 * diffY - diffX;
                twoDy = 2 * diffY;
                twoDysupDx = 2 * (diffY - diffX);
                y = ya;
                _droitePoints = new Point[Math.Abs(diffX)];
                // x starts at xa and moves one step per point, so Math.Abs(x - xa) equals the loop
                // count and fills the array from index 0 without gaps.
                for (x = xa; x != xb; x += incX)
                {
                    diffAbsX = Math.Abs(x - xa);
                    _droitePoints[diffAbsX] = new Point(x, y);
                    if (p <= 0)
                    {
                        p = p + twoDy;
                    }
                    else
                    {
                        p = p + twoDysupDx;
                        y = y + incY;
                    }
                }
            }
            else if (diffY > diffX)
            {
                // Same walk with the roles of x and y swapped, used when the line is steeper than
                // 45 degrees.
                p = 2 * diffX - diffY;
                twoDx = 2 * diffX;
                twoDxsupDy = 2 * (diffX - diffY);
                x = xa;

                _droitePoints = new Point[Math.Abs(diffY)];
                for (y = ya; y != yb; y = y + incY)
                {
                    diffAbsY = Math.Abs(y - ya);
                    _droitePoints[diffAbsY] = new Point(x, y);
                    if (p <= 0)
                    {
                        p = p + twoDx;
                    }
                    else
                    {
                        p = p + twoDxsupDy;
                        x = x + incX;
                    }
                }
            }
            return _droitePoints;
        }

        #endregion

        /// <summary>
        /// Détruit l'objet.
        /// </summary>
        public void Dispose()
        {
            _plugin.KeyboardListener.KeyDown -= new EventHandler<KeyHookEventArgs>(OnUserAction);
            _plugin.PointerDeviceDriver.PointerButtonDown -= new PointerDeviceEventHandler(OnUserAction);
            _graphicsObj.Dispose();
            // Timers are stopped before they are disposed, so no Tick handler runs during
            // teardown.
            _mouseTimer.Stop();
            _rotateTimer.Stop();
            _mouseTimer.Dispose();
            _rotateTimer.Dispose();
        }
	}
}
