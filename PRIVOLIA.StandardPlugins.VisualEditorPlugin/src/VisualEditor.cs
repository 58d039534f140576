/*
 * Runs a WinForms visual editor for the virtual keyboards of the current context. Start builds the
 * main window, the extension window and a middle panel, attaches the menu, mouse and keyboard
 * handlers, and fills the panel with one KeyRenderer per VKey of the current keyboard. The
 * renderer list and the selection list are shared state: rebuilds empty them and call
 * InitializeKeyboard, most of them after storing the ratio bar's scale under "VisualEditorRatio"
 * in the user config. Mouse handlers select, drag and resize keys in screen pixels, and OnMouseUp
 * writes the result back to the key layouts in keyboard units, snapped to the magnetic grid when
 * that option is checked. Copy, cut and paste go through a list of XML strings, zone and keyboard
 * commands act through small forms whose OK buttons do the work, and the extension window shows
 * panels from other editor plugins for the selected layout or zone.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;
using PRIVOLIA.StandardPlugins.VisualEditorPlugin.Properties;

using Point = System.Drawing.Point;

#endregion

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
    /// Plugin "Visual Editor" de CVK.
    /// </summary>
    [PRIVOLIAPluginEditorInfo(
		"{91BA5107-1553-1c53-6680-07A20B4228C0}",
		PublicName = "Visual Editor", //Nom public de l'éditeur.
		Version = "1.0", //Version de l'éditeur.
        DefaultPluginStatus = PRIVOLIAPluginStatus.Manual,
		Categories = new string[] { "Visual" }, //Catégorie dans laquelle cet éditeur doit être classé.
		EditorOf = "{28DA9022-E77C-41e6-807C-85119B07E70B}", //Editeur d'un plugin en live dont le GUID est le suivant.
		AvailableTypes = PRIVOLIATypeDescriptor.all, //Cet éditeur peut éditer tous les types.
		Description = "Editeur visuel pour éditer et créer des claviers personnalisés" //Description de l'éditeur.
		)]
	public class VisualEditor : CVKPluginEditorBase
	{
        //--------------------------------------------------- Attributs ---------------------------------------------------//

        //Fenetre d'ajout d'une zone
		private VisualEditorAddAZoneForm _addZoneForm;
		
        //Fenetre de selection d'une zone
		private VisualEditorZoneSelectionForm _selectAZoneForm;
		
        //Fenetre d'ajout d'un clavier
		private VisualEditorAddAKbForm _addKbForm;

        //Fenetre de l'éditeur.
		private VisualEditorMainWindow _editorWindow;

        //Fenetre des extensions
		private VisualEditorExtensionWindow _extensionWindow;

        //Panel du milieu.
		private VisualEditorMiddlePanel _middlePanel;

        //Dernière position du panel d'édition de label.
		private System.Drawing.Point _lastPanelLocation;

        //Liste de KeyRenderers du clavier actuel.
		private List<KeyRenderer> _keyboardkeyRenderers = new List<KeyRenderer>();

        //Liste des KeyRenderers sélectionnés.
		private List<KeyRenderer> _selectedKeyRenderers =new List<KeyRenderer>();

        //Zone actuellement sélectionnée.	
		private VKeyboardZone _selectedZone;

		// Backing field of the PointerDeviceDriver property, which the attribute on that property
		// declares as a required service.
		private IPointerDeviceDriver _PointerDeviceDriver;

		//Position de la souris.
		Point mousePos;

        //Variables booléennes définissant les actions de l'éditeur.
		bool _dragAndDrop = false;
		// Border-resize flags: OnMouseDown sets each one when the press lands within _borderSize
		// pixels of that edge of a KeyRenderer, two at once near a corner; OnMouseMove and
		// ResizeKeyRenderer read them, and OnMouseUp clears all four.
		bool _leftResize = false;
		bool _rightResize = false;
		bool _topResize = false;
		bool _bottomResize = false;
		// True while OnMouseMove is applying a border resize; a right press opens the label editor
		// only when both this and _dragAndDrop are false.
		bool _resize = false;
		Point _lastPointerPosition;
		// Set when a press lands on the middle panel rather than on a key: OnMouseMove then
		// stretches the selection rectangle, and OnMouseUp turns it into the selection.
		bool _multipleSelection;
		// Set when a single unselected key is clicked without Ctrl, so that OnMouseUp shows that
		// key's layout in the extension window.
		bool _uniqueSelection;
		// True while Ctrl is held, tracked by OnKeyDown and OnKeyUp; a click then toggles a key in
		// the selection instead of replacing it, and no drag starts.
		bool _ctrlSelection;

        //Positions de curseur pour suivre les déplacements.
		Point _cursorInitialPosition = new Point();
		// Key position in keyboard units (VKey.X and Y) at the press, used as the origin for left
		// and top resizes.
		Point _keyAbsoluteInitialPosition = new Point();
		// Start corner of the rectangle drag and the cursor's latest point, both in middle-panel
		// pixels; OnMouseMove turns them into a top-left corner with a positive width and height.
		Point _rectangleSelectionInitialPosition = new Point();
		Point _rectangleSelectionCurrentPosition = new Point();

        //Bordure de redimensionnement (px).
		private int _borderSize = 5;

        //Taille initiale de la touche redimensionnée.
		Size _keyInitialSize;

        //Renderer en cours d'édition.
		KeyRenderer _keyRendThatWillBeEdited;

        //----------------- VKeys -----------------//
        //Last VKey copied or pasted in the VisualEditor
		VKey _lastSelectedVkey = null;

        //Keyboard where the VKey will be added
		VKeyboardZone _zoneToEdit = null;
        //-----------------------------------------//

        //Current keybard
        VKeyboard _currentKeyboard = null;

        //Current context
		CVKContext _currentContext = null;

        //Tampon XML du copier/coller.
		List<string> XMLBuffer = new List<string>();

        //Code of the key we press
		String _keyCodeOfCurrentKey = null;

        //Service de génération de zones carrées.
		private ISquareZoneGeneratorService _squareZoneGeneratorService;

        //-------------------------------------------------- Méthodes --------------------------------------------------//

        //----------------- Edition -----------------//

		protected override void OnProxyChanged()
		{
		}

		public override void Start()
		{
			// Order matters here: the context and keyboard are read first, the windows exist
			// before any handler is attached, and the ratio reaches the config before
			// InitializeKeyboard reads it.
			_currentContext = Proxy.CVKContext;
			_currentKeyboard = _currentContext.CurrentKeyboard;

            //Définition des fenetres
			_editorWindow = new VisualEditorMainWindow();
			_extensionWindow = new VisualEditorExtensionWindow();
			_middlePanel = new VisualEditorMiddlePanel();

			// The middle panel lives inside the main window's MiddleZone; editorWindowChanged
			// later resizes both together.
			_editorWindow.MiddleZone.Controls.Add(_middlePanel);

            //Evenement de redimensionnement de la fenetre principale.
            _editorWindow.Resize += new EventHandler(editorWindowChanged);
            _editorWindow.Move += new EventHandler(editorWindowChanged);

            //Changement de la taille de la grille.
			_editorWindow.gridSize_textbox.TextChanged += new EventHandler(gridSizeChanged);

            //Click sur le menu. 
			_editorWindow.AddAZone.MouseClick += new MouseEventHandler(OnMouseClick_Menu_AddAZone);
			_editorWindow.DeleteZone.MouseClick += new MouseEventHandler(DeleteAZone_MouseClick);

            
			_extensionWindow.Show();
			_editorWindow.Show();

            // The extension window is docked against the editor's right edge at the same top: an
            // editor at X 100 and 920 px wide puts it at X 1020.
            _extensionWindow.Location = new System.Drawing.Point(_editorWindow.Location.X + _editorWindow.Width, _editorWindow.Location.Y);

            //Taille de grille d'origine.
            _editorWindow.gridSize_textbox.Text = _middlePanel.SquareGridSize.ToString();

			// Setting the grid textbox just above raises TextChanged when the text differs, so
			// gridSizeChanged, attached earlier, stores the panel's grid size under
			// "VisualEditorSquareGridSize", which GetClosestLine and GetClosestColumn read when
			// snapping.
			_extensionWindow.Refresh();

			_editorWindow.ratioBar.ValueChanged += new EventHandler(ratioBar_ValueChanged);
			// Screen pixels per keyboard unit: the bar value divided by 4, so 4 gives 1.0 and 2
			// gives 0.5. It must be in the config before InitializeKeyboard below, which casts it
			// to float for each renderer.
			EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

			// Two handlers on one event: the first only refreshes _currentContext, the second
			// moves the keyboard subscriptions and rebuilds the renderers.
			Proxy.CVKContext.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler(CVKContext_CurrentKeyboardChanged);
			Proxy.CVKContext.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler(OnKeyboardChanged);

            

			// OnKeyboardChanged moves these subscriptions to each new current keyboard.
			_currentKeyboard.ZoneRenamed += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
			_currentKeyboard.ZoneRemoved += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
			_currentKeyboard.ZoneAdded += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
			// Property changes of keys in this keyboard go to UpdateKey, which refreshes the
			// matching renderer's images, font and label.
			_currentKeyboard.KeyPropertyChanged += new VKeyPropertyEventHandler(OnKeyPropertyChanged);
			InitializeKeyboard(_currentKeyboard);
            
			
			//Gestion des evenements du panel de droite.
			_editorWindow._editDownlabel.MouseClick += new MouseEventHandler(EditDownLabel_Click);
            _editorWindow._editUplabel.MouseClick += new MouseEventHandler(EditUpLabel_Click);
			_editorWindow._buttonValidateDownEditionLabel.MouseClick += new MouseEventHandler(buttonValidateDownLabelEditon_Click);
            _editorWindow._buttonValidateUpEditionLabel.MouseClick += new MouseEventHandler(buttonValidateUpLabelEditon_Click);

            //Evenements souris panel du milieu.
			_middlePanel.MouseDown += new MouseEventHandler(OnMouseDown);
			_middlePanel.MouseUp += new MouseEventHandler(OnMouseUp);
			_middlePanel.MouseMove += new MouseEventHandler(OnMouseMove);

            //Evenements clavier touches du milieu.
			_middlePanel.KeyDown += new KeyEventHandler(OnKeyDown);
            // OnKeyDown and OnKeyUp are attached to the panel, the window and MiddleZone, so
            // arrow, Ctrl and Delete keys are handled whichever of them raises the event.
            _editorWindow.KeyDown += new KeyEventHandler(OnKeyDown);
            _editorWindow.MiddleZone.KeyDown += new KeyEventHandler(OnKeyDown);

            _middlePanel.KeyUp += new KeyEventHandler(OnKeyUp);
            _editorWindow.KeyUp += new KeyEventHandler(OnKeyUp);
            _editorWindow.MiddleZone.KeyUp += new KeyEventHandler(OnKeyUp);

            //Evenements changement de sélection de zone.
            _editorWindow.BoxZones.SelectedValueChanged += new EventHandler(BoxZonesSelectedIndexChanged);

			//Gestion des evenements du menu de l'éditeur.
			_editorWindow.AddAKey.MouseClick += new MouseEventHandler(OnMouseClick_AddAVKey);
			_editorWindow.DeleteKeys.MouseClick += new MouseEventHandler(OnMouseClick_RemoveSelectedKeys);
			_editorWindow.addAKeyboardToolStripMenuItem.Click += new EventHandler(addAKeyboardToolStripMenuItem_Click);
			_editorWindow.deleteCurrentKeyboardToolStripMenuItem.Click += new EventHandler(deleteCurrentKeyboardToolStripMenuItem_Click);
			_editorWindow.openAContextToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_openAContext);
			_editorWindow.saveCurrentContextToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_SaveCurrentContext);

            //Gestion du menu Edit.
			_editorWindow.copyToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_CopyCurrentSelection);
			_editorWindow.cutToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_CutCurrentSelection);
			_editorWindow.pasteToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_PasteCurrentSelection);
			_editorWindow.removeToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_RemoveCurrentSelection);
			_editorWindow.addAKeyToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_AddAKey);
			_editorWindow.addAZoneToolStripMenuItem.Click += new EventHandler(OnMouseClick_Menu_AddAZone);
			_editorWindow.ListOfKeyboardsToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(OnMouseClick_ChangeCurrentKeyboard);

			// Fills the zone combo and the keyboard submenu, ticks the current keyboard, and sets
			// the Edit menu: with an empty selection and an empty XMLBuffer, copy, cut, remove and
			// paste start disabled.
			UpdateZoneNamesVisualEditorForm();
			UpdateListOfKeyboards();
			MakeCheckedCurrentKeyboard();

			UpdateEditMenu();

			// The generator menu is made visible here; its square entry opens
			// squareGeneratorToolStripMenuItem_Click.
			_editorWindow.generatorToolStripMenuItem.Visible = true;
			_editorWindow.squareGeneratorToolStripMenuItem.Click += new EventHandler(squareGeneratorToolStripMenuItem_Click);
		}

		public override void Stop()
		{
			// Detaches the mouse handlers from each renderer and from the panel, then saves the
			// context and closes both windows.
			foreach (KeyRenderer keyRend in _keyboardkeyRenderers)
			{
				keyRend.MouseDown -= new MouseEventHandler(OnMouseDown);
				keyRend.MouseUp -= new MouseEventHandler(OnMouseUp);
				keyRend.MouseMove -= new MouseEventHandler(OnMouseMove);
			}
			_middlePanel.MouseDown -= new MouseEventHandler(OnMouseDown);
			_middlePanel.MouseUp -= new MouseEventHandler(OnMouseUp);
			_middlePanel.MouseMove -= new MouseEventHandler(OnMouseMove);

			_editorWindow.BoxZones.SelectedValueChanged -= new EventHandler(BoxZonesSelectedIndexChanged);

			_editorWindow.KeyDown -= new KeyEventHandler(OnKeyDown);
			_editorWindow.KeyUp -= new KeyEventHandler(OnKeyUp);
			Proxy.CVKContext.CurrentKeyboardChanged -= new CurrentKeyboardChangedEventHandler(OnKeyboardChanged);

			// Saved under the context's current ContextFileName, with no dialog.
			Proxy.CVKContext.ContextSave(Proxy.CVKContext.ContextFileName);
			_editorWindow.Close();
			_extensionWindow.Close();
		}

		//Méthode pour définir le périphérique de pointage.
		[Service(Requires = PluginRequirements.MustExist)]
		public IPointerDeviceDriver PointerDeviceDriver
		{
			get
			{
				return _PointerDeviceDriver;
			}
			set
			{
				_PointerDeviceDriver = value;
			}

		}



        //----------------- ContextMenuFileEditor -----------------//

        //Méthode quand on clique sur l'ouverture d'un contexte.
		void OnMouseClick_Menu_openAContext(object sender, EventArgs e)
		{
			OpenContext();
		}

        //Méthode quand on clique sur la sauvegarde d'un contexte.
		void OnMouseClick_Menu_SaveCurrentContext(object sender, EventArgs e)
		{
			SaveAsContext();
		}

		// Save dialog preset to the application folder and the context's current file name; only
		// an OK result writes the file, and OverwritePrompt makes the dialog ask before replacing
		// an existing one.
		void SaveAsContext()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Title = "Save current context";
				dlg.Filter = "Xml files|*.xml";
				dlg.InitialDirectory = Application.StartupPath;
				dlg.AddExtension = true;
				dlg.OverwritePrompt = true;
				dlg.ValidateNames = true;
				dlg.FileName = Proxy.CVKContext.ContextFileName;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					Proxy.CVKContext.ContextSave(dlg.FileName);
				}   
			}
		}

		// Opens a context file and rebuilds the editor from it. The start folder comes from the
		// current context file name by walking up: each pass strips one level with
		// GetDirectoryName until an existing folder, or an empty or null string, remains.
		void OpenContext()
		{
			using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
			{
				dlg.Title = "Open a context";
				dlg.Filter = "Xml files|*.xml";

				String s = Proxy.CVKContext.ContextFileName;

				dlg.InitialDirectory = Application.StartupPath;

				if (s != null)
				{
					while (!System.IO.Directory.Exists(s) && !String.IsNullOrEmpty(s))
					{
						s = System.IO.Path.GetDirectoryName(s);
					}
				}

				// With no existing ancestor the desktop is used; the application folder set above
				// is overwritten in either case.
				if (s == null || s.Length == 0)
				{
					s = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				}

				dlg.InitialDirectory = s;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					 // Loads into _currentContext, then ResetVisualEditorDisplaying drops the old
					 // renderers and builds new ones for the context's current keyboard.
					 _currentContext.ContextLoad(dlg.FileName);
                     ResetVisualEditorDisplaying();
				}
			}
		}


        // Keeps _currentContext pointing at the proxy's context whenever the current keyboard
        // changes; OnKeyboardChanged, on the same event, handles the renderers.
        void CVKContext_CurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
		{
			_currentContext = Proxy.CVKContext;
		}

        //----------------- VKeys -----------------//
		
        //Edition : On clique sur le bouton d'ajout d'un VKey.
        void OnMouseClick_AddAVKey(object sender, MouseEventArgs e)
		{

			// With a zone already picked in the zone combo the key goes straight into it;
			// otherwise a zone picker opens and SelectAZoneAndAddAVKey_MouseClick adds the key
			// once OK is clicked.
			if (_selectedZone != null)
			{
				AddAVkey(_selectedZone);
			}
			else
			{
				System.Console.WriteLine("Warning : A VZone must be choosen");
				System.Console.WriteLine("Select a zone to add a Key");
				// UpdateZoneNamesMenu writes into this form's listbox, so it must run after the
				// form is assigned to _selectAZoneForm.
				_selectAZoneForm = new VisualEditorZoneSelectionForm();
				_selectAZoneForm.Show();
				UpdateZoneNamesMenu();
				_selectAZoneForm.buttonOk.MouseClick += new MouseEventHandler(SelectAZoneAndAddAVKey_MouseClick);			
			}

		}

        //Ajout d'un VKey.
        void AddAVkey(VKeyboardZone zone)
		{
			// The key joins the zone first, then gets position 400,200 and size 100x100 in
			// keyboard units before a renderer is built for it at the current ratio.
			VKey key = new VKey();
			zone.Add(key);
			key.CurrentLayout.Default.SetProperties(400, 200, 100, 100);
			KeyRenderer kr = new KeyRenderer(key, (float)EditedProxy.Config.User["VisualEditorRatio"]);
			// Any exception from the style lookups is swallowed: properties set before the failure
			// keep their values, later ones keep the renderer's defaults, and the label colour
			// falls back to black when no colour is found.
			try
			{
				kr.KeyDownImage = EditedProxy.Config.FindClosestValue("DownImage", kr.KeyLayout) as System.Drawing.Image;
				kr.KeyUpImage = EditedProxy.Config.FindClosestValue("UpImage", kr.KeyLayout) as System.Drawing.Image;
				kr.KeyLabelColor = EditedProxy.Config.FindClosestValue("FontColor", kr.KeyLayout) as System.Drawing.Color? ?? System.Drawing.Color.Black;
				kr.KeyLabelFont = EditedProxy.Config.FindClosestValue("Font", kr.KeyLayout) as System.Drawing.Font;
			}
			catch { }

			// The renderer sends its mouse events to the same handlers as the panel; they tell
			// keys from background by the sender's type.
			kr.MouseDown += new MouseEventHandler(OnMouseDown);
			kr.MouseUp += new MouseEventHandler(OnMouseUp);
			kr.MouseMove += new MouseEventHandler(OnMouseMove);

            // BringToFront after adding places the new key above any key it overlaps.
            kr.EditMode = true;

			kr.Cursor = Cursors.Hand;
			_keyboardkeyRenderers.Add(kr);
			_middlePanel.Controls.Add(kr);
			kr.BringToFront();
		}

        //Edition : On clique sur le bouton de suppression d'un ou plusieurs VKey.
        void OnMouseClick_RemoveSelectedKeys(object sender, MouseEventArgs e)
        {
		  RemoveCurrentSelection();
        }

		// Removes each selected key completely: its handlers are detached, its renderer leaves the
		// panel and _keyboardkeyRenderers, and the VKey is removed from its zone. The selection is
		// emptied afterwards; an empty selection changes nothing.
		void RemoveCurrentSelection()
		{
            if (_selectedKeyRenderers != null)
			{
				foreach (KeyRenderer item in _selectedKeyRenderers)
				{
					if (item != null)
					{
						item.MouseDown -= new MouseEventHandler(OnMouseDown);
						item.MouseUp -= new MouseEventHandler(OnMouseUp);
						item.MouseMove -= new MouseEventHandler(OnMouseMove);
                        _middlePanel.Controls.Remove(item);
						_keyboardkeyRenderers.Remove(item);
						//On supprime complètement la VKey de la zone.
						if (item.Key.VKeyboardZone != null && item.Key != null)
						{
							item.Key.VKeyboardZone.Remove(item.Key);
						}
					}
				}
				_selectedKeyRenderers.Clear();
			}
		}

		// Refreshes each renderer showing the given key from the config: an image is reassigned
		// only when the config returns a different object, and a selected renderer gets
		// HighLightKeyRenderer again after each swap. Colour and font follow only when the key has
		// a current layout, then the label is rebuilt for the key's current mode. A null key is
		// ignored.
		void UpdateKey(VKey key)
		{
			if (key != null)
			{
				foreach (KeyRenderer keyRend in _keyboardkeyRenderers)
				{
					if (keyRend.Key == key)
					{
						if (keyRend.KeyDownImage != (System.Drawing.Image)EditedProxy.Config.FindClosestValue("DownImage", key.Current.CurrentLayout))
						{
							keyRend.KeyDownImage = EditedProxy.Config.FindClosestValue("DownImage", key.Current.CurrentLayout) as System.Drawing.Image;
							if (_selectedKeyRenderers.Contains(keyRend))
							{
								HighLightKeyRenderer(keyRend);
							}
						}
						if (keyRend.KeyUpImage != (System.Drawing.Image)EditedProxy.Config.FindClosestValue("UpImage", key.Current.CurrentLayout))
						{
							keyRend.KeyUpImage = EditedProxy.Config.FindClosestValue("UpImage", key.Current.CurrentLayout) as System.Drawing.Image;
							if (_selectedKeyRenderers.Contains(keyRend))
							{
								HighLightKeyRenderer(keyRend);
							}
						}
						VActualKeyLayout layout = null;
						if (key.Current.CurrentLayout != null)
						{
							layout = key.Current.CurrentLayout;
							keyRend.KeyLabelColor = EditedProxy.Config.FindClosestValue("FontColor", layout) as System.Drawing.Color? ?? System.Drawing.Color.Black;
							keyRend.KeyLabelFont = EditedProxy.Config.FindClosestValue("Font", layout) as System.Drawing.Font;
						}
						keyRend.Update();
						keyRend.UpdateKeyInfo();
						keyRend.UpdateLabel(true, key.Current.Mode);
					}
				}
			}
		}

        // Per-key property event, subscribed in InitializeKeyboard; does the same work as
        // OnKeyPropertyChanged.
        void Key_KeyPropertyChanged(object sender, VKeyPropertyEventArgs e)
		{
			UpdateKey(e.Key);
		}

		// Builds one renderer per key across all zones, styles it from the config at the stored
		// ratio, attaches the mouse handlers and subscribes to the key's property changes. It
		// appends to _keyboardkeyRenderers and the panel without clearing them, so callers remove
		// the old renderers first or each key would appear twice.
		void InitializeKeyboard(VKeyboard keyboard)
		{
			foreach (VKeyboardZone zone in keyboard.Zones)
			{
				foreach (VKey key in zone)
				{
					KeyRenderer keyRenderer = new KeyRenderer(key, (float)EditedProxy.Config.User["VisualEditorRatio"]);
					keyRenderer.KeyDownImage = EditedProxy.Config.FindClosestValue("DownImage", keyRenderer.KeyLayout) as System.Drawing.Image;
					keyRenderer.KeyUpImage = EditedProxy.Config.FindClosestValue("UpImage", keyRenderer.KeyLayout) as System.Drawing.Image;
					keyRenderer.KeyLabelColor = EditedProxy.Config.FindClosestValue("FontColor", keyRenderer.KeyLayout) as System.Drawing.Color? ?? System.Drawing.Color.Black;
					keyRenderer.KeyLabelFont = EditedProxy.Config.FindClosestValue("Font", keyRenderer.KeyLayout) as System.Drawing.Font;


					keyRenderer.MouseDown += new MouseEventHandler(OnMouseDown);
					keyRenderer.MouseUp += new MouseEventHandler(OnMouseUp);
					keyRenderer.MouseMove += new MouseEventHandler(OnMouseMove);
                    keyRenderer.Cursor = Cursors.Hand;

					keyRenderer.EditMode = true;

                    keyRenderer.BringToFront();

					key.KeyPropertyChanged += new VKeyPropertyEventHandler(Key_KeyPropertyChanged);
					_keyboardkeyRenderers.Add(keyRenderer);					
					_middlePanel.Controls.Add(keyRenderer);    
				}
			}
		}

        //----------------- Keyboard -----------------//
        //Edition : On clique sur le bouton d'ajout d'un clavier.
        void addAKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the add-keyboard form prefilled with a 1200 x 400 size; the keyboard is
			// created only when its OK button is clicked.
			_addKbForm = new VisualEditorAddAKbForm();
			_addKbForm.Show();
			_addKbForm.textBox_width.Text = "1200";
			_addKbForm.textBox_height.Text = "400";
			_addKbForm.buttonOk.Click += new EventHandler(addKbForm_buttonOk_Click);		
		}

        void addKbForm_buttonOk_Click(object sender, EventArgs e)
		{
            
            // Width and height must parse as integers: Convert.ToInt32 throws on other text,
            // before the OK handler is detached and the form closed.
            AddAKeyboard(_addKbForm.textBox_keyboardName.Text,
                Convert.ToInt32(_addKbForm.textBox_width.Text),
                Convert.ToInt32(_addKbForm.textBox_height.Text));
            _addKbForm.buttonOk.Click -= new EventHandler(addKbForm_buttonOk_Click);
            _addKbForm.Close();

            // After the add, the editor re-reads the context's current keyboard and refreshes the
            // zone combo and keyboard submenu; the renderers are left as they are.
            _currentContext = Proxy.CVKContext;
            _currentKeyboard = _currentContext.CurrentKeyboard;
            EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;
			UpdateZoneNamesVisualEditorForm();
			UpdateListOfKeyboards();
			MakeCheckedCurrentKeyboard();
		}

		// Creates a keyboard named after the text, or "New keyboard" when the text is empty, sets
		// its current layout's size and adds it to the context.
		VKeyboard AddAKeyboard(string name, int w, int h)
		{
		    VKeyboard kb;
			if (name != "")
			{
				kb = new VKeyboard(name);
			}
			else
			{
				kb = new VKeyboard("New keyboard");
			}
			kb.Layouts.CurrentLayout.Width = w;
			kb.Layouts.CurrentLayout.Height = h;			
			CVKContext.Add(kb);
			return kb;
		}
		
		//Edition : On clique sur le bouton de suppression d'un clavier.
		void deleteCurrentKeyboardToolStripMenuItem_Click(object sender, EventArgs e)
		{

			// The context keeps at least one keyboard: with exactly one left, deletion goes
			// through the add-keyboard form so a replacement is created in the same step; with
			// none, nothing happens.
			int count = CVKContext.Count;			
			if (count == 1)
			{
				_addKbForm = new VisualEditorAddAKbForm();
				_addKbForm.Show();
				_addKbForm.textBox_width.Text = "1200";
				_addKbForm.textBox_height.Text = "400";
                _addKbForm.buttonOk.Click += new EventHandler(deleteKbForm_buttonOk_Click);
			}
			else if (CVKContext.Count != 0)
			{
                // Removal is by name, using the name of the keyboard the editor is showing.
                CVKContext.Remove(_currentKeyboard.Name);
                // Removing the current keyboard leaves none current: the first one left takes its place.
                CVKContext.CurrentKeyboard = new List<VKeyboard>(CVKContext)[0];

                _currentKeyboard = CVKContext.CurrentKeyboard;
				EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

			    // Usual rebuild: old renderers leave the panel, both lists are emptied, the new
			    // current keyboard gets fresh renderers, then the submenu, its tick and the zone
			    // combo are refreshed.
			    foreach (KeyRenderer k in _keyboardkeyRenderers)
				{
					_middlePanel.Controls.Remove(k);
				}

                //Nettoyage de la mémoire.
				_keyboardkeyRenderers.Clear();
				_selectedKeyRenderers.Clear();

				//On remet a jour le clavier actuel	
				InitializeKeyboard(_currentKeyboard);

				_middlePanel.Refresh();

                //Mise a jour des liste de claviers.
				UpdateListOfKeyboards();
				MakeCheckedCurrentKeyboard();
                UpdateZoneNamesVisualEditorForm();
			}
		}

		// OK handler for the last-keyboard case: the old keyboard is removed before the
		// replacement is added and made current, so the context never holds both. The removed
		// keyboard's renderers are cleared and the zone combo is refilled from the new one.
		void deleteKbForm_buttonOk_Click(object sender, EventArgs e)
		{
            CVKContext.Remove(_currentKeyboard.Name);
			VKeyboard kb = AddAKeyboard(_addKbForm.textBox_keyboardName.Text,
				Convert.ToInt32(_addKbForm.textBox_width.Text),
				Convert.ToInt32(_addKbForm.textBox_height.Text));
            _addKbForm.buttonOk.Click -= new EventHandler(deleteKbForm_buttonOk_Click);
			_addKbForm.Close();
            
			CVKContext.CurrentKeyboard = kb;

			_currentKeyboard = CVKContext.CurrentKeyboard;
			EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

			foreach (KeyRenderer k in _keyboardkeyRenderers)
			{
				_middlePanel.Controls.Remove(k);
			}

            //Nettoyage de la mémoire.
			_keyboardkeyRenderers.Clear();
			_selectedKeyRenderers.Clear();

			_middlePanel.Refresh();

			//Mise a jour des liste de claviers.
			UpdateListOfKeyboards();
			MakeCheckedCurrentKeyboard();
            UpdateZoneNamesVisualEditorForm();
		}

        //Mise a jour des claviers présents dans le contexte.
        void UpdateListOfKeyboards()
        {
            // Rebuilds the keyboard submenu with one unchecked item per keyboard name, in the
            // context's order; MakeCheckedCurrentKeyboard must follow to restore the tick.
            _editorWindow.ListOfKeyboardsToolStripMenuItem.DropDownItems.Clear();
			ToolStripMenuItem newItem;

            foreach (VKeyboard kb in _currentContext)
            {
				newItem = new ToolStripMenuItem();
				newItem.Text = kb.Name;
			    _editorWindow.ListOfKeyboardsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { newItem });
            }
        }

        //Mise a jour de la coche lorsqu'on change de clavier.
        void MakeCheckedCurrentKeyboard()
        {
			// Ticks each item whose text equals the current keyboard's name, so two keyboards
			// sharing a name are both ticked. Nothing is unticked here; UpdateListOfKeyboards
			// creates fresh items before each call in this file.
			foreach (ToolStripMenuItem item in _editorWindow.ListOfKeyboardsToolStripMenuItem.DropDownItems)
			{
				if (item.Text == _currentKeyboard.Name)
				{
					item.Checked = true;
				}
			}
        }

		//Changement de clavier lorsque l'on clique sur la liste.
        void OnMouseClick_ChangeCurrentKeyboard(object sender, ToolStripItemClickedEventArgs e)
		{
			// Finds the highlighted dropdown item and the keyboard with that name, the last match
			// winning. Only the editor's _currentKeyboard changes; the context's CurrentKeyboard
			// is left as it was.
			foreach (ToolStripMenuItem item in _editorWindow.ListOfKeyboardsToolStripMenuItem.DropDownItems)
			{
				if (item.Selected)
				{
					foreach (VKeyboard kb in _currentContext) //On parcoure le context pour obtenir le clavier
					{
						if (kb.Name == item.Text)
						{
							_currentKeyboard = kb;
						}                 
					}
				}
			}
			EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

			foreach (KeyRenderer k in _keyboardkeyRenderers)
			{
				_middlePanel.Controls.Remove(k);
			}

            //Nettoyage de la mémoire.
			_keyboardkeyRenderers.Clear();
			_selectedKeyRenderers.Clear();

            //On remet a jour le clavier actuel
			InitializeKeyboard(_currentKeyboard);
			
			_middlePanel.Refresh();
			UpdateListOfKeyboards();
			MakeCheckedCurrentKeyboard();
            UpdateZoneNamesVisualEditorForm();
		}

		//Edition : On clique sur le bouton d'ajout d'une zone.
		void Show_CreateAZoneForm(object sender, MouseEventArgs e)
		{
			// Opens the add-zone form; CreateAZone_MouseClick does the work when its OK button is
			// clicked.
			_addZoneForm = new VisualEditorAddAZoneForm();
			_addZoneForm.Show();
			_addZoneForm.buttonOk.MouseClick += new MouseEventHandler(CreateAZone_MouseClick);		
		}

		void CreateAZone_MouseClick(object sender, MouseEventArgs e)
		{
			// The typed name goes to FindOrCreateZone, then the form closes and the zone combo is
			// refilled.
			_currentKeyboard.FindOrCreateZone(_addZoneForm.textBox_zoneName.Text);
			_addZoneForm.Close();
			UpdateZoneNamesVisualEditorForm();
		}

		void SelectAZoneAndAddAVKey_MouseClick(object sender, MouseEventArgs e)
		{
			// Looks up the picked zone by name, keeping the last match, and closes the picker.
			// With nothing picked the picker stays open and _zoneToEdit keeps any zone from an
			// earlier pick, so the key is added there.
			if (_selectAZoneForm.listBox_selectAZone.SelectedItem != null)
			{	
				foreach (VKeyboardZone zone in _currentKeyboard.Zones)
				{
					if (zone.Name == _selectAZoneForm.listBox_selectAZone.SelectedItem.ToString())
					{
						_zoneToEdit = zone;
					}	
				}
				_selectAZoneForm.Close();			
				_selectAZoneForm = null;
			}

			if (_zoneToEdit != null)
			{			
				AddAVkey(_zoneToEdit);
			}
		}



		void SelectAZoneAndPasteVKeyBuffer_MouseClick(object sender, MouseEventArgs e)
		{
			// Same lookup as SelectAZoneAndAddAVKey_MouseClick, but _selectAZoneForm is set to
			// null only once a zone is known and the buffer has been pasted into it.
			if (_selectAZoneForm.listBox_selectAZone.SelectedItem != null)
			{
				foreach (VKeyboardZone zone in _currentKeyboard.Zones)
				{
					if (zone.Name == _selectAZoneForm.listBox_selectAZone.SelectedItem.ToString())
					{
						_zoneToEdit = zone;
					}
				}
				_selectAZoneForm.Close();
			}

			if (_zoneToEdit != null)
			{

			    PasteVKeysInZone(_zoneToEdit);
				_selectAZoneForm = null;
			}			
		}

		///Edition : On clique sur le bouton de suppression d'une zone.
		void DeleteAZone_MouseClick(object sender, MouseEventArgs e)
		{

            // The currently selected keys are removed first, with their renderers; after a pick in
            // the zone combo these are that zone's keys. The zone itself is then removed by the
            // name shown in the combo.
            if (_editorWindow.BoxZones.SelectedItem != null)
			{
				if (_selectedKeyRenderers != null)
				{
					foreach (KeyRenderer keyRenderer in _selectedKeyRenderers)
					{
						if (keyRenderer != null)
						{
							keyRenderer.MouseDown -= new MouseEventHandler(OnMouseDown);
							keyRenderer.MouseUp -= new MouseEventHandler(OnMouseUp);
							keyRenderer.MouseMove -= new MouseEventHandler(OnMouseMove);
                            _middlePanel.Controls.Remove(keyRenderer);
							_keyboardkeyRenderers.Remove(keyRenderer);
							if (keyRenderer.Key.VKeyboardZone != null && keyRenderer.Key != null)
							{
								keyRenderer.Key.VKeyboardZone.Remove(keyRenderer.Key);
							}
						}
					}
					_selectedKeyRenderers.Clear();
				}
				_currentKeyboard.RemoveZone(_editorWindow.BoxZones.SelectedItem.ToString());
			}

			// The combo is emptied and refilled, then its selection and text are blanked so no
			// deleted zone stays shown.
			_editorWindow.BoxZones.Items.Clear();
			UpdateZoneNamesVisualEditorForm();
           
            _editorWindow.BoxZones.SelectedText = "";
			_editorWindow.BoxZones.SelectedValue = "";
			_editorWindow.BoxZones.SelectedItem = "";
			_editorWindow.BoxZones.Refresh();
		}

		///Edition : On sélectionne une zone avec la liste déroulante.
		void UpdateZoneNamesVisualEditorForm()
		{
			// Lists zone names longer than one character; zones named with 0 or 1 characters never
			// reach the combo and cannot be picked there. A null keyboard leaves the list empty.
			_editorWindow.BoxZones.Items.Clear();
			_editorWindow.BoxZones.BeginUpdate();

			if (_currentKeyboard != null)
			{
				foreach (VKeyboardZone zone in _currentKeyboard.Zones)
				{
					if (zone.Name.Length > 1)
					{
						_editorWindow.BoxZones.Items.Add(zone.Name);
					}
				}
			}
			_editorWindow.BoxZones.EndUpdate();
		}


		// Same filter as UpdateZoneNamesVisualEditorForm, applied to the zone picker's listbox;
		// _selectAZoneForm must be set before the call.
		void UpdateZoneNamesMenu()
		{
			_selectAZoneForm.listBox_selectAZone.Items.Clear();
			_selectAZoneForm.listBox_selectAZone.BeginUpdate();

			if (_currentKeyboard != null)
			{
				foreach (VKeyboardZone zone in _currentKeyboard.Zones)
				{
					if (zone.Name.Length > 1)
					{
						_selectAZoneForm.listBox_selectAZone.Items.Add(zone.Name);
					}
				}
			}
			_selectAZoneForm.listBox_selectAZone.EndUpdate();
		}

		// Picking a zone replaces the selection: all keys lose highlighting, then each renderer
		// whose key is in the zone is selected and highlighted, and the zone's extensions are
		// shown. Each renderer is compared with each key of the zone, so the work grows with
		// renderers times zone keys.
		void BoxZonesSelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedKeyRenderers.Clear();
			foreach (KeyRenderer keyRenderer in _keyboardkeyRenderers)
			{
				UnHighLightKeyRenderer(keyRenderer);
			}	

			if (_editorWindow.BoxZones.SelectedItem != null)
			{		
				if (_editorWindow.BoxZones.SelectedItem.ToString().Length > 0)
				{
					String zoneName = _editorWindow.BoxZones.SelectedItem.ToString();
					System.Console.WriteLine(zoneName);
					_selectedZone = GetZone(zoneName);

	                if (_selectedZone != null)
					{
						foreach (KeyRenderer rend in _keyboardkeyRenderers)
						{
							foreach (VKey k in _selectedZone)
							{
								if (rend.Key == k)
								{
									_selectedKeyRenderers.Add(rend);
									HighLightKeyRenderer(rend);
								}
							}
						}

	                    UpdateExtensionPanel(_selectedZone);	
					}
				}
			}
		}

		// Returns the first zone of the current keyboard with exactly this name, or null when none
		// matches.
		VKeyboardZone GetZone(String name)
		{
			foreach (VKeyboardZone item in _currentKeyboard.Zones)
			{
				if (item.Name == name)
				{
					return item;
				}
			}
			return null;
		}


        // Optional service; it supplies the square generator control and builds zones from the
        // blocks chosen in it.
        [Service(Requires = PluginRequirements.Optional)]
		public ISquareZoneGeneratorService SquareZoneGeneratorService
		{
			get
			{
				return _squareZoneGeneratorService;
			}
			set
			{
				_squareZoneGeneratorService = value;
			}
		}

		void squareGeneratorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Hosts the service's control in a dialog 50 px wider and 100 px taller than it. Only
			// an OK result builds the zones, after which the renderers are rebuilt from
			// _currentKeyboard so the generated keys appear.
			VisualEditorPluginGeneratorForm generatorForm = new VisualEditorPluginGeneratorForm();

			ISquareZoneGeneratorUC squareGeneratorUC = _squareZoneGeneratorService.GetSquareUserControl();
			generatorForm.Width = squareGeneratorUC.Width+50;
			generatorForm.Height = squareGeneratorUC.Height+100;			
			generatorForm.MainPanel.Controls.Add(squareGeneratorUC);


			if (generatorForm.ShowDialog(_editorWindow) == DialogResult.OK)
			{
				_squareZoneGeneratorService.BuildSquareZone(squareGeneratorUC.SquareBlocksOfKeys);

				EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

				foreach (KeyRenderer k in _keyboardkeyRenderers)
				{
					_middlePanel.Controls.Remove(k);
				}

				//Nettoyage de la mémoire.
				_keyboardkeyRenderers.Clear();
				_selectedKeyRenderers.Clear();

				//On remet a jour le clavier actuel	
				InitializeKeyboard(_currentKeyboard);

				_middlePanel.Refresh();

				//Mise a jour des liste de claviers.
				UpdateListOfKeyboards();
				MakeCheckedCurrentKeyboard();
				UpdateZoneNamesVisualEditorForm();
			}
		}


		// The add-key menu entry always asks for a zone through the picker, unlike the toolbar
		// button, which uses the zone picked in the combo when there is one.
		void OnMouseClick_Menu_AddAKey(object sender, EventArgs e)
		{
			System.Console.WriteLine("Select a zone to add a Key");
			_selectAZoneForm = new VisualEditorZoneSelectionForm();
			_selectAZoneForm.Show();
			UpdateZoneNamesMenu();
			_selectAZoneForm.buttonOk.MouseClick += new MouseEventHandler(SelectAZoneAndAddAVKey_MouseClick);
		}



	    void OnMouseClick_Menu_AddAZone(object sender, EventArgs e)
	    {
			_addZoneForm = new VisualEditorAddAZoneForm();
			_addZoneForm.Show();
			_addZoneForm.buttonOk.MouseClick += new MouseEventHandler(CreateAZone_MouseClick);		
		}

		// The remove menu reuses the toolbar handler, which ignores its arguments.
		void OnMouseClick_Menu_RemoveCurrentSelection(object sender, EventArgs e)
		{
			System.Console.WriteLine("Remove current selection");
            OnMouseClick_RemoveSelectedKeys(null, null);
		}

        void OnMouseClick_Menu_PasteCurrentSelection(object sender, EventArgs e)
		{
			System.Console.WriteLine("Paste current selection");
			// Paste only opens a zone picker when none is pending: a picker closed without a choice
			// is disposed and no longer pending.
			// SelectAZoneAndAddAVKey_MouseClick sets the field back to null when it closes the picker,
			// SelectAZoneAndPasteVKeyBuffer_MouseClick after a paste.
			if (_selectAZoneForm == null || _selectAZoneForm.IsDisposed)
			{
				PasteCurrentSelectionOfVKeys();
			}

        }

        void OnMouseClick_Menu_CopyCurrentSelection(object sender, EventArgs e)
		{
			System.Console.WriteLine("Copy current selection");
            CopyCurrentSelectionOfVKeys();
        }

		// Cut copies the selection into XMLBuffer and then deletes it; with an empty selection the
		// buffer is kept and nothing is removed.
		void OnMouseClick_Menu_CutCurrentSelection(object sender, EventArgs e)
		{
			System.Console.WriteLine("Cut current selection");
			CopyCurrentSelectionOfVKeys();
			RemoveCurrentSelection();
		}

        // Copy, cut and remove are enabled only with a selection, paste only when XMLBuffer holds
        // at least one key.
        void UpdateEditMenu()
        {
                if (_selectedKeyRenderers.Count == 0)
                {
                    _editorWindow.copyToolStripMenuItem.Enabled = false;
                    _editorWindow.cutToolStripMenuItem.Enabled = false;
                    _editorWindow.removeToolStripMenuItem.Enabled = false;
                }
                else
                {
                    _editorWindow.copyToolStripMenuItem.Enabled = true;
                    _editorWindow.cutToolStripMenuItem.Enabled = true;
                    _editorWindow.removeToolStripMenuItem.Enabled = true;
                }
                if (XMLBuffer.Count > 0)
                {
                    _editorWindow.pasteToolStripMenuItem.Enabled = true;
                }
                else
                {
                    _editorWindow.pasteToolStripMenuItem.Enabled = false;
                }
        }

        // Rebuild after a context load: ratio stored, old renderers removed, lists emptied, new
        // renderers created for the context's current keyboard, keyboard submenu and tick
        // refreshed.
        void ResetVisualEditorDisplaying()
        {
        EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

        foreach (KeyRenderer k in _keyboardkeyRenderers)
        {
            _middlePanel.Controls.Remove(k);
        }

        //Nettoyage de la mémoire.
        _keyboardkeyRenderers.Clear();
        _selectedKeyRenderers.Clear();

        _currentKeyboard = _currentContext.CurrentKeyboard;	
        InitializeKeyboard(_currentKeyboard);

        _middlePanel.Refresh();

        //Mise a jour des liste de claviers.
        UpdateListOfKeyboards();
        MakeCheckedCurrentKeyboard();
        }

///Edition : Evenement de modification de la fenetre principale.
        void editorWindowChanged(object sender, EventArgs e)
		{
			// Under load the window manager may report, just after the window shows, a height that
			// no screen holds (65558 px): sized from it, the extension window and panels fail to paint.
			if (_editorWindow.Height > SystemInformation.VirtualScreen.Height)
			{
				return;
			}
			//Redimensionnement de la fenetre d'extensions.
			_extensionWindow.Location = new System.Drawing.Point(_editorWindow.Location.X + _editorWindow.Width, _editorWindow.Location.Y);
			// The extension window follows the editor's right edge and takes its height.
			_extensionWindow.Size = new Size(_extensionWindow.Size.Width, _editorWindow.Size.Height);
			_extensionWindow.Refresh();

			//Redimensionnement du panel du milieu...
			int newH = 225 + (_editorWindow.Size.Height - 390);
			// Panels keep fixed margins from the window: a panel height of 225 at a window height
			// of 390 and a width of 890 at a window width of 920. A window 500 px high and 1000 px
			// wide gives a 970 x 335 panel, the position label at Y 455 and a 992 px header.
			_editorWindow.MiddleZone.Height = newH;
			_middlePanel.Height = newH;

			//positionnement du label.
			int labelPos = 345 + (_editorWindow.Size.Height - 390);
			_editorWindow.LabelPosition.Location = new System.Drawing.Point(_editorWindow.LabelPosition.Location.X, labelPos);

			//redimensionnement dans la largeur.
			int newW = 890 + (_editorWindow.Size.Width - 920);
			_editorWindow.MiddleZone.Width = newW;
			_middlePanel.Width = newW;

			int headerWidth = 912 + (_editorWindow.Size.Width - 920);
			_editorWindow.HeaderLine.Width = headerWidth;
			_editorWindow.HeaderPanel.Width = headerWidth;
  
			_editorWindow.Refresh();
		}

///Edition : Evenement de modification de la grille magnétique.
        void gridSizeChanged(object sender, EventArgs e)
		{
			// Only positive integers count: text that does not parse becomes 0 and, like 0 or a
			// negative number, leaves the grid size and config unchanged. A valid size is stored
			// under "VisualEditorSquareGridSize" and the panel redrawn.
			int newSize;
			try
			{
				newSize = int.Parse(_editorWindow.gridSize_textbox.Text);
			}
			catch (Exception)
			{
				newSize = 0;
			}
			if (newSize > 0)
			{
				EditedProxy.Config.User["VisualEditorSquareGridSize"] = newSize;
				_middlePanel.SquareGridSize = newSize;
				_middlePanel.Refresh();
			}
		}

///Edition : Evenement de changement de ratio des clavier.
		void ratioBar_ValueChanged(object sender, EventArgs e)
		{
			// A new scale rebuilds all renderers at the new ratio; the selection is dropped with
			// the old renderers.
			EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

			foreach (KeyRenderer k in _keyboardkeyRenderers)
			{
				_middlePanel.Controls.Remove(k);
			}

			//Nettoyage de la mémoire.
			_keyboardkeyRenderers.Clear();
			_selectedKeyRenderers.Clear();

			InitializeKeyboard(_currentKeyboard);	
			_middlePanel.Refresh();
		}

///Edition : Evenements de propriétées.
		void OnKeyPropertyChanged(object sender, VKeyPropertyEventArgs e)
		{
			UpdateKey(e.Key);
		}

		// A zone rename, removal or addition on the subscribed keyboard refills the zone combo.
		void CurrentKeyboard_ZoneChanged(object sender, VKeyboardZoneEventArgs e)
		{
			UpdateZoneNamesVisualEditorForm();
		}

		// Moves the zone and key-property subscriptions from the previous keyboard to the new one
		// and swaps the renderers. Old renderers are removed only when a previous keyboard is
		// given; new ones use the ratio already in the config, which is not re-read from the bar
		// here.
		void OnKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
		{
			if (e.PreviousKeyboard != null)
			{
				e.PreviousKeyboard.ZoneRenamed -= new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.PreviousKeyboard.ZoneRemoved -= new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.PreviousKeyboard.ZoneAdded -= new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.PreviousKeyboard.KeyPropertyChanged -= new VKeyPropertyEventHandler(OnKeyPropertyChanged);


				foreach (KeyRenderer k in _keyboardkeyRenderers)
				{
					_middlePanel.Controls.Remove(k);
				}

                //Nettoyage de la mémoire.
				_selectedKeyRenderers.Clear();
				_keyboardkeyRenderers.Clear();
			}
			if (e.CurrentKeyboard != null)
			{
				e.CurrentKeyboard.ZoneRenamed += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.CurrentKeyboard.ZoneRemoved += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.CurrentKeyboard.ZoneAdded += new VKeyboardZoneEventHandler(CurrentKeyboard_ZoneChanged);
				e.CurrentKeyboard.KeyPropertyChanged += new VKeyPropertyEventHandler(OnKeyPropertyChanged);

				_currentKeyboard = e.CurrentKeyboard;
				InitializeKeyboard(_currentKeyboard);
			}
			UpdateZoneNamesVisualEditorForm();
		}


///Edition : Méthodes pour gérer les touches sélectionnées.

		///Retourne vraie si le KeyRenderer est dans la liste de sélections.
		Boolean SelectedKeyRendererIsInSelection(KeyRenderer _selectedkeyrend, List<KeyRenderer> _keyRenderersList)
		{
			// Membership is by VKey, not by renderer instance, so two renderers of one key count
			// as the same entry.
			foreach (KeyRenderer k in _keyRenderersList)
			{
				if (_selectedkeyrend.Key == k.Key)
				{
					return true;
				}
			}
			return false;
		}

		///Retourne la liste des KeyRenderers compris dans le rectangle de sélection.
		List<KeyRenderer> GetSelectedKeyRenderers(int _rectPosX, int _rectPosY, int _rectWidth, int _rectHeight)
		{
			// Selects and highlights each renderer that overlaps the rectangle, even partly.
			// Example: a rectangle at 10,10 sized 50 x 50 takes a 20 x 20 key at 55,55, since 75 >
			// 10 and 55 < 60 on both axes, but not one at 60,10, since 60 < 60 fails.
			List<KeyRenderer> selectedKeyRenderers = new List<KeyRenderer>();
			int X, Y, W, H;

			foreach (KeyRenderer k in _keyboardkeyRenderers)
			{
				X = k.Location.X;
				Y = k.Location.Y;
				W = k.Width;
				H = k.Height;
				if (X + W > _rectPosX && X < _rectPosX + _rectWidth && Y + H > _rectPosY && Y < _rectPosY + _rectHeight)
				{
					selectedKeyRenderers.Add(k);
					HighLightKeyRenderer(k);
				}
			}
			return selectedKeyRenderers;
		}

		///Déplace le KeyRenderer avec le curseur.
		void MoveTheKeyRenderer(KeyRenderer keyRend, int X, int Y)
		{
			// Moves only the control, in panel pixels; the layout keeps the old position until
			// SetKeyRendererPosition commits it, so the label shows the layout position, not the
			// on-screen one.
			keyRend.Top = Y;
			keyRend.Left = X;
			_editorWindow.LabelPosition.Text = "Active selection position : (" + keyRend.Key.CurrentLayout.X + "," + keyRend.Key.CurrentLayout.Y + ")";
			_editorWindow.LabelPosition.Refresh();
		}

		///Déplace le KeyRenderer par une coordonnée définie en terme de position visuelle.
		void SetKeyRendererPosition(KeyRenderer keyRend, int X, int Y)
		{
			// Converts panel pixels to keyboard units with rounding: at ratio 0.75 a left of 101
			// px gives 134.67, plus 0.5, truncated to 135. Width and height are kept.
			float ratio = (float)EditedProxy.Config.User["VisualEditorRatio"];

			if (keyRend.Key.CurrentLayout != null)
			{
				keyRend.KeyLayout.Default.SetProperties((int)((X / ratio) + 0.5), (int)((Y / ratio) + 0.5), keyRend.KeyLayout.W, keyRend.KeyLayout.H);
			}
			_editorWindow.LabelPosition.Text = "Active selection position : (" + keyRend.Key.CurrentLayout.X + "," + keyRend.Key.CurrentLayout.Y + ")";
			_editorWindow.LabelPosition.Refresh();

		}

		///Déplace le KeyRenderer par une coordonnée définie, mais en terme d'échelle du clavier.
		void SetKeyRendererPositionForKeyboard(KeyRenderer keyRend, int X, int Y)
		{
			if (keyRend.Key.CurrentLayout != null)
			{
				// Shifts the key by X and Y keyboard units from its current position, so an arrow
				// key moves it one unit per press whatever the display ratio.
				keyRend.Key.CurrentLayout.Default.SetProperties((keyRend.Key.X + (X)), (keyRend.Key.Y + (Y)), keyRend.KeyLayout.W, keyRend.KeyLayout.H);
			}
			_editorWindow.LabelPosition.Text = "Active selection position : (" + keyRend.Key.CurrentLayout.X + "," + keyRend.Key.CurrentLayout.Y + ")";
			_editorWindow.LabelPosition.Refresh();
		}

		///Redimensionne le KeyRenderer selonn les limites visuelle du clavier.
		void ResizeKeyRenderer(KeyRenderer keyRend, int width, int height, int posX, int posY)
		{
			//Redimensionnement du KeyRenderer.
			if (_rightResize)
			{
				// Each active flag writes its own edge: right sets the width, left sets X and the
				// width, top sets Y and the height, bottom sets the height. Near a corner two
				// flags are set and both writes apply in turn, the second reading the layout left
				// by the first.
				keyRend.KeyLayout.Default.SetProperties(keyRend.KeyLayout.X, keyRend.KeyLayout.Y, width, keyRend.KeyLayout.H);
			}
			if (_leftResize)
			{
				keyRend.KeyLayout.Default.SetProperties(posX, keyRend.KeyLayout.Y, width, keyRend.KeyLayout.H);
			}
			if (_topResize)
			{
				keyRend.KeyLayout.Default.SetProperties(keyRend.KeyLayout.X, posY, keyRend.KeyLayout.W, height);
			}
			if (_bottomResize)
			{
				keyRend.KeyLayout.Default.SetProperties(keyRend.KeyLayout.X, keyRend.KeyLayout.Y, keyRend.KeyLayout.W, height);
			}

		}

		///Met en surbrillance la touche passée en argument.
		void HighLightKeyRenderer(KeyRenderer _keyrend)
		{
			// Highlighting reuses the renderer's hover look through MouseOver;
			// UnHighLightKeyRenderer reverses it with MouseOut.
			_keyrend.MouseOver();
		}

		///Enlève la surbrillance de la touche passée en argument.
        void UnHighLightKeyRenderer(KeyRenderer _keyrend)
		{
			_keyrend.MouseOut();
		}

		///Retourne la droite la plus proche du curseur.
		int GetClosestLine(int _x)
		{		
			// The grid size comes from the config; below 1 the method throws, which also keeps the
			// division below from dividing by zero.
			int squareGridSize = (int)EditedProxy.Config.User["VisualEditorSquareGridSize"];
			if (squareGridSize < 1)
			{
				throw new System.ApplicationException("Space between 2 lines must be at least 1 pixel");
			}

			// Integer division runs before the assignment to double, so nbline is the whole number
			// of cells below _x. disttoline2 is always disttoline minus the grid size, so the
			// first branch is always taken and _x is rounded down to a grid multiple: 23 with a
			// grid of 10 gives 20, and a negative _x rounds toward zero, -13 giving -10. Callers
			// add half a grid first to reach the nearest line: 27 + 5 gives 30, 24 + 5 gives 20.
			double nbline = _x / squareGridSize;
			double nbline2 = nbline + 1;
			double linePos = nbline * squareGridSize;
			double linePos2 = nbline2 * squareGridSize;
			double disttoline = _x - linePos;
			double disttoline2 = _x - linePos2;
			if (disttoline >= disttoline2)
			{
				return (int)linePos;
			}
			else
			{
				return (int)linePos2;
			}
		}

		///Retourne la colonne la plus proche du curseur.
		int GetClosestColumn(int _y)
		{
			// Same rounding as GetClosestLine on the other axis, without the size check: a zero
			// grid raises DivideByZeroException from the integer division.
			int squareGridSize = (int)EditedProxy.Config.User["VisualEditorSquareGridSize"];
			double nbColumn = _y / squareGridSize;
			double nbColumn2 = nbColumn + 1;
			double columnPos = nbColumn * squareGridSize;
			double columnPos2 = nbColumn2 * squareGridSize;
			double disttocolumn = _y - columnPos;
			double disttocolumn2 = _y - columnPos2;
			if (disttocolumn >= disttocolumn2)
			{
				return (int)columnPos;
			}
			else
			{
				return (int)columnPos2;
			}

		}

///Edition : Evenements d'édition des labels.
		void EditDownLabel_Click(object sender, MouseEventArgs e)
		{
			// Opens the down-label editor with the label of the key last right-clicked;
			// _keyRendThatWillBeEdited is set only by a right press in OnMouseDown.
			_editorWindow.EditDownLabel(_keyRendThatWillBeEdited.Key.Current.DownLabel.ToString());
		}

        void EditUpLabel_Click(object sender, MouseEventArgs e)
		{
			_editorWindow.EditUpLabel(_keyRendThatWillBeEdited.Key.Current.UpLabel.ToString());
		}
		
        
        void buttonValidateDownLabelEditon_Click(object sender, MouseEventArgs e)
		{
			// Stores the typed text as the key's default down label, commits the renderer's
			// on-screen position to the layout, hides the panel and resets _lastPanelLocation so
			// the next right press reopens the panel even at the same spot.
			String newLabel = _editorWindow._downLabelTextBox.Text;
			_keyRendThatWillBeEdited.Key.Default.DownLabel = newLabel;
			_keyRendThatWillBeEdited.Key.Default.DownLabel = newLabel;
			SetKeyRendererPosition(_keyRendThatWillBeEdited, _keyRendThatWillBeEdited.Location.X, _keyRendThatWillBeEdited.Location.Y);
			_editorWindow.labelEditionPanel.Hide();
			_lastPanelLocation = new Point();
		}

		void buttonValidateUpLabelEditon_Click(object sender, MouseEventArgs e)
		{
			// Same steps for the up label.
			String newLabel = _editorWindow._upLabelTextBox.Text;
			_keyRendThatWillBeEdited.Key.Default.UpLabel = newLabel;
			_keyRendThatWillBeEdited.Key.Default.UpLabel = newLabel;
			SetKeyRendererPosition(_keyRendThatWillBeEdited, _keyRendThatWillBeEdited.Location.X, _keyRendThatWillBeEdited.Location.Y);
			_editorWindow.labelEditionPanel.Hide();
			_lastPanelLocation = new Point();
		}



///Edition : Evenements sur la souris.

		///Evenement de mise à jour du curseur.
		void UpdateCursor(KeyRenderer _currentkeyRend, MouseEventArgs e)
		{
			// Picks the cursor from where the pointer sits in the renderer, with _borderSize 5:
			// later tests override earlier ones, so corners, tested last, win over edges. At 2,2
			// the cursor is SizeNWSE, at X 2 halfway down it is SizeWE, and away from the 5 px
			// borders it stays the hand.
			_currentkeyRend.Cursor = Cursors.Hand;
            
			if (e.X < _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeWE;
			}
			if (e.X > _currentkeyRend.Width - _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeWE;
			}
			if (e.Y > _currentkeyRend.Height - _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNS;
			}
			if (e.Y < _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNS;
			}



			if (e.Y > _currentkeyRend.Height - _borderSize && e.X < _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNESW;
			}
			if (e.Y < _borderSize && e.X > _currentkeyRend.Width - _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNESW;
			}


			if (e.Y < _borderSize && e.X < _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNWSE;
			}
			if (e.Y > _currentkeyRend.Height - _borderSize && e.X > _currentkeyRend.Width - _borderSize)
			{
				_currentkeyRend.Cursor = Cursors.SizeNWSE;
			}
		}

        //Copy/Cut/Paste
        void PasteVKeysInZone(VKeyboardZone zone)
		{
		    VKey pasteKey;
		    // Each buffered XML string is pasted into the zone as a new key, which then moves 100
		    // units right and down from its copied position.
		    foreach (string keyCopy in XMLBuffer)
			{
			    pasteKey = VKey.PasteAndGetVKey(keyCopy, zone);

				//Décalage pour que la touche collée ne recouvre pas l'ancienne.
				pasteKey.CurrentLayout.Default.SetProperties(pasteKey.X + 100, pasteKey.Y + 100, pasteKey.W, pasteKey.H);
			}

			// The panel is then cleared and rebuilt from the current keyboard, which drops the
			// selection; the picker lists only that keyboard's zones, so the pasted keys appear.
			EditedProxy.Config.User["VisualEditorRatio"] = (float)_editorWindow.ratioBar.Value / 4;

            //On remet à jour l'affichage complet.
			_middlePanel.Controls.Clear();
			_keyboardkeyRenderers.Clear();
			_selectedKeyRenderers.Clear();
			InitializeKeyboard(_currentKeyboard);
            
			UpdateEditMenu();
		}


		void PasteCurrentSelectionOfVKeys()
		{
			// Paste takes two steps: this opens the zone picker, and
			// SelectAZoneAndPasteVKeyBuffer_MouseClick pastes once a zone is chosen. Ctrl
			// selection mode is reset.
			_selectAZoneForm = new VisualEditorZoneSelectionForm();
			_selectAZoneForm.Show();
			UpdateZoneNamesMenu();
			_selectAZoneForm.buttonOk.MouseClick += new MouseEventHandler(SelectAZoneAndPasteVKeyBuffer_MouseClick);
			_ctrlSelection = false;
			UpdateEditMenu();
		}

        void CopyCurrentSelectionOfVKeys()
		{
			// Replaces the buffer with one XML string per selected key from VKey.Copy; an empty
			// selection keeps the previous buffer.
			if (_selectedKeyRenderers.Count > 0)
			{
				XMLBuffer.Clear();
				foreach (KeyRenderer item in _selectedKeyRenderers)
				{
					XMLBuffer.Add(item.Key.Copy());
				}
				_ctrlSelection = false;
				UpdateEditMenu();
			}			
		}


///Edition : Evenements sur le clavier.
		void OnKeyDown(object sender, KeyEventArgs e)
		{

			// The key name is kept so OnMouseDown can tell whether Ctrl is still the key being
			// held.
			_keyCodeOfCurrentKey = e.KeyCode.ToString();

			if (e.KeyCode == Keys.ControlKey)
			{
				_ctrlSelection = true;
			}

			// Arrow keys nudge each selected key by one keyboard unit; without a selection they do
			// nothing.
			if (_selectedKeyRenderers.Count > 0)
			{
				if (e.KeyCode == Keys.Left)
				{
					foreach (KeyRenderer keyRend in _selectedKeyRenderers)
					{
						SetKeyRendererPositionForKeyboard(keyRend, -1, 0);
					}
				}

				if (e.KeyCode == Keys.Right)
				{
					foreach (KeyRenderer keyRend in _selectedKeyRenderers)
					{
						SetKeyRendererPositionForKeyboard(keyRend, 1, 0);
					}
				}


				if (e.KeyCode == Keys.Down)
				{
					foreach (KeyRenderer keyRend in _selectedKeyRenderers)
					{
						SetKeyRendererPositionForKeyboard(keyRend, 0, 1);
					}
				}

				if (e.KeyCode == Keys.Up)
				{
					foreach (KeyRenderer keyRend in _selectedKeyRenderers)
					{
						SetKeyRendererPositionForKeyboard(keyRend, 0, -1);
					}
				}
			}
		}

		void OnKeyUp(object sender, KeyEventArgs e)
		{
			// Releasing any key ends Ctrl mode and forgets the stored key; Delete removes the
			// selection on release, not on press.
			_keyCodeOfCurrentKey = null;
			_ctrlSelection = false;
            
			if (e.KeyCode == Keys.Delete)
			{
                RemoveCurrentSelection();
			}
		}


///Edition : Evenements sur la souris.

		///Evenement sur le bouton de la souris enfoncé.
		void OnMouseDown(object sender, MouseEventArgs e)
		{

			_lastPointerPosition = new Point(e.X, e.Y);

			//Si la touche contrôle n'est pas enfoncée, on reset cette permanence.
			if (_keyCodeOfCurrentKey != Keys.ControlKey.ToString())
			{
				// Ctrl mode lasts only while Ctrl is the last key pressed and not yet released.
				_ctrlSelection = false;
			}


			// _uselection marks a click that changes the selection: on the background or on an
			// unselected key. keyRendererSelectionChange marks a Ctrl-click that takes a key out,
			// so it is not highlighted again below.
			Boolean keyRendererSelectionChange = false;
			Boolean _uselection = false;

			//Si c'est un KeyRenderer qui n'est pas dans la liste de sélection, il y a un changement de sélection.
			if (sender.GetType() == typeof(KeyRenderer) && !(SelectedKeyRendererIsInSelection((KeyRenderer)sender, _selectedKeyRenderers)))
			{
				_uselection = true;
			}
            
            //Si ce n'est pas un KeyRenderer, alors il y a un changement de sélection.
			if (sender.GetType() != typeof(KeyRenderer))
			{
				_uselection = true;
			}
            
            //S'il n'y a pas de CTRL appuyé, on enlève la surbrillance de toutes les touches.
			if (_uselection)
			{
				// Without Ctrl such a click clears all highlighting, the selection and the drawn
				// rectangle.
				if (!_ctrlSelection)
				{
					foreach (KeyRenderer keyRend in _keyboardkeyRenderers)
					{
						UnHighLightKeyRenderer(keyRend);
					}
					_selectedKeyRenderers.Clear();
					_middlePanel.SetRectangle(0, 0, 0, 0);
				}
			}
            
            //Ici le changement de sélection est confirmé.
			if (sender.GetType() != typeof(KeyRenderer))
			{
				// A press on the background starts a rectangle selection from this panel point.
				_multipleSelection = true;
				_rectangleSelectionInitialPosition.X = e.X;
				_rectangleSelectionInitialPosition.Y = e.Y;
			}

            //Ici le changement de sélection aussi, mais c'est un seul KeyRenderer de sélectionné.
			else if (_uselection)
			{
				// A plain click on an unselected key makes it the only selection; clicking an
				// already selected key keeps the whole selection so it moves together.
				if (!_ctrlSelection)
				{
					_uniqueSelection = true;
					_selectedKeyRenderers.Clear();
					_selectedKeyRenderers.Add((KeyRenderer)sender);
				}
			}

			//On rajoute la touche cliqué sur la sélection.
			if (_ctrlSelection && sender.GetType() == typeof(KeyRenderer))
			{

				// Ctrl-click toggles the key: added when absent, otherwise removed and
				// unhighlighted.
				if (!SelectedKeyRendererIsInSelection((KeyRenderer)sender, _selectedKeyRenderers))
				{
					_selectedKeyRenderers.Add((KeyRenderer)sender);
				}
            
				//Si la touche est déja dans la sélection, alors on l'enlève, et on booléen pour lui enlever sa surbrillance.
				else
				{
					keyRendererSelectionChange = true;
					UnHighLightKeyRenderer((KeyRenderer)sender);
					_selectedKeyRenderers.Remove((KeyRenderer)sender);
				}
			}


			//Si c'est bien un KeyRenderer cliqué, alors on démarre un mouvement de touche.
			if (sender.GetType() == typeof(KeyRenderer))
			{
				if (e.Button == MouseButtons.Left)
				{
					//On redimensionne les KeyRenderers en termes de positions réelles.
					_keyInitialSize.Width = (int)(((KeyRenderer)sender).Width * (1 / (float)EditedProxy.Config.User["VisualEditorRatio"]));
					// Key size in keyboard units at the press: a 50 px wide renderer at ratio 0.5
					// gives 100.
					_keyInitialSize.Height = (int)(((KeyRenderer)sender).Height * (1 / (float)EditedProxy.Config.User["VisualEditorRatio"]));

					_keyAbsoluteInitialPosition.X = ((KeyRenderer)sender).Key.X;
					_keyAbsoluteInitialPosition.Y = ((KeyRenderer)sender).Key.Y;                                          
					if (!keyRendererSelectionChange)
					{
						HighLightKeyRenderer((KeyRenderer)sender);
					}
					((KeyRenderer)sender).BringToFront();

					UpdateCursor((KeyRenderer)sender, e);

					// Any left press on a key hides the label panel and resets its remembered
					// spot.
					_editorWindow.labelEditionPanel.Hide();
					_lastPanelLocation = new Point();

					//Gestion des redimensionnements
					if (e.X < _borderSize)
					{
						// Edges are tested within _borderSize pixels, so a press near a corner
						// sets two flags.
						_leftResize = true;
					}
					if (e.X > ((KeyRenderer)sender).Width - _borderSize)
					{
						_rightResize = true;                                   
					}
					if (e.Y > ((KeyRenderer)sender).Height - _borderSize)
					{
						_bottomResize = true;
					}
					if (e.Y < _borderSize)
					{
						_topResize = true;
					}

					// A press away from all borders starts a drag, unless Ctrl is held.
					if (!_leftResize && !_rightResize && !_bottomResize && !_topResize && !_ctrlSelection)
					{
						_dragAndDrop = true;
					}

					//Si c'est le drag n'a pas debuté, on utilise la position de la souris
					//Sinon on prend la position au moment où l'on clique sur la souris dans le KeyRenderer.
					if (!_dragAndDrop)
					{
						// For a resize the start point is the last MouseMove position, for a drag
						// the press point inside the key.
						_cursorInitialPosition.X = mousePos.X;
						_cursorInitialPosition.Y = mousePos.Y;
					}
					else
					{
						_cursorInitialPosition.X = e.X;
						_cursorInitialPosition.Y = e.Y;
					}
				}

				//Ici c'est pour l'édition du Label.
				if (e.Button == MouseButtons.Right)
				{
					// A right press records the key for label editing. Unless a drag or resize is
					// running, the label panel goes to the key's centre, 10 px left and 130 px
					// down: a 100 x 60 renderer at 200,50 puts it at 240,210. It is moved and
					// shown again only when that spot differs from the last one.
					_keyRendThatWillBeEdited = (KeyRenderer)sender;

					if (!_dragAndDrop && !_resize)
					{
						Point keyLocation = ((KeyRenderer)sender).Location;
						Point newLabelEditionLocalisation = new Point(keyLocation.X + (((KeyRenderer)sender).Width / 2) - 10, ((KeyRenderer)sender).Location.Y + (((KeyRenderer)sender).Height / 2) + 130);

						//On place le panel d'édition du label au niveau de la touche.
						if (_lastPanelLocation != newLabelEditionLocalisation)
						{
							_resize = false;
							_lastPanelLocation = _editorWindow.labelEditionPanel.Location = newLabelEditionLocalisation;
							_editorWindow._editDownlabel.Show();
							_editorWindow._editUplabel.Show();
							_editorWindow.HideConfigurationItems();
							_editorWindow.ShowConfigurationItems();
						}
					}

				}
			}
		}

		///Evenement sur le bouton de la souris relaché.
		void OnMouseUp(object sender, MouseEventArgs e)
		{
            
            // The extension window shows the keyboard layout when nothing is selected and the
            // clicked key's layout after a plain click on one key; both checks can apply on one
            // release.
            if (_selectedKeyRenderers.Count == 0)
			{
				UpdateExtensionPanel(_currentKeyboard.CurrentLayout);
			}
			if (_uniqueSelection)
			{
				UpdateExtensionPanel(((KeyRenderer)sender).KeyLayout);
			}
			if (_multipleSelection)
			{
				_multipleSelection = false;
				// A finished rectangle drag replaces the selection with each key it overlaps;
				// GetSelectedKeyRenderers also highlights them.
				_selectedKeyRenderers = GetSelectedKeyRenderers(_middlePanel._rectanglePosX, _middlePanel._rectanglePosY, _middlePanel._rectangleWidth, _middlePanel._rectangleHeight);
			}
            

			//Alignement des touches sélectionnées sur la grille magnétique.
			if (_editorWindow.Checkbox_Magnetization.Checked)
			{
				// With magnetisation on, each selected key moves to the nearest grid point, half a
				// grid being added before the round-down, and that point is committed to its
				// layout: with a grid of 10, a key at 27,14 snaps to 30,10.
				foreach (KeyRenderer k in _selectedKeyRenderers)
				{
					MoveTheKeyRenderer(k, GetClosestLine(k.Location.X + (int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2),
						GetClosestColumn(k.Location.Y + (int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2));
					SetKeyRendererPosition(k, GetClosestLine(k.Location.X + (int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2),
						GetClosestColumn(k.Location.Y + (int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2));
				}
				foreach (KeyRenderer k in _selectedKeyRenderers)
				{
					// After a bottom or right resize the far edges snap too: a key at X 100 whose
					// right edge is at 143 gets 148 rounded down to 140, a width of 40 px, which
					// is divided by the ratio into units. ResizeKeyRenderer writes only the
					// dimension whose flag is set.
					if (_bottomResize || _rightResize)
					{
						int newWidth = GetClosestColumn(k.Location.X + k.Size.Width +(int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2) - k.Location.X;
						int newHeight = GetClosestLine(k.Location.Y + k.Size.Height + (int)EditedProxy.Config.User["VisualEditorSquareGridSize"] / 2) - k.Location.Y;
						ResizeKeyRenderer(k, (int)(newWidth * (1 / (float)EditedProxy.Config.User["VisualEditorRatio"])), (int)(newHeight * (1 / (float)EditedProxy.Config.User["VisualEditorRatio"])), k.Location.X, k.Location.Y);			
					}
				}
	
				
			}

			//Sinon mise à jour de la position des touches sélectionnées.
			else if (sender.GetType() == typeof(KeyRenderer) && _selectedKeyRenderers.Count > 0)
			{
				// Without magnetisation, a release on a key commits each selected key's on-screen
				// position to its layout in keyboard units.
				foreach (KeyRenderer k in _selectedKeyRenderers)
				{
					SetKeyRendererPosition(k, k.Location.X, k.Location.Y);	
				}
			}
            // Each release ends any rectangle, drag or resize and resets all mode flags.
            UpdateEditMenu();
			_middlePanel.SetRectangle(0, 0, 0, 0);
			_multipleSelection = false;
			_uniqueSelection = false;
			_dragAndDrop = false;
			_leftResize = false;
			_rightResize = false;
			_topResize = false;
			_bottomResize = false;
			_resize = false;
		}



		///Evenement des mouvements de la souris.
		void OnMouseMove(object sender, MouseEventArgs e)
		{
            //Mise à jour de la position de la souris.
			mousePos.X = e.X;
			// mousePos is relative to whichever control raised the event, the panel or a key.
			mousePos.Y = e.Y;
			_editorWindow.MiddleZone.Update();

            //Si c'est une sélection multiple, mise à jour de la position du rectangle de sélection.
			if (_multipleSelection)
			{
				_rectangleSelectionCurrentPosition.X = e.X;
				_rectangleSelectionCurrentPosition.Y = e.Y;

				// Keeps the rectangle positive whichever way the drag goes: from 50,80 to 20,100
				// gives left 20, width 30, top 80 and height 20.
				if (_rectangleSelectionCurrentPosition.X > _rectangleSelectionInitialPosition.X)
				{
					_middlePanel._rectanglePosX = _rectangleSelectionInitialPosition.X;
					_middlePanel._rectangleWidth = _rectangleSelectionCurrentPosition.X - _rectangleSelectionInitialPosition.X;
				}
				else
				{
					_middlePanel._rectanglePosX = _rectangleSelectionCurrentPosition.X;
					_middlePanel._rectangleWidth = _rectangleSelectionInitialPosition.X - _rectangleSelectionCurrentPosition.X;
				}

				if (_rectangleSelectionCurrentPosition.Y > _rectangleSelectionInitialPosition.Y)
				{
					_middlePanel._rectanglePosY = _rectangleSelectionInitialPosition.Y;
					_middlePanel._rectangleHeight = _rectangleSelectionCurrentPosition.Y - _rectangleSelectionInitialPosition.Y;
				}
				else
				{
					_middlePanel._rectanglePosY = _rectangleSelectionCurrentPosition.Y;
					_middlePanel._rectangleHeight = _rectangleSelectionInitialPosition.Y - _rectangleSelectionCurrentPosition.Y;
				}
				_editorWindow.MiddleZone.Refresh();
			}

            //Si c'est un KeyRenderer sur lequel le curseur passe.
			if (sender.GetType() == typeof(KeyRenderer))
			{
                
                //Mise à jour du curseur
                UpdateCursor((KeyRenderer)sender, e);
   

                //On redimensionne les touches selon les positions réelles.
				if (_leftResize || _rightResize || _topResize || _bottomResize)
				{
					_resize = true;
                    //On récupère la différence de position entre la position initiale du curseur lorsque le bouton de la souris a été cliqué, 
					//et la position à l'instant du mouvement de la souris.

					int _diffX = -(mousePos.X - _cursorInitialPosition.X);
					// The differences are the negated cursor movement since the press: moving 20
					// px right gives _diffX = -20.
					int _diffY = -(mousePos.Y - _cursorInitialPosition.Y);

					//Droite
					if (_rightResize && !_topResize && !_bottomResize)
					{
                       
						// Right edge: the width grows with the movement, 100 - (-20) = 120; the
						// height argument is not written, since only _rightResize is set.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width - _diffX, _keyInitialSize.Height - _diffY, 0, 0);
					}
					//Bord gauche
					if (_leftResize && !_topResize && !_bottomResize)
					{
						// Left edge: moving 10 px left gives _diffX 10, widening a 100-unit key to
						// 110 and moving X 10 units left so the right edge stays put.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width + _diffX, _keyInitialSize.Height + _diffY, _keyAbsoluteInitialPosition.X - _diffX, _keyAbsoluteInitialPosition.Y - _diffY);
					}
					if (_topResize && !_rightResize)
					{
						// Top edge, alone or with left: the height grows as the cursor rises and Y
						// moves by the same amount; with left, width and X change too.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width + _diffX, _keyInitialSize.Height + _diffY, _keyAbsoluteInitialPosition.X - _diffX, _keyAbsoluteInitialPosition.Y - _diffY);
					}
					if (_topResize && _rightResize)
					{
						// Top-right corner: the width follows the cursor rightwards, height and Y
						// follow it upwards; the X argument is not written by the right flag.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width - _diffX, _keyInitialSize.Height + _diffY, _keyAbsoluteInitialPosition.X + _diffX, _keyAbsoluteInitialPosition.Y - _diffY);
					}
					//Dessous
					if (_bottomResize && !_rightResize)
					{
						// Bottom edge, alone or with left: the height follows the cursor
						// downwards; with left, width and X change as in the left case.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width + _diffX, _keyInitialSize.Height - _diffY, _keyAbsoluteInitialPosition.X - _diffX, _keyAbsoluteInitialPosition.Y - _diffY);
					}
					if (_bottomResize && _rightResize)
					{
						// Bottom-right corner: width and height both follow the cursor; neither
						// flag writes the position arguments.
						ResizeKeyRenderer((KeyRenderer)sender, _keyInitialSize.Width - _diffX, _keyInitialSize.Height - _diffY, _keyAbsoluteInitialPosition.X + _diffX, _keyAbsoluteInitialPosition.Y + _diffY);
					}
				}


                //Le drag and drop est actif si aucune option de redimensionnement n'est activée, ainsi que si la touche CTRL est relachée.
                //S'il est actif, alors les KeyRenderers sélectionnés suivent le curseur.
				if (_dragAndDrop)
				{
					_resize = false;
					((KeyRenderer)sender).Cursor = Cursors.Hand;

					// During a drag the press point inside the key stays under the cursor, so e
					// minus that point is the movement since the last event; each selected key
					// moves by it on screen until OnMouseUp commits the positions.
					int _movementY = e.Y - _cursorInitialPosition.Y;
					int _movementX = e.X - _cursorInitialPosition.X;
					if (_selectedKeyRenderers.Count > 0)
					{
						foreach (KeyRenderer keyRend in _selectedKeyRenderers)
						{
							MoveTheKeyRenderer(keyRend, keyRend.Left + _movementX, keyRend.Top + _movementY);
						}
					}
				}
			}
		}


///Extensions

		void UpdateExtensionPanel(Object objectToEdit)
		{

			// Rebuilds both tabs for the object's exact runtime type, a keyboard layout, a key
			// layout or a zone; any other type leaves the tabs empty. Subclasses do not match,
			// since GetType is compared with typeof.
			_extensionWindow.UpdateWindow(_editorWindow.Location,_editorWindow.Size);
			_extensionWindow.tabPageExtensions.Controls.Clear();
			_extensionWindow.tabPageLayoutExtensions.Controls.Clear();
			if (objectToEdit.GetType() == typeof(VKeyboardLayout))
			{
				_extensionWindow.tabPageExtensions.Controls.Clear();
				_extensionWindow.tabPageLayoutExtensions.Controls.Clear();

				VKeyboardLayout layout = (VKeyboardLayout)objectToEdit;
				UserControl layoutCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VKeyboardLayout, layout);
				_extensionWindow.tabPageLayoutExtensions.Text = "Keyboard layout extensions";


				VKeyboard vkbd = layout.VKeyboard;
				UserControl vkbdCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VKeyboard, vkbd);
				_extensionWindow.tabPageExtensions.Text = "Keyboard extensions";


				_extensionWindow.tabPageExtensions.Controls.Add(vkbdCtrl);
				_extensionWindow.tabPageLayoutExtensions.Controls.Add(layoutCtrl);

			}
			if (objectToEdit.GetType() == typeof(VKeyLayout))
			{
				_extensionWindow.tabPageExtensions.Controls.Clear();
				_extensionWindow.tabPageLayoutExtensions.Controls.Clear();
				VKeyLayout vklayout = (VKeyLayout)objectToEdit;
				// OnKeyPropertyChanged is subscribed on the key's current layout and its current
				// state, so edits in the extension panels refresh the renderer.
				vklayout.Current.KeyPropertyChanged += new VKeyPropertyEventHandler(OnKeyPropertyChanged);
				UserControl vklayoutCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VKeyLayout, vklayout);
				UserControl vkactualCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VActualKeyLayout, vklayout.Current);
				vkactualCtrl.Dock = DockStyle.Bottom;
				_extensionWindow.tabPageLayoutExtensions.Text = "Key layout extensions";


				VKey vkey = vklayout.VKey;
				vkey.Current.KeyPropertyChanged += new VKeyPropertyEventHandler(OnKeyPropertyChanged);
				UserControl vkeyCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VKey, vkey);
				_extensionWindow.tabPageExtensions.Text = "Key extensions";


				_extensionWindow.tabPageExtensions.Controls.Add(vkeyCtrl);
				_extensionWindow.tabPageLayoutExtensions.Controls.Add(vklayoutCtrl);
				_extensionWindow.tabPageLayoutExtensions.Controls.Add(vkactualCtrl);
			}
			if (objectToEdit.GetType() == typeof(VKeyboardZone))
			{
				// The zone panel is built for _selectedZone, not the argument; the shown caller
				// passes _selectedZone, so both agree.
				VKeyboardZone vkeyboardzone = _selectedZone;
				UserControl vkeyboardzoneCtrl = CreateExtensionPanel(PRIVOLIATypeDescriptor.VKeyboardZone, vkeyboardzone);
				_extensionWindow.tabPageExtensions.Text = "Zone extensions";
				_extensionWindow.tabPageLayoutExtensions.Text = "--";
				_extensionWindow.tabPageExtensions.Controls.Add(vkeyboardzoneCtrl);
			}
			_extensionWindow.tabPageExtensions.Update();
			_extensionWindow.tabPageLayoutExtensions.Update();
		}

		/// <summary>
		/// Create a extension panel of the type wanted for the Object associated with the type
		/// </summary>
		/// <param name="MyCVKTypeDescriptor"></param>
		/// <param name="CVKObjectTarget"></param>
		/// <returns></returns>
		public UserControl CreateExtensionPanel(PRIVOLIATypeDescriptor MyCVKTypeDescriptor, Object CVKObjectTarget)
		{
			UserControl UShow;
			// With at least one editor plugin for the type, each gets a row docked to the top with
			// the panel it creates for the object, its public name, version and icon, falling back
			// to the bundled 48 x 48 logo. With none, a label reading "No extension" is returned.
			if (_currentContext.PluginManager.GetEditorPlugins(MyCVKTypeDescriptor, Guid.Empty).Count != 0)
			{
				VisualEditorPluginExtension Panel = new VisualEditorPluginExtension();
				foreach (PRIVOLIAPluginStub PluginEditor in _currentContext.PluginManager.GetEditorPlugins(MyCVKTypeDescriptor, Guid.Empty))
				{
					VisualEditorPluginExtensionPlugin PanelExtensionPlugin = new VisualEditorPluginExtensionPlugin();
					System.Windows.Forms.Panel PluginPanel = PluginEditor.Edition.CreatePanel(MyCVKTypeDescriptor, CVKObjectTarget);
					Bitmap PluginIcon;
					if (PluginEditor.PluginInfo.Icon == null)
					{
						PluginIcon = Resources.logo_cvk_48x48;
					}
					else
					{
						PluginIcon = new Icon(PluginEditor.PluginInfo.Icon, new Size(48, 48)).ToBitmap();
					}
					PanelExtensionPlugin.AddPluginPanel(PluginPanel, PluginEditor.PluginInfo.PublicName, PluginEditor.PluginInfo.Version.ToString(), "Description du plugin", PluginIcon);
					PanelExtensionPlugin.buttonOptions.Click += new EventHandler(buttonOptions_Click);
					PanelExtensionPlugin.Dock = DockStyle.Top;
					Panel.SuspendLayout();
					Panel.Controls.Add(PanelExtensionPlugin);
					Panel.ResumeLayout();
				}
				UShow = Panel;
			}
			else
			{
				UShow = new VisualEditorPluginOnlyLabel("No extension");
			}
			return UShow;
		}

		void buttonOptions_Click(object sender, EventArgs e)
		{
			// The Options button's Tag holds the plugin's panel; when set, the panel moves into a
			// modal form 20 px taller than it, otherwise a message is shown.
			Button btn = (Button)sender;
			Panel pluginpanel = (Panel)btn.Tag;
			if (btn.Tag != null)
			{
                VisualEditorPluginExtensionForm extensionsForm = new VisualEditorPluginExtensionForm();
                extensionsForm.Size = new System.Drawing.Size(pluginpanel.Size.Width, pluginpanel.Size.Height+20);
                extensionsForm.Controls.Add(pluginpanel);
                extensionsForm.ShowDialog();
			}
			else
			{
				MessageBox.Show("No Panel for this plugin");
			}
		}

		#region CVKPluginEditorBase Members

		// Offers no panel for any type or object.
		public override System.Windows.Forms.Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
		{
			return null;
		}

		#endregion
	}
}
