using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Defines a coherent set of keys: the zone can be bound to a dictionnary so that in a given
    /// context (referenced by a name), only keys from one Zone are actives.
    /// <para>
    /// We can for instance have keys from "Klik" zone dedicated to Klik operations and keys from "NoKlik" for
    /// operations with the clipboard.
    /// </para>
    /// <para>
    /// There is always a default zone ("") that contains keys that are part of the Keyboard.
    /// A Window holding a VKeyboard is actually holding the default zone.
    /// </para>
    /// <para>
    /// A Keyboard is an ensemble of Modes and Zones but a VKeyboardZone is also collection
    /// of VKey.
    /// </para>
    /// </summary>
    public class VKeyboardZone : XmlContextSerializable, IEnumerable<VKey>
    {
        public const string DefaultName = "";

        VKeyboard _keyboard;
        List<VKey> _keys;
        string _name;

        #region Events
        public event VKeyPropertyEventHandler KeyPropertyChanged;
        public event VActualKeyEventHandler ActualKeyAdded;
        public event VActualKeyEventHandler ActualKeyRemoved;

        public event VKeyInteractionEventHandler KeyUp;
        public event VKeyInteractionEventHandler KeyDown;
        public event VKeyInteractionEventHandler KeyPressed;
        #endregion

        internal VKeyboardZone( VKeyboard kb, string name )
        {
            _keyboard = kb;
            _name = name;
            _keys = new List<VKey>();
        }

        public List<VKey> Keys { get { return _keys; } }

        public string Name { get { return _name; } }

        public override string ToString() { return Name; }

        public bool IsDefault { get { return _name == DefaultName; } }

        /// <summary>
        /// Returns null if this <paramref name="name"/> is not valid, otherwise
        /// returns the trimed name that can be used as a Zone (or a DictionaryKey) name.
        /// </summary>
        /// <param name="name">Name to challenge.</param>
        /// <returns>Null if invalid name, otherwise the trimmed name.</returns>
        static internal string ValidZoneName( string name )
        {
            // Null, empty or whitespace-only names are rejected; other names come back trimmed.
            if( name == null || (name = name.Trim()).Length == 0 ) return null;
            return name;
        }

        #region VKey manipulation

        /// <summary>
        /// Moves a key to a given index.
        /// </summary>
        /// <param name="key">The key to move (must exist).</param>
        /// <param name="i">The new index.</param>
        internal void Move( VKey key, int i )
        {
            int oldIndex = key.Index;
            Debug.Assert( key != null && key.VKeyboardZone == this && _keys[oldIndex] == key );
            Debug.Assert( i != oldIndex );
            // The key is inserted before the old copy is removed. When moving it toward the front,
            // the old copy sits one slot further along, hence oldIndex + 1 below. For example,
            // moving index 3 to 1 in A B C D gives A D B C D, then removing at 4 leaves A D B C.
            // Toward the back it is inserted after slot i, so that it lands at i once the old
            // copy is removed: moving 1 to 3 in A B C D gives A B C D B, then A C D B.
            _keys.Insert( i > oldIndex ? i + 1 : i, key );
            int first, last;
            if( i > oldIndex )
            {
                first = oldIndex;
                last = i + 1;
                _keys.RemoveAt( oldIndex );
            }
            else
            {
                first = i;
                last = oldIndex + 1;
                _keys.RemoveAt( oldIndex + 1 );
            }
            // Only keys between first and last (exclusive) change position, so only those get a
            // new index. This must run before the keyboard is told of the move.
            for( int j = first; j < last; ++j ) this[j].SetIndex( this, j );
            if( _keyboard != null ) _keyboard.OnKeyMoved( key, oldIndex );
        }
        #endregion

        #region Name

        /// <summary>
        /// Renames this zone. Name must not exist in the VKeyboard (except if new name is the same).
        /// Setting the default ("") name fails.
        /// </summary>
        /// <param name="newName">The new name that must not already exist.</param>
        /// <returns>True if new name has been set, false if the operation failed (no change).</returns>
        public bool Rename( string newName )
        {
            // Same name, including the default "", succeeds with no change. This is compared
            // before trimming, so " a" against "a" goes on to validation.
            if(  newName == _name )
                return true;
            newName = ValidZoneName( newName );
            // The default zone can never be renamed, and no zone can take the default name.
            if( newName == null || newName == DefaultName || _name == DefaultName ) return false;
            // Inside a keyboard, the keyboard decides whether the name is free. A detached zone
            // accepts any valid name.
            if( _keyboard != null ) return _keyboard.RenameZone( this, newName );
            _name = newName;
            return true;
        }

        internal void SetNewName( string n )
        {
            _name = n;
        }
        #endregion

        #region IList<VKey> implementation
        /// <summary>
        /// Gets the number of VKey in this ZOne. 
        /// </summary>
        public int Count { get { return _keys.Count; } }

        public VKey this[int i] { get { return _keys[i]; } }

        public VKey Insert( int index, VKey key )
        {
            if( key == null ) throw new ArgumentNullException( "key" );
            // A key belongs to at most one zone. It is detached first, even from this zone, so
            // index refers to the list after that removal.
            if( key.VKeyboardZone != null ) key.VKeyboardZone.Remove( key );
            Debug.Assert( key.VKeyboardZone == null );
            _keys.Insert( index, key );
            // Every key from index onward shifted by one, so all of them get their new index
            // before OnInsert runs.
            for( int i = index; i < _keys.Count; ++i ) _keys[i].SetIndex( this, i );
            key.OnInsert();
            return key;
        }

        public void Remove( VKey key )
        {
            if( key == null ) throw new ArgumentNullException( "key" );
            if( key.VKeyboardZone != this ) throw new ApplicationException( "Attempt to remove a key that does not belong to this Zone" );

            // Layouts of the current layout lose their link to this key before it leaves the list.
            foreach( VActualKeyLayout actualLayout in key.CurrentLayout.ActualKeyLayouts ) actualLayout.VKeyLayout = null;

            int index = key.Index;
            _keys.RemoveAt( index );
            while( index < _keys.Count ) _keys[index].SetIndex( this, index++ );
            key.OnRemove();
        }

        public void RemoveByIndex( int index )
        {
            Remove( this[index] );
        }

        public void Add( VKey key )
        {
            Insert( _keys.Count, key );
        }

        /// <summary>
        /// Gets this zone in the current layout.
        /// </summary>
        public VKeyboardLayoutZone CurrentLayout
        {
            get
            { 
                // Layout data lives in the keyboard, so a detached zone has none.
                if( _keyboard == null ) throw new InvalidOperationException("Layout info exist only if the Zone is in a Keyboard");
                return _keyboard.CurrentLayout.FindZone( this.Name ); 
            }
        }

        /// <summary>
        /// Removes its dictionary key and removes all VKey configuration.
        /// </summary>
        internal void RemoveConfig( SharedDictionary dic )
        {
            // Keys drop their configuration before the zone's own dictionary entry is removed.
            foreach( VKey k in _keys ) k.RemoveConfig( dic );
            dic.Remove( this, true );
        }

        #endregion

        public IEnumerator<VKey> GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        [Obsolete("For naming standardization purpose, please use the property named like the Type you want to access", false)]
        public VKeyboard Keyboard
        {
            get
            {
                return _keyboard;
            }
        }

        #region Events triggers
        internal void OnRemove()
        {
            Debug.Assert(_keyboard != null);
            // From here the zone no longer forwards events to a keyboard.
            _keyboard = null;
        }

        internal void OnRemoveMode( VKeyboardMode m )
        {
            foreach( VKey k in _keys ) k.OnRemoveMode( m );
        }

        internal void OnKeyDown( VKeyInteractionEventArgs e )
        {
            // Listeners on the zone see the event before the keyboard does. A detached zone only
            // raises its own events.
            if( KeyDown != null ) KeyDown( this, e );
            if( _keyboard != null ) _keyboard.OnKeyDown( e );
        }

        internal void OnKeyPressed( VKeyInteractionEventArgs e )
        {
            if( KeyPressed != null ) KeyPressed( this, e );
            if( _keyboard != null ) _keyboard.OnKeyPressed( e );
        }

        internal void OnKeyUp( VKeyInteractionEventArgs e )
        {
            if( KeyUp != null ) KeyUp( this, e );
            if( _keyboard != null ) _keyboard.OnKeyUp( e );
        }

        internal void OnKeyPropertyChanged( VKeyPropertyEventArgs e )
        {
            if( KeyPropertyChanged != null ) KeyPropertyChanged( this, e );
            if( _keyboard != null ) _keyboard.OnKeyPropertyChanged( e );
        }

        internal void OnActualKeyAdded( VActualKeyEventArgs e )
        {
            if( ActualKeyAdded != null ) ActualKeyAdded( this, e );
            if( _keyboard != null ) _keyboard.OnActualKeyAdded( e );
        }

        internal void OnActualKeyRemoved( VActualKeyEventArgs e )
        {
            if( ActualKeyRemoved != null ) ActualKeyRemoved( this, e );
            if( _keyboard != null ) _keyboard.OnActualKeyRemoved( e );
        }

        #endregion

        public CVKContext PRIVOLIAContext
        {
            get
            {
                // Requires the zone to be in a keyboard. Copy depends on this too.
                return _keyboard.PRIVOLIAContext;
            }
        }

        public VKeyboard VKeyboard
        {
            get
            {
                return _keyboard;
            }
        }

        public string Copy()
        {
            using(ContextElementWriter w = ContextElementWriter.Create(this.PRIVOLIAContext, "VKeyboardZone"))
            {
                w.Write(this);
                foreach(VKeyboardLayout l in this.VKeyboard.Layouts)
                {
                    // Each layout zone is preceded by its layout name, which Paste reads to match
                    // it to a layout of the target keyboard.
                    w.WriteComment("VKeyboardLayoutName", l.Name);
                    w.Write(l.FindZone(this.Name));
                }
                return w.Flush();
            }
        }

        public static bool Paste(string xContent, VKeyboard kb)
        {
            try
            {
                using(ContextElementReader r = ContextElementReader.Create(kb.Holder, xContent))
                {
                    VKeyboardZone z = new VKeyboardZone(kb, "Paste zone");
                    r.ImportVKeyboardZone(z, kb);
                    while(!r.End)
                    {
                        VKeyboardLayout l;
                        // Layouts that the target keyboard does not have are skipped.
                        if(kb.Layouts.TryGetValue(r.ReadComment("VKeyboardLayoutName"), out l))
                        {
                            VKeyboardLayoutZone vz = l.FindZone(z.Name);
                            r.ImportVKeyboardLayoutZone(vz);
                        } else
                        {
                            r.ReadToNextElement();
                        }
                    }                        
                }
            } catch
            {
                return false;
            }
            return true;
        }

        #region Xml Serialization
        /// <summary>
        /// Reads Zone from a DictionaryReader. Must be at start element "Zone".
        /// </summary>
        internal bool Import( System.Xml.XmlReader r, PRIVOLIA.SharedDic.SharedDictionaryReader dicReader, VKeyboard kb )
        {
            Debug.Assert( r.Name == "Zone" );
            
            // Name
            string newName = r.GetAttribute( "Name" );
            // The name is made unique within the keyboard. An empty name falls back to "?".
            if( newName != string.Empty ) this._name = kb.EnsureUniqueName( newName );
            else this._name = kb.EnsureUniqueName( "?" );
            
            // checks not empty
            if( !r.IsEmptyElement )
            {
                r.Read();
                // Plugin optional data.
                dicReader.ReadPluginData( r, this );

                // reads keys
                if( r.IsStartElement( "Keys" ) )
                {
                    r.Read();
                    while( r.IsStartElement( "Key" ) )
                    {
                        VKey key = new VKey();
                        key.Import( r, dicReader, kb.Modes );
                        // Keys go to the keyboard's zone with this name, created if needed.
                        VKeyboardZone zone = this.VKeyboard.FindOrCreateZone(this._name);
                        zone.Add( key );
                    }
                    r.ReadEndElement();
                }
            }
            // Moves past the Zone end tag, or past the element itself when it is empty.
            r.Read();
            return true;
        }


        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "Zone" );
            w.WriteAttributeString( "Name", Name );
            dicWriter.WritePluginData( w, this );

            // A zone without keys writes no Keys element; Read and Import accept its absence.
            if( _keys.Count > 0 )
            {
                w.WriteStartElement("Keys");
                foreach( VKey k in _keys ) k.Write( w, dicWriter );
                w.WriteFullEndElement();
            }
            w.WriteEndElement();
        }

        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "Zone" );
            // A zone that already has a name keeps it. Only an unnamed one takes the stored name.
            if(_name == string.Empty ) _name = r.GetAttribute( "Name" );

            // checks not empty
            if( !r.IsEmptyElement )
            {
                r.Read();
                // Plugin optional data.
                dicReader.ReadPluginData( r, this );

                // reads keys
                if(r.IsStartElement( "Keys" ))
                {
                    r.Read();
                    while(r.IsStartElement( "Key" ))
                    {
                        VKey k = new VKey();
                        k.Read( r, dicReader );
                        Add( k );
                    }
                    r.ReadEndElement();
                }
            }
            r.Read();
            return true;
        }
        #endregion

        #region Equals override

        /// <summary>
        /// Equality and hash depend only on the name, so zones with the same name in different
        /// keyboards are equal. Renaming changes the hash, so a zone kept in a hashed set must be
        /// removed before a rename and added back after.
        /// </summary>
        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        public override bool Equals( Object obj )
        {
            VKeyboardZone kz = obj as VKeyboardZone;
            if( kz == null ) return false;
            return kz.Name == Name;
        }
        #endregion

    }

}
