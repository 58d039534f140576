using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
	/// <summary>
	/// Layout for a key, containing layouts for one or more mode(s)
	/// </summary>
    public class VKeyLayout : XmlContextSerializable
    {
        /// <summary>
        /// Null when the layout is not in a zone, which makes the navigation properties return null
        /// and Index unsettable.
        /// </summary>
        private VKeyboardLayoutZone _zone;

        /// <summary>
        /// actual layouts stored by its mode Name
        /// </summary>
        private Dictionary<VKeyboardMode, VActualKeyLayout> _actuals;

        /// <summary>
        /// default "empty mode" VActualKeyLayout
        /// </summary>
        private VActualKeyLayout _default;

        private int _index;

        /// <summary>
        /// Event raised when a property of the key changed in this layout.
        /// </summary>
        public event VKeyPropertyEventHandler KeyPropertyChanged;

        #region Creation
        internal VKeyLayout(VKeyboardLayoutZone z)
        {
            _zone = z;
            _default = new VActualKeyLayout(this, VKeyboardMode.Empty);
            _actuals = new Dictionary<VKeyboardMode, VActualKeyLayout>();
            // The empty mode always maps to the default layout, so Find can always fall back and
            // Remove refuses to delete it.
            _actuals[VKeyboardMode.Empty] = _default;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns an XML content of this (KeyLayout)
        /// </summary>
        public String Copy()
        {
            CVKContext ctx = LayoutZone.CVKContext;
            return null;
        }

        /// <summary>
        /// Fill the zone using the xml string content
        /// </summary>
        public void Paste(String content, CVKContext ctx)
        {
        }
        public void Paste(String content, CVKContext ctx, Int32 index)
        {
            // Only the index is applied; the content is not parsed.
            _index = index;
        }

        /// <summary>
        /// Copy the content of the KeyLayout in a new layout in the parameter zone.
        /// </summary>
        public VKeyLayout CopyTo(VKeyboardLayoutZone z)
        {
            CVKContext ctx = LayoutZone.CVKContext;
            String xml = Copy();
            VKeyLayout newdata = z.InsertAt(Index);
            newdata.Paste(xml, ctx);
            return newdata;
        }
        /// <summary>
        /// Copy the content of the KeyLayout in the one in the parameter.
        /// </summary>
        public VKeyLayout CopyTo(VKeyLayout k)
        {
            CVKContext ctx = LayoutZone.CVKContext;
            k.Paste(Copy(), ctx);
            return k;
        }

        /// <summary>
        /// Index of this layout in its zone.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                if (_zone == null) throw new InvalidOperationException("Index can not be set if the key is not in a Zone");
                // Moving goes through the zone, which is expected to call SetIndex and keep its
                // order consistent.
                if (value != _index)
                    _zone.Move(this, value);
            }
        }
        /// <summary>
        /// Collection of ActualKeyLayout associated with their Modes
        /// </summary>
        public ICollection<VActualKeyLayout> ActualKeyLayouts
        {
            get { return _actuals.Values; }
        }

        /// <summary>
        /// Return the «empty mode ActualKeyLayout» from this collection
        /// </summary>
        public VActualKeyLayout Default
        {
            get { return _default; }
        }

        /// <summary>
        /// Return the Current mode ActualKeyLayout from this collection
        /// </summary>
        public VActualKeyLayout Current
        {
            get
            {
                // Outside a fully attached key the current mode cannot be known, so the default
                // layout is used.
                bool loadedKey = (VKey != null && VKeyboardZone != null && VKeyboard != null);
                if (loadedKey)
                {
                    return Find(Key.Current.VMode);
                }
                return _default;
            }
        }

        /// <summary>
        /// Looks for the ActualKeyLayout corresponding to the Mode, or create a new one if not existing
        /// </summary>
        /// <exception cref="System.ArgumentException">Throws an ArgumentException if one or more modes are not in the Keyboard linked</exception>
        public VActualKeyLayout FindOrCreate(VKeyboardMode cMode)
        {
            if (_zone != null && _zone.VKeyboardLayout != null && _zone.VKeyboard!=null)
            {
                // A combined mode is written as names joined by '+', and each part must exist on
                // the keyboard, for example "Shift+Alt" needs both Shift and Alt.
                String[] requieredModes = cMode.ToString().Split('+');
                foreach (String requieredMode in requieredModes)
                    if (!_zone.KeyboardLayout.Keyboard.Modes.Contains(requieredMode))
                        throw new ArgumentException("Can not add ActualKeyLayout for non-existent mode ("+requieredMode+") in keyboard ("+_zone.KeyboardLayout.Keyboard.Name+") from KeyboardLayout ("+_zone.KeyboardLayout.Name+") of this key (index : " + _index.ToString() + ")");

            }
                
            VActualKeyLayout actualLayout;
            if (!_actuals.TryGetValue(cMode, out actualLayout))
            {
                actualLayout = new VActualKeyLayout(this, cMode);
                _actuals.Add(cMode, actualLayout);
                // A new mode layout starts from the default's position and size, so the key does
                // not jump when the mode is first added.
                actualLayout.X = _default.X;
                actualLayout.Y = _default.Y;
                actualLayout.W = _default.W;
                actualLayout.H = _default.H;
                Key.VKeyboard.OnActualKeyLayoutAdded(new VActualKeyLayoutEventArgs(this.VKey, actualLayout));
            }
            return actualLayout;
        }

        /// <summary>
        /// Remove the actual layout for the mode parameter
        /// </summary>
        /// <exception cref="System.ArgumentException">Throws an ArgumentException if one or more modes are not in the Keyboard linked</exception>
        public void Remove(VKeyboardMode cMode)
        {
            // The default layout backs every missing mode and cannot be removed.
            if (cMode == VKeyboardMode.Empty)
                throw new ArgumentException("Can not remove default VActualKeyLayout bounds to the default mode");

            VActualKeyLayout actualLayout;
            if (_actuals.TryGetValue(cMode, out actualLayout))
            {
                _actuals.Remove(cMode);
                Key.VKeyboard.OnActualKeyLayoutRemoved(new VActualKeyLayoutEventArgs(this.VKey, actualLayout));
                
            }
        }

        /// <summary>
        /// Left of the key with current mode.
        /// </summary>
        public int X
        {
            get { return this.Current.X; }
        }
        /// <summary>
        /// Top of the key for the current mode.
        /// </summary>
        public int Y
        {
            get { return this.Current.Y; }
        }
        /// <summary>
        /// Width of the key for the current mode.
        /// </summary>
        public int W
        {
            get { return this.Current.W; }
        }
        /// <summary>
        /// Height of the key for the current mode.
        /// </summary>
        public int H
        {
            get { return this.Current.H; }
        }
        /// <summary>
        /// Set, in one step, the key position and size for the «empty mode». Zero will not rotate the key.
        /// </summary>
        [Obsolete("Simple ShortCut, Plz use the the Default layout to set defaults properties", true)]
        public void SetProperties(int x, int y, int w, int h)
        {
            _default.SetProperties(x, y, w, h);
        }
        #endregion

        internal void SetIndex(int i)
        {
            _index = i;
        }


        internal VActualKeyLayout Find(VKeyboardMode cMode)
        {
            VActualKeyLayout actualLayout;
            // Modes without their own layout fall back to the default one.
            if (!_actuals.TryGetValue(cMode, out actualLayout))
                actualLayout = _default;
            return actualLayout;
        }

        internal void OnRemove()
        {
            _zone = null;
            this.SetIndex(0);
        }

        internal void OnKeyPropertyChanged(VKeyPropertyEventArgs e)
        {
            if (KeyPropertyChanged != null)
                KeyPropertyChanged(this, e);
            if (_zone != null)
                _zone.OnKeyPropertyChanged(e);
        }

        internal void OnRenameMode(String previousMode, String newMode)
        {
            // Renamed modes are rekeyed into a new dictionary, because a changed key object would
            // no longer be found under its old hash.
            Dictionary<VKeyboardMode, VActualKeyLayout> newActuals = new Dictionary<VKeyboardMode, VActualKeyLayout>();
            VKeyboardMode mode;
            VActualKeyLayout layout;
            foreach (KeyValuePair<VKeyboardMode, VActualKeyLayout> p in _actuals)
            {
                mode = p.Key;
                layout = p.Value;
                // The default layout is carried over untouched, so the empty mode is never
                // renamed.
                if (layout != _default)
                {
                    if (mode.HasMode(previousMode))
                    {
                        layout.OnRenameMode(previousMode, newMode);
                        mode.AddOne(newMode);
                        mode.RemoveOne(previousMode);
                    }
                    newActuals[mode] = layout;
                }
                else
                    newActuals[mode] = layout;
            }
            _actuals = newActuals;
        }

        


        #region Persistency

        internal void RemoveConfig(SharedDictionary dic)
        {
            dic.Remove(this, true);
        }

        /// <summary>
        /// Gets the CVK context.
        /// </summary>
        public CVKContext CVKContext
        {
                get
                {
                    return _zone != null ? _zone.CVKContext : null;
                }
        }
        /// <summary>
        /// Gets the <see cref="VKeyboard"/>.
        /// </summary>
        public VKeyboard VKeyboard
        {
                get
                {
                    return _zone != null ? _zone.VKeyboard : null;
                }
        }
        /// <summary>
        /// Gets the <see cref="VKeyboardZone"/>.
        /// </summary>
        public VKeyboardZone VKeyboardZone
        {
                get
                {
                    return _zone != null ? _zone.VKeyboardZone : null;
                }
        }

        /// <summary>
        /// Gets the <see cref="VKey"/>
        /// </summary>
        public VKey VKey
        {
                get
                {
                    return _zone != null?_zone.VKeyboardZone[_index] : null;
                }
        }


        /// <summary>
        /// Gets the <see cref="VKeyboardLayout"/>.
        /// </summary>
        public VKeyboardLayout VKeyboardLayout
        {
            get
            {
                return _zone != null ? _zone.VKeyboardLayout : null;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="VKeyboardLayoutZone"/> .
        /// </summary>
        public VKeyboardLayoutZone VKeyboardLayoutZone
        {
            get
            {
                return _zone;
            }
            internal set
            {
                _zone = value;
            }
        }





        internal override void Write(XmlWriter w, SharedDictionaryWriter dicWriter)
        {
            w.WriteStartElement("KeyLayout");
            w.WriteAttributeString("Index", XmlConvert.ToString(_index));
            dicWriter.WritePluginData(w, this);
            foreach (VActualKeyLayout k in _actuals.Values)
                k.Write(w, dicWriter);
            w.WriteEndElement();
        }

        internal override bool Read(XmlReader r, SharedDictionaryReader dicReader)
        {
            Debug.Assert(r.Name == "KeyLayout");
            // The stored index is only replaced when it is already non-zero; a layout still at
            // index 0 keeps 0.
            if(_index!=0)
                _index = int.Parse(r.GetAttribute("Index"));
            r.Read();
            dicReader.ReadPluginData(r, this);
            while (r.IsStartElement())
            {
                string modeToken = r.GetAttribute("Mode");
                // An empty Mode attribute marks the default layout; a missing attribute gives null
                // and goes to FindOrCreate instead.
                if (modeToken == String.Empty)
                    _default.Read(r, dicReader);
                else
                {
                    VActualKeyLayout actualLayout = FindOrCreate(new VKeyboardMode(modeToken));
                    actualLayout.Read(r, dicReader);
                }
            }
            
            // Consumes the closing KeyLayout tag so the caller's reader is on the next sibling.
            r.Read();
            return true;
        }


        /// <summary>
        ///  Read a KeyLayout and sets it at indexTarget in => a existing VKeyLayout
        /// </summary>
        public bool Import(XmlReader r, SharedDictionaryReader dicReader, int indexTarget)
        {
            Debug.Assert(r.Name == "KeyLayout");
            // The target index replaces whatever index the XML carries.
            _index = indexTarget;
            r.Read();
            dicReader.ReadPluginData(r, this);
            while (r.IsStartElement())
            {
                string modeToken = r.GetAttribute("Mode");
                if (modeToken == String.Empty)
                    _default.Read(r, dicReader);
                else
                {
                    // This code avoid to get exception when trying to Read an actual 
                    // Layout register for a Key with Modes which not exist on the target
                    // keyboard. 
                    // This situation can occured with interkeyboard import. 
                    // For that problem Bypassing them is required.

                    String[] requieredModes = modeToken.Split('+');
                    bool allModesExist = true;
                    foreach (String requieredMode in requieredModes)
                        if (!this.Key.Zone.Keyboard.Modes.Contains(requieredMode))
                            allModesExist = false;
                    if (allModesExist)
                    {
                        VActualKeyLayout actualLayout = FindOrCreate(new VKeyboardMode(modeToken));
                        actualLayout.Read(r, dicReader);
                    }
                    else
                    {
                        // Skips the whole element, plugin data included.
                        r.Skip();
                    }
                }
            }
            

            r.Read();
            return true;
        }


        #endregion
        [Obsolete("For naming standardization purpose, please use the property named like the Type you want to access", false)]
        public VKey Key
        {
            get
            {
                // Any failure to reach the key, such as a detached layout, returns null instead of
                // throwing.
                try { return this.LayoutZone.Zone[this.Index]; } catch (Exception) { return null; }
            }
        }

        [Obsolete("For naming standardization purpose, please use the property named like the Type you want to access", false)]
        public VKeyboardLayoutZone LayoutZone
        {
            get
            {
                return _zone;
            }
            internal set
            {
                _zone = value;
            }
        }
    }
}
