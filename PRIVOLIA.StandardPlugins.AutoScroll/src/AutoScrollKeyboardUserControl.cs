/*
 * Lets the user put the keys of a virtual keyboard into named groups and stores those groups in
 * the edited plugin's configuration. Each key's group sits under its own "GroupName" entry, while
 * the keyboard keeps its list of group names under "GroupsName". On construction every key is
 * drawn as a KeyRenderer in panelPrincipal, scaled by _ratio, and the group list is filled from
 * names already found on keys. Selecting a group highlights its keys and hides keys of other
 * groups, clicking a key adds it to or removes it from the selected group, and the slider rescales
 * the drawing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PRIVOLIA.GraphicBasic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins.AutoScroll
{
    internal partial class AutoScrollKeyboardUserControl : UserControl
    {
        #region Private fields

        /// <summary>
        /// Scale factor for layout and key sizes. It starts at 0.38, and the slider then sets it in
        /// tenths from 0.1 upward.
        /// </summary>
        private float _ratio;
        private ICVKLiveEditedPluginProxy _editedProxy;
        private VKeyboard _editedKeyboard;
        /// <summary>
        /// Pixel size of panelPrincipal: the layout size times _ratio, truncated to whole pixels.
        /// </summary>
        private System.Drawing.Size _baseClientSize;
        /// <summary>
        /// One renderer per key of every zone, built in CurrentContextDisplayOnPanel. It stays null
        /// when no keyboard was given.
        /// </summary>
        List<KeyRenderer> _keyRenderers;

        #endregion

        /// <summary>
        /// Both fields are set before the two calls below, because KeyboardEditorInitialization
        /// reads the keyboard and the proxy's configuration.
        /// </summary>
        public AutoScrollKeyboardUserControl(ICVKLiveEditedPluginProxy editedProxy, VKeyboard keyboard)
        {
            _editedKeyboard = keyboard;
            _editedProxy = editedProxy;

            InitializeComponent();
            KeyboardEditorInitialization();
        }

        #region Keyboard Editor

        public void KeyboardEditorInitialization()
        {
            this.bCreateGroupName.Click += new EventHandler(this.bCreateGroupName_Click);
            this.tbCreateGroupName.GotFocus += new EventHandler(this.tbCreateGroupName_GotFocus);
            this.ListGroupsName.MouseClick += new MouseEventHandler(OnClickListGroupsName);
            this.bResetAll.Click += new EventHandler(this.bResetAll_Click);
            this.bSupprGNSelected.Click += new EventHandler(this.bSupprGNSelected_Click);
            
            this.Controls.Add(this.panelCommands);
            this.Controls.Add(this.panelPrincipal);

            // 0.38 * 10 = 3.8 truncates to 3, so the slider shows 3 while the first drawing uses
            // 0.38. The first slider move switches the ratio to a whole tenth.
            _ratio = 0.38f;
            trackBar1.Value = (int)(_ratio * 10);
            // The renderers must exist before the group-selection and reset handlers loop over
            // them.
            this.CurrentContextDisplayOnPanel();

            string groupName;
            foreach (VKeyboardZone zone in _editedKeyboard.Zones)
            {
                foreach (VKey k in zone)
                {
                    // The list is built from names found on keys, not from the keyboard's
                    // "GroupsName" list. The as-string cast skips non-string values, and each name
                    // is added once even if many keys share it.
                    if ((groupName = _editedProxy.Config[k]["GroupName"] as string) != null)
                    {
                        if(!ListGroupsName.Items.Contains(groupName))
                        {
                            this.ListGroupsName.Items.Add(groupName);
                        }
                    }

                }
            }
        }

        #region Accessors



        /// <summary>
        /// Setting Ratio neither resizes the panel nor redraws the keys. Only the slider handler
        /// rescales.
        /// </summary>
        public float Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }
        #endregion

        public void AddElement(string groupName, VKey vkey)
        {
            // Overwrites any group the key already has, so a key belongs to at most one group.
            _editedProxy.Config[vkey]["GroupName"] = groupName;
        }


        public void DelElement(VKey k)
        {

            _editedProxy.Config[k].Remove("GroupName");
        }


        /// <summary>
        /// Adds the name to both the on-screen list and the keyboard's "GroupsName" list, and
        /// neither list gets duplicates. The list is written back so that a newly created list is
        /// stored.
        /// </summary>
        public void AddGroupName(string GroupName)
        {

            if (!this.ListGroupsName.Items.Contains(GroupName))
            {
                this.ListGroupsName.Items.Add(GroupName);
            }
            // The plugin scans the groups listed on the keyboard, in this order.
            List<string> groupsName = _editedProxy.Config[_editedKeyboard]["GroupsName"] as List<string> ?? new List<string>();
            if (!groupsName.Contains(GroupName)) groupsName.Add(GroupName);
            _editedProxy.Config[_editedKeyboard]["GroupsName"] = groupsName;
        }

        public void DelGroupName(string groupName)
        {

            ListGroupsName.Items.Remove(groupName);
            // Removes the name from the stored list in place without writing the list back. When
            // no list is stored, only the on-screen list changes.
            List<string> groupsName = _editedProxy.Config[_editedKeyboard]["GroupsName"] as List<string>;
            if (groupsName != null) groupsName.Remove(groupName);
        }

        /// <summary>
        /// Empty text is ignored. Any other text, including spaces only, becomes a group name as
        /// typed.
        /// </summary>
        void bCreateGroupName_Click(object sender, EventArgs e)
        {
            string nouveauNomDeGroupe = this.tbCreateGroupName.Text;
            if (nouveauNomDeGroupe != string.Empty)
            {
                this.AddGroupName(nouveauNomDeGroupe);
            }
        }

        /// <summary>
        /// Clearing the box on focus discards whatever was typed before the user left it.
        /// </summary>
        void tbCreateGroupName_GotFocus(object sender, EventArgs e)
        {
            this.tbCreateGroupName.Text = "";
        }


        /// <summary>
        /// Runs on every mouse click in the list and rebuilds the key list each time. With nothing
        /// selected, the key list is cleared and the renderers keep their current state.
        /// </summary>
        void OnClickListGroupsName(object sender, MouseEventArgs e)
        {
            List<VKey> selectedGroupKeys = new List<VKey>();
            List<VKey> otherGroupKeys = new List<VKey>();
            this.ListKeysByGroupsName.Items.Clear();

            if (this.ListGroupsName.SelectedItem != null && _editedKeyboard != null)
            {

                string selectedGroupName = (string)this.ListGroupsName.SelectedItem;

                foreach (VKeyboardZone zone in _editedKeyboard.Zones)
                {
                    foreach (VKey k in zone)
                    {
                        // Keys of the selected group go to selectedGroupKeys. Keys of any other group go to
                        // otherGroupKeys. Keys with no group go to neither list, so they stay visible and
                        // unhighlighted.
                        if ((string)_editedProxy.Config[k]["GroupName"] == selectedGroupName)
                        {
                            selectedGroupKeys.Add(k);
                        }

                        else if ((string)_editedProxy.Config[k]["GroupName"] != null)
                        {
                            otherGroupKeys.Add(k);
                        }
                    }
                }
                // Each renderer is first shown and unhighlighted, so nothing lingers from an
                // earlier selection. For example, a key in group A is hidden while B is selected,
                // then shown and highlighted once A is selected.
                foreach (var renderer in this._keyRenderers)
                {
                    renderer.Show();
                    renderer.MouseOut();

                    if (selectedGroupKeys.Contains(renderer.Key))
                    {
                        renderer.MouseOver();
                        // Labels are listed in renderer order, which follows the zone order.
                        this.ListKeysByGroupsName.Items.Add(renderer.Key.DisplayLabel);
                    }
                    if (otherGroupKeys.Contains(renderer.Key))
                    {
                        renderer.Hide();
                    }
                }
            }
        }

        void bResetAll_Click(object sender, EventArgs e)
        {
            if (_editedKeyboard != null)
            {
                //on supprime les groupName contenus dans les touches des zones
                foreach (VKeyboardZone zone in _editedKeyboard.Zones)
                {
                    foreach (VKey k in zone)
                    {
                        // Only keys in the edited keyboard's zones are cleared.
                        if (_editedProxy.Config[k].Contains("GroupName"))
                        {
                            _editedProxy.Config[k].Remove("GroupName");
                        }
                    }
                }
                foreach (var renderer in _keyRenderers)
                {
                    // Keys hidden by a group selection come back with the groups gone.
                    renderer.Show();
                    renderer.MouseOut();
                }

                //on supprime les groupName du clavier
                _editedProxy.Config[_editedKeyboard].Remove("GroupsName");
                this.ListGroupsName.Items.Clear();
                this.ListKeysByGroupsName.Items.Clear();
            }
        }




        /// <summary>
        /// Clears the group from its keys first, then removes it from both lists. Renderers keep
        /// their highlighted or hidden state until the next click in the group list.
        /// </summary>
        void bSupprGNSelected_Click(object sender, EventArgs e)
        {
            string selectedGroupName = (string)ListGroupsName.SelectedItem;

            if (selectedGroupName != null)
            {
                //Effacer les touches du groupe
                foreach (VKeyboardZone zone in _editedKeyboard.Zones)
                {
                    foreach (VKey k in zone)
                    {
                        if ((string)_editedProxy.Config[k]["GroupName"] == selectedGroupName)
                        {
                            DelElement(k);
                        }
                    }
                }

                //Effacer le groupName de la liste
                DelGroupName(selectedGroupName);
            }
        }





        #region Miscellaneous

        /// <summary>
        /// Cette methode permet d'afficher les touches du clavier edite
        /// dans panelPrincipal.
        /// </summary>
        private void CurrentContextDisplayOnPanel()
        {

            // The size stays 0x0 and the panel is left untouched when there is no keyboard.
            _baseClientSize = new System.Drawing.Size(0, 0);


            if (_editedKeyboard != null)
            {
                _keyRenderers = new List<KeyRenderer>();

                foreach (VKeyboardZone zone in _editedKeyboard.Zones)
                {
                    foreach (VKey k in zone)
                    {
                        _keyRenderers.Add(new KeyRenderer(k, _ratio));
                    }
                }



                // For example, a layout 1000 wide at ratio 0.38 gives a panel 380 wide.
                _baseClientSize.Height = (int)(_editedKeyboard.CurrentLayout.Height * _ratio);
                _baseClientSize.Width = (int)(_editedKeyboard.CurrentLayout.Width * _ratio);
                //panelPrincipal sized to the scaled layout
                this.panelPrincipal.ClientSize = _baseClientSize;
                //clean panelPrincipal
                this.panelPrincipal.Controls.Clear();


                //ajouter les boutons au keyboard graphique
                foreach (var renderer in _keyRenderers)
                {
                    renderer.EditMode = true;
                    // Each key click goes to OnClick, which updates the key's group membership.
                    renderer.Click += OnClick;
                    renderer.KeyLabelColor = System.Drawing.Color.Purple;
                    renderer.KeyDownImage = Properties.Resources.Key_Down_CVK_3;
                    renderer.KeyUpImage = Properties.Resources.Key_Up_CVK_3;
                    // The same factor is used on both axes, so keys keep their proportions.
                    renderer.ResizeKey(_ratio, _ratio);
                    this.panelPrincipal.Controls.Add(renderer);
                }
            }
        }


        /// <summary>
        /// A key with no group joins the selected group and is highlighted. A key already in the
        /// selected group leaves it and is unhighlighted. A key in another group is left unchanged.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            KeyRenderer boutonCVK = sender as KeyRenderer;
            VKey clickedKey = boutonCVK.Key;
            string selectedGroupName = (string)ListGroupsName.SelectedItem;
            
            // SelectedItem is null when nothing is selected, so clicks then change nothing.
            if(selectedGroupName != string.Empty && selectedGroupName != null)
            {
                if (_editedProxy.Config[clickedKey].Contains("GroupName"))
                {
                    if ((string)_editedProxy.Config[clickedKey]["GroupName"] == selectedGroupName)
                    {
                        DelElement(clickedKey);
                        boutonCVK.MouseOut();
                    }
                }
                else
                {
                    this.AddElement(selectedGroupName, clickedKey);
                    boutonCVK.MouseOver();
                }
            }

        }

        

        /// <summary>
        /// A slider value of 5 turns an 800x300 layout into a 400x150 panel. Existing renderers are
        /// resized in place rather than rebuilt.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            float sliderValue = trackBar1.Value;
            // sliderValue is a float, so this is float division. A slider value of 5 gives 0.5, and the
            // minimum of 1 gives 0.1.
            _ratio = sliderValue / 10;
            // Writes the new ratio to the console output on every slider move.
            Console.WriteLine(_ratio);
            _baseClientSize.Height = (int)(_editedKeyboard.CurrentLayout.Height * _ratio);
            _baseClientSize.Width = (int)(_editedKeyboard.CurrentLayout.Width * _ratio);
            this.panelPrincipal.ClientSize = _baseClientSize;
            foreach (var renderer in _keyRenderers)
            {
                renderer.ResizeKey(_ratio, _ratio);
            }
        }

        

        #endregion

        #endregion


    }
}
