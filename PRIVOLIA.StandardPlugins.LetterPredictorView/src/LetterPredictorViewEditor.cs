/*
 * Builds a settings panel for the letter predictor on the current virtual keyboard and keeps its
 * choices in EditedProxy.Config. The combo boxes are filled from the keyboard's zones, modes and
 * keys, then set from the stored values, and only after that do their change handlers get
 * attached, so loading writes nothing back. Each later selection change writes its own config
 * entry at once. A separate list of dynamic keys is built by recording key presses; its order is
 * stored per key as "DynamicKeysIndex" and rebuilt from those numbers when read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using PRIVOLIA.StandardPlugins.LetterPredictorView.Properties;

namespace PRIVOLIA.StandardPlugins.LetterPredictorView
{
    /// <summary>
    /// Editor panel for the keyboard-level and key-level settings of the basic letter predictor;
    /// every value it shows is read from and written to EditedProxy.Config.
    /// </summary>
    [PRIVOLIAPluginEditorInfo("{610C24D5-1C76-4496-B9D2-FE9FE4BF1A56}", EditorOf = "{772BA766-E89D-47f8-AC6F-8A2CA15EA54D}", PublicName = "Basic letter predictor editor", AvailableTypes = PRIVOLIATypeDescriptor.VKeyboard, Categories = new string[] { "Editor" })]
    public class LetterPredictorViewEditor : CVKPluginEditorBase
    {
        // Keyboard whose config entries the mode and zone handlers write and whose KeyPressed
        // event is used while recording.
        private VKeyboard _editedKeyboard;
        // User control holding every combo box, button and the dynamic keys list; a new one is
        // made by each CreatePanel call.
        private LetterPredictorViewEditorUC _uc;
        // True between the two clicks of the record button, while _editedKeyboard_KeyPressed is
        // attached.
        private bool _imRecording;

        #region Construction and initialisation
        
        public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
        {
            // The subscription is removed before it is added, so a new panel does not add one more
            // reload when the current keyboard changes.
            Proxy.CVKContext.CurrentKeyboardChanged -= new CurrentKeyboardChangedEventHandler(CVKContext_CurrentKeyboardChanged);
            Proxy.CVKContext.CurrentKeyboardChanged += new CurrentKeyboardChangedEventHandler(CVKContext_CurrentKeyboardChanged);
            _editedKeyboard = Proxy.CVKContext.CurrentKeyboard;
            _uc = new LetterPredictorViewEditorUC();
            // initUC must run before ReadConfigs, because a stored value can only be selected once
            // it is among the items.
            initUC();
            ReadConfigs();
            // Subscribing last keeps the selections made by ReadConfigs from being written back as
            // if the user had made them.
            subscribToEvents();

            Panel myViewPanel = new Panel();
            // The panel takes the control's own size; the control is docked to fill it, so it
            // follows the panel if the panel is resized later.
            myViewPanel.Size = _uc.Size;
            myViewPanel.Controls.Add(_uc);
            return myViewPanel;
        }

        void CVKContext_CurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            // The lists are rebuilt from the new keyboard so zone, mode and key choices match it
            // before the stored values are read back. A recording moves to the new keyboard.
            if (_imRecording) _editedKeyboard.KeyPressed -= new VKeyInteractionEventHandler(_editedKeyboard_KeyPressed);
            _editedKeyboard = Proxy.CVKContext.CurrentKeyboard;
            if (_imRecording) _editedKeyboard.KeyPressed += new VKeyInteractionEventHandler(_editedKeyboard_KeyPressed);
            initUC();
            // The handlers stay attached from the first build: reading the values fires them,
            // which stores back the values read.
            ReadConfigs();
        }
        #region initUC
        private void initUC()
        {
            // Items are cleared first because this also runs again for each new keyboard, and old
            // zones, modes or keys must not stay listed.
            _uc.Dock = DockStyle.Fill;

            //clear all items of the combobox
            _uc.defaultZoneComboBox.Items.Clear();
            _uc.ShiftComboBox.Items.Clear();
            _uc.CapsComboBox.Items.Clear();
            _uc.AltComboBox.Items.Clear();
            _uc.CtrlComboBox.Items.Clear();
            _uc.ContextKeyComboBox.Items.Clear();


            //add keboard zones to the comboboxs
            _uc.defaultZoneComboBox.Items.Clear();
            // In the zone list "none" comes first, while in the mode and context key lists it is
            // added after the real entries.
            _uc.defaultZoneComboBox.Items.Add("none");
            foreach (VKeyboardZone zone in _editedKeyboard.Zones)
            {
                _uc.defaultZoneComboBox.Items.Add(zone.Name);
            }

            //add keyboard mods to the comboBoxs
            foreach (string mod in _editedKeyboard.Modes)
            {
                _uc.ShiftComboBox.Items.Add(mod);
                _uc.CapsComboBox.Items.Add(mod);
                _uc.AltComboBox.Items.Add(mod);
                _uc.CtrlComboBox.Items.Add(mod);
            }

            //fill the context key combobox and select the current context key.
            {
                int indexContextKeyComboBox = -1;
                // The items are the VKey objects themselves, so a selected item can be written
                // back as a config key. If several keys are flagged, the last one wins: with keys
                // A, B, C and only B flagged, B gets index 1, "none" lands at index 3 and index 1
                // is selected; with none flagged, index 3 is selected.
                foreach (VKeyboardZone zone in CVKContext.CurrentKeyboard.Zones)
                {
                    foreach (VKey key in zone)
                    {
                        int index = _uc.ContextKeyComboBox.Items.Add(key);
                        if (EditedProxy.Config[key]["IsContextKey"] != null)
                            indexContextKeyComboBox = index;
                    }
                }
                _uc.ContextKeyComboBox.Items.Add("none");
                _uc.ShiftComboBox.Items.Add("none");
                _uc.CapsComboBox.Items.Add("none");
                _uc.AltComboBox.Items.Add("none");
                _uc.CtrlComboBox.Items.Add("none");
                // With no key flagged "none" is selected; the handlers are not subscribed yet on
                // first build, so this selection writes no config then.
                _uc.ContextKeyComboBox.SelectedIndex = indexContextKeyComboBox < 0 ? _uc.ContextKeyComboBox.Items.Count - 1 : indexContextKeyComboBox;
            }
        }
        #endregion


        #region read configs
        void ReadConfigs()
        {
            // The "as string" cast turns a missing or non-string value into null, and a null
            // selection falls back to "none".
            _uc.defaultZoneComboBox.SelectedItem = EditedProxy.Config[_editedKeyboard]["DefaultZone"] as string;
            if (_uc.defaultZoneComboBox.SelectedItem == null)
                _uc.defaultZoneComboBox.SelectedItem = "none";

            _uc.ShiftComboBox.SelectedItem= EditedProxy.Config[_editedKeyboard]["ShiftMode"] as string;
            if (_uc.ShiftComboBox.SelectedItem == null)
                _uc.ShiftComboBox.SelectedItem = "none";

            // "CapsMod" is spelled the same way in CapsComboBox_SelectedIndexChanged; the read and
            // the write must keep one spelling or the value is lost.
            _uc.CapsComboBox.SelectedItem = EditedProxy.Config[_editedKeyboard]["CapsMod"] as string;
            if (_uc.CapsComboBox.SelectedItem == null)
                _uc.CapsComboBox.SelectedItem = "none";

            _uc.AltComboBox.SelectedItem = EditedProxy.Config[_editedKeyboard]["AltMode"] as string;
            if (_uc.AltComboBox.SelectedItem == null)
                _uc.AltComboBox.SelectedItem = "none";

            _uc.CtrlComboBox.SelectedItem = EditedProxy.Config[_editedKeyboard]["CtrlMode"] as string;
            if (_uc.CtrlComboBox.SelectedItem == null)
                _uc.CtrlComboBox.SelectedItem = "none";

            //get the dynamis keys configs.
            LoadDynamicsKeys();
        }
        #endregion

        #region subscribe to events
        void subscribToEvents()
        {
            // Called once for each new control from CreatePanel, so each handler is attached once
            // per control.
            _uc.defaultZoneComboBox.SelectedIndexChanged += new EventHandler(defaultZoneComboBox_SelectedIndexChanged);
            _uc.ContextKeyComboBox.SelectedIndexChanged +=new EventHandler(ContextKeyComboBox_SelectedIndexChanged);
            
            _uc.ShiftComboBox.SelectedIndexChanged += new EventHandler(ShiftComboBox_SelectedIndexChanged);
            _uc.CapsComboBox.SelectedIndexChanged += new EventHandler(CapsComboBox_SelectedIndexChanged);
            _uc.AltComboBox.SelectedIndexChanged += new EventHandler(AltComboBox_SelectedIndexChanged);
            _uc.CtrlComboBox.SelectedIndexChanged += new EventHandler(CtrlComboBox_SelectedIndexChanged);
            _uc.reccordButton.Click += new EventHandler(reccordButton_Click);
            _uc.upButton.Click += new EventHandler(upButton_Click);
            _uc.DownButton.Click += new EventHandler(DownButton_Click);
            _uc.DeleteButton.Click += new EventHandler(DeleteButton_Click);
            _uc.reloadKeyboardButton.Click+=new EventHandler(reloadKeyboardButton_Click);

        }

    
        #endregion

        #endregion

        #region keyboard config
        private void reloadKeyboardButton_Click(object sender, EventArgs e)
        {
            // _editedKeyboard is pointed at the imported keyboard before it is made current, so
            // the handlers already write to it.
            _editedKeyboard = CVKContext.Import(Resources.telralioKeyboard);
            CVKContext.CurrentKeyboard = _editedKeyboard;
        }


        #endregion


        #region dynamis key management
        /// <summary>
        /// called by read configs, when a dynamick key exist load the index. and add the key on the listview item
        /// </summary>
        private void LoadDynamicsKeys()
        {
            // Pairs of stored index and list item are collected first, because the keys are met in
            // zone order and not in the stored order.
            List<KeyValuePair<int, ListViewItem>> items = new List<KeyValuePair<int, ListViewItem>>();
            foreach (VKeyboardZone zone in Proxy.CVKContext.CurrentKeyboard.Zones)
            {
                foreach (VKey key in zone)
                {
                    if (EditedProxy.Config[key]["DynamicKeysIndex"] != null)
                    {
                        // The list is shown in the order of the stored indexes.
                        int index = (int)EditedProxy.Config[key]["DynamicKeysIndex"];

                        //create a listeviewitem for a key
                        string textKey = key.Default.UpLabel == string.Empty ? Resources.noKeyLabel : key.Default.UpLabel;
                        ListViewItem li = new ListViewItem(textKey);
                        li.Tag = key;
                        items.Add(new KeyValuePair<int, ListViewItem>(index, li));
                    }
                }
            }
            // Sorting by stored index restores the saved order: a key stored with 2 and one stored
            // with 0 are listed as the second, then the first. List.Sort is not stable, so keys
            // sharing an index may come in either order.
            items.Sort((a, b) => a.Key.CompareTo(b.Key));
            _uc.DynamicsKeysListView.Items.Clear();
            foreach (KeyValuePair<int, ListViewItem> item in items) _uc.DynamicsKeysListView.Items.Add(item.Value);
        }
        #region button click events

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Only the first selected item is handled; with nothing selected the click does
            // nothing.
            if (_uc.DynamicsKeysListView.SelectedItems.Count > 0)
            {
                ListViewItem li = _uc.DynamicsKeysListView.SelectedItems[0];
                _uc.DynamicsKeysListView.Items.Remove(li);
                // The removed key's own index is cleared, and the renumbering below closes the
                // gap: A 0, B 1, C 2 with B deleted becomes A 0, C 1.
                EditedProxy.Config[li.Tag as VKey]["DynamicKeysIndex"] = null;
                saveDynamicsKeysIndex();
            }
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            if (_uc.DynamicsKeysListView.SelectedItems.Count > 0)
            {
                int index = _uc.DynamicsKeysListView.SelectedIndices[0];
                // The last row cannot move down. Otherwise the item at position 1 of three is
                // taken out and put back at position 2, then all positions are saved again.
                if (index >= _uc.DynamicsKeysListView.Items.Count - 1)
                    return;
                ListViewItem li = _uc.DynamicsKeysListView.SelectedItems[0];
                _uc.DynamicsKeysListView.Items.Remove(li);
                _uc.DynamicsKeysListView.Items.Insert(index + 1, li);
                saveDynamicsKeysIndex();
            }
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            if (_uc.DynamicsKeysListView.SelectedItems.Count > 0)
            {
                int index = _uc.DynamicsKeysListView.SelectedIndices[0];
                // The first row cannot move up; any other row swaps places with the one above it.
                if (index <= 0)
                    return;
                ListViewItem li = _uc.DynamicsKeysListView.SelectedItems[0];
                _uc.DynamicsKeysListView.Items.Remove(li);
                _uc.DynamicsKeysListView.Items.Insert(index - 1, li);
                saveDynamicsKeysIndex();
            }
        }

        private void reccordButton_Click(object sender, EventArgs e)
        {
            //if click on the re/cord button when im recording a key event stop recording and disable recording. else enable recording.
            if (_imRecording)
            {
                _imRecording = false;
                // The handler is removed from the edited keyboard, which a keyboard change while
                // recording has subscribed in place of the old one.
                _editedKeyboard.KeyPressed -= new VKeyInteractionEventHandler(_editedKeyboard_KeyPressed);
                _uc.reccordButton.Text = "reccord";
                // Keys added while recording have no stored index until this renumbering, or until
                // an up, down or delete click, saves them.
                saveDynamicsKeysIndex();//call save index only if click on re/cord button it's not a so good idea but sufficient.
            }
            else
            { 
                _imRecording = true;
                // Recording always starts on the keyboard that is current at that moment.
                _editedKeyboard = Proxy.CVKContext.CurrentKeyboard;
                _editedKeyboard.KeyPressed += new VKeyInteractionEventHandler(_editedKeyboard_KeyPressed);
                _uc.reccordButton.Text = "Stop";
            }
        }
        #endregion

        #region save dynamics keys index
        /// <summary>
        /// save the dynamics keys with their index
        /// </summary>
        private void saveDynamicsKeysIndex()
        {
            // Each item's position in the list becomes its stored index, so the stored numbers
            // always run from 0 up without gaps in list order. Keys taken out of the list are not
            // reached here, so the callers must clear their index themselves.
            foreach (ListViewItem li in _uc.DynamicsKeysListView.Items)
            {
                VKey tagVKey = li.Tag as VKey;
                EditedProxy.Config[tagVKey ]["DynamicKeysIndex"] = li.Index;
            }
        }
        #endregion
        #region reccord keys
        void _editedKeyboard_KeyPressed(object sender, VKeyInteractionEventArgs e)
        {
            // A press toggles a key: a listed key is taken out and its index cleared, an unlisted
            // one is added at the end.
            bool removeKey = false;
            //destroy if keys exist on the list
            foreach (ListViewItem li in _uc.DynamicsKeysListView.Items)
            {
                // Items are matched by the key they hold in Tag, not by their label, so two keys
                // with the same label stay apart.
                if (li.Tag as VKey == e.Key)
                {
                    _uc.DynamicsKeysListView.Items.Remove(li);
                    EditedProxy.Config[e.Key]["DynamicKeysIndex"] = null;
                    removeKey = true;
                }
            }
            //add key if not exist on the list
            if (!removeKey)
            {
                string textKey = e.Key.Default.UpLabel == string.Empty ? Resources.noKeyLabel : e.Key.Default.UpLabel;
                ListViewItem li = new ListViewItem(textKey);
                li.Tag = e.Key;
                // The new row gets its stored index only when saveDynamicsKeysIndex next runs.
                _uc.DynamicsKeysListView.Items.Add(li);
            
            }
        }
        #endregion

        #endregion

        #region mods management


        #region each mod management

        void CtrlComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection also ends up stored as null, because a null item cast to String
            // is null; only a real mode name is stored.
            if (_uc.CtrlComboBox.SelectedItem as String == "none")
            {
                EditedProxy.Config[_editedKeyboard]["CtrlMode"] = null;
                return;
            }
            EditedProxy.Config[_editedKeyboard]["CtrlMode"] = _uc.CtrlComboBox.SelectedItem as String;
        }

        void AltComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "none" removes the setting by storing null; any other item is stored as its mode
            // name.
            if (_uc.AltComboBox.SelectedItem as String == "none")
            {
                EditedProxy.Config[_editedKeyboard]["AltMode"] = null;
                return;
            }
            EditedProxy.Config[_editedKeyboard]["AltMode"] = _uc.AltComboBox.SelectedItem as String;
        }

        void CapsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written under "CapsMod", the key ReadConfigs reads for this combo box.
            if (_uc.CapsComboBox.SelectedItem as String == "none")
            {
                EditedProxy.Config[_editedKeyboard]["CapsMod"] = null;
                return;
            }
            EditedProxy.Config[_editedKeyboard]["CapsMod"] = _uc.CapsComboBox.SelectedItem as String;
        }

        void ShiftComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "none" clears the setting; any other mode name is stored as the Shift mode.
            if (_uc.ShiftComboBox.SelectedItem as String == "none")
            {
                EditedProxy.Config[_editedKeyboard]["ShiftMode"] = null;
                return;
            }
            EditedProxy.Config[_editedKeyboard]["ShiftMode"] = _uc.ShiftComboBox.SelectedItem as String;
        }

        void defaultZoneComboBox_SelectedIndexChanged(object sender,EventArgs e)
        {
            // The zone is stored by its name, as listed by initUC; "none" stores null.
            if (_uc.defaultZoneComboBox.SelectedItem as String == "none")
            {
                EditedProxy.Config[_editedKeyboard]["DefaultZone"] = null;
                return; 
            }
            EditedProxy.Config[_editedKeyboard]["DefaultZone"] = _uc.defaultZoneComboBox.SelectedItem as String;
        }

        #endregion


        void ContextKeyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The flag is removed from every key of the current keyboard first, so at most one key
            // carries it after the change.
            foreach (VKeyboardZone zone in Proxy.CVKContext.CurrentKeyboard.Zones)
            {
                foreach (VKey key in zone)
                {
                    EditedProxy.Config[key].Remove("IsContextKey");
                }
            }

            // Only a key is flagged: "none", or no item selected, leaves every key cleared.
            if (_uc.ContextKeyComboBox.SelectedItem is VKey)
            {
                EditedProxy.Config[_uc.ContextKeyComboBox.SelectedItem as VKey]["IsContextKey"] = true;
            }
        }

        #endregion

    }
}
