using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// A virtual keyboard: its modes, its zones of keys (the default zone "" always exists) and
    /// its layouts. Every layout has a layout zone for each zone, and the i-th key of a zone has
    /// the i-th key layout of that layout zone.
    /// </summary>
    public class VKeyboard : XmlContextSerializable
    {
        string _name;
        CVKContext _holder;
        List<string> _modes;
        ReadOnlyCollection<string> _readOnlyModes;
        VKeyboardMode _currentMode;
        List<VKeyboardZone> _zones;
        ReadOnlyCollection<VKeyboardZone> _readOnlyZones;
        VKeyboardLayoutCollection _layouts;

        #region Events
        public event VKeyInteractionEventHandler KeyDown;
        public event VKeyInteractionEventHandler KeyUp;
        public event VKeyInteractionEventHandler KeyPressed;
        public event VKeyPropertyEventHandler KeyPropertyChanged;
        public event VActualKeyEventHandler ActualKeyAdded;
        public event VKeyEventHandler KeyAdded;
        public event VKeyEventHandler KeyRemoved;
        public event VKeyMovedEventHandler KeyMoved;
        public event VKeyboardZoneEventHandler ZoneAdded;
        public event VKeyboardZoneEventHandler ZoneRemoved;
        public event VKeyboardZoneEventHandler ZoneRenamed;
        public event VKeyboardLayoutEventHandler LayoutAdded;
        public event VKeyboardLayoutEventHandler LayoutRemoved;
        public event VKeyboardLayoutEventHandler LayoutRenamed;
        public event VKeyboardLayoutEventHandler CurrentLayoutChanged;
        public event VKeyboardLayoutSizeEventHandler SizeChanged;
        public event VKeyboardModeEventHandler CurrentModeChanged;
        #endregion

        /// <summary>
        /// Creates an unnamed keyboard.
        /// </summary>
        public VKeyboard()
            : this( String.Empty )
        {
        }

        /// <summary>
        /// Creates a keyboard with no mode, the default zone and one layout.
        /// </summary>
        public VKeyboard( string name )
        {
            _name = name;
            _modes = new List<string>();
            _readOnlyModes = _modes.AsReadOnly();
            _currentMode = new VKeyboardMode();
            _zones = new List<VKeyboardZone>();
            _readOnlyZones = _zones.AsReadOnly();
            _zones.Add( new VKeyboardZone( this, VKeyboardZone.DefaultName ) );
            _layouts = new VKeyboardLayoutCollection();
            _layouts.Add( new VKeyboardLayout( this, String.Empty ) );
        }

        /// <summary>
        /// Name of the keyboard, unique in its context.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Renames the keyboard. In a context the name is made unique, so it may differ from
        /// <paramref name="newName"/>.
        /// </summary>
        public bool Rename( string newName )
        {
            if( newName == _name ) return true;
            if( _holder != null ) _holder.RenameKeyboard( this, ref _name, newName );
            else _name = newName;
            return true;
        }

        /// <summary>
        /// The context holding this keyboard, null when it is autonomous.
        /// </summary>
        public CVKContext Holder
        {
            get { return _holder; }
            internal set { _holder = value; }
        }

        /// <summary>
        /// Same as <see cref="Holder"/>.
        /// </summary>
        public CVKContext CVKContext { get { return _holder; } }

        /// <summary>
        /// Same as <see cref="Holder"/>.
        /// </summary>
        public CVKContext PRIVOLIAContext { get { return _holder; } }

        /// <summary>
        /// The single modes of this keyboard.
        /// </summary>
        public ReadOnlyCollection<string> Modes { get { return _readOnlyModes; } }

        /// <summary>
        /// The active mode.
        /// </summary>
        public VKeyboardMode CurrentMode { get { return _currentMode; } }

        /// <summary>
        /// The zones, the default zone included.
        /// </summary>
        public ReadOnlyCollection<VKeyboardZone> Zones { get { return _readOnlyZones; } }

        /// <summary>
        /// The default zone ("").
        /// </summary>
        public VKeyboardZone DefaultZone { get { return _zones[0]; } }

        /// <summary>
        /// The layouts.
        /// </summary>
        public VKeyboardLayoutCollection Layouts { get { return _layouts; } }

        /// <summary>
        /// The current layout, same as <see cref="VKeyboardLayoutCollection.CurrentLayout"/>.
        /// </summary>
        public VKeyboardLayout CurrentLayout
        {
            get { return _layouts.CurrentLayout; }
            set
            {
                if( value == _layouts.CurrentLayout ) return;
                if( value == null || value.VKeyboard != this ) throw new ArgumentException( "The layout must be one of this keyboard's layouts." );
                // Keys compare their actual layout before and after, and raise a "layout" change
                // when it differs.
                foreach( VKeyboardZone z in _zones ) foreach( VKey k in z ) k.Snap( true );
                _layouts.CurrentLayout = value;
                if( CurrentLayoutChanged != null ) CurrentLayoutChanged( this, new VKeyboardLayoutEventArgs( this, value ) );
                foreach( VKeyboardZone z in _zones ) foreach( VKey k in z ) k.Snap( false );
                SetDirty();
            }
        }

        /// <summary>
        /// Adds a layout, with a layout zone for each zone and a key layout for each key, sized and
        /// placed as in the current layout. A taken name gets an automatic number.
        /// </summary>
        public VKeyboardLayout AddLayout( string name )
        {
            List<string> names = new List<string>();
            foreach( VKeyboardLayout each in _layouts ) names.Add( each.Name );
            VKeyboardLayout l = new VKeyboardLayout( this, CVKContext.EnsureUnique( name, names ) );
            VKeyboardLayout from = CurrentLayout;
            l.Width = from.Width;
            l.Height = from.Height;
            foreach( VKeyboardZone z in _zones )
                for( int i = 0; i < z.Count; ++i )
                {
                    VActualKeyLayout a = from.FindZone( z.Name )[i].Default;
                    l.FindZone( z.Name )[i].Default.SetProperties( a.X, a.Y, a.W, a.H );
                }
            _layouts.Add( l );
            if( LayoutAdded != null ) LayoutAdded( this, new VKeyboardLayoutEventArgs( this, l ) );
            SetDirty();
            return l;
        }

        #region Zones
        VKeyboardZone FindZone( string name )
        {
            foreach( VKeyboardZone z in _zones )
                if( z.Name == name ) return z;
            return null;
        }

        /// <summary>
        /// Gets the zone with this name, or creates it (with its layout zones) if it does not
        /// exist. "" gives the <see cref="DefaultZone"/>.
        /// </summary>
        public VKeyboardZone FindOrCreateZone( string name )
        {
            VKeyboardZone z = FindZone( name );
            if( z == null )
            {
                z = new VKeyboardZone( this, name );
                _zones.Add( z );
                foreach( VKeyboardLayout l in _layouts ) l.AddZone( z );
                if( ZoneAdded != null ) ZoneAdded( this, new VKeyboardZoneEventArgs( this, z ) );
                SetDirty();
            }
            return z;
        }

        /// <summary>
        /// Removes the zone with this name and its layout zones. The default zone can not be
        /// removed.
        /// </summary>
        /// <returns>False if there is no such zone or if it is the default zone.</returns>
        public bool RemoveZone( string name )
        {
            VKeyboardZone z = FindZone( name );
            if( z == null || z.IsDefault ) return false;
            if( _holder != null )
            {
                SharedDictionary dic = _holder._pluginManager.ConfigManager.SharedDictionary;
                z.RemoveConfig( dic );
                foreach( VKeyboardLayout l in _layouts ) l.FindZone( name ).RemoveConfig( dic );
            }
            _zones.Remove( z );
            foreach( VKeyboardLayout l in _layouts ) l.RemoveZone( z );
            z.OnRemove();
            if( ZoneRemoved != null ) ZoneRemoved( this, new VKeyboardZoneEventArgs( this, z ) );
            SetDirty();
            return true;
        }

        /// <summary>
        /// Called by <see cref="VKeyboardZone.Rename"/>: fails when the name is taken.
        /// Layout zones take their name from their zone.
        /// </summary>
        internal bool RenameZone( VKeyboardZone z, string newName )
        {
            if( FindZone( newName ) != null ) return false;
            z.SetNewName( newName );
            if( ZoneRenamed != null ) ZoneRenamed( this, new VKeyboardZoneEventArgs( this, z ) );
            SetDirty();
            return true;
        }

        /// <summary>
        /// Returns a zone name that no zone of this keyboard has.
        /// </summary>
        internal string EnsureUniqueName( string newName )
        {
            List<string> names = new List<string>();
            foreach( VKeyboardZone z in _zones ) names.Add( z.Name );
            return CVKContext.EnsureUnique( newName, names );
        }
        #endregion

        #region Copy, Paste, Clone
        /// <summary>
        /// Returns the XML content of this keyboard. The keyboard must be in a context.
        /// </summary>
        public string Copy()
        {
            using( ContextElementWriter w = ContextElementWriter.Create( _holder, "VKeyboard" ) )
            {
                return w.WriteFlush( this );
            }
        }

        /// <summary>
        /// Reads a content made by <see cref="Copy"/> into this keyboard.
        /// </summary>
        public bool Paste( string xContent, CVKContext ctx )
        {
            using( ContextElementReader r = ContextElementReader.Create( ctx, xContent ) )
            {
                r.Read( this );
            }
            return true;
        }

        /// <summary>
        /// Returns an autonomous copy of this keyboard (its <see cref="Holder"/> is null).
        /// </summary>
        public VKeyboard Clone()
        {
            VKeyboard k = new VKeyboard();
            k.Paste( Copy(), _holder );
            return k;
        }
        #endregion

        #region Events triggers
        /// <summary>
        /// Marks the holding context as changed.
        /// </summary>
        void SetDirty()
        {
            if( _holder != null ) _holder.SetDirty();
        }

        internal void OnKeyAdded( VKey k )
        {
            foreach( VKeyboardLayout l in _layouts ) l.FindZone( k.VKeyboardZone.Name ).InsertAt( k.Index );
            if( KeyAdded != null ) KeyAdded( this, new VKeyEventArgs( this, k ) );
            SetDirty();
        }

        /// <summary>
        /// Called while the key still has its zone and its old index.
        /// </summary>
        internal void OnKeyRemoved( VKey k )
        {
            foreach( VKeyboardLayout l in _layouts ) l.FindZone( k.VKeyboardZone.Name ).RemoveAt( k.Index );
            if( KeyRemoved != null ) KeyRemoved( this, new VKeyEventArgs( this, k ) );
            SetDirty();
        }

        internal void OnKeyMoved( VKey k, int oldIndex )
        {
            foreach( VKeyboardLayout l in _layouts )
            {
                VKeyboardLayoutZone lz = l.FindZone( k.VKeyboardZone.Name );
                lz.Move( lz[oldIndex], k.Index );
            }
            if( KeyMoved != null ) KeyMoved( this, new VKeyMovedEventArgs( this, k ) );
            SetDirty();
        }

        internal void OnKeyDown( VKeyInteractionEventArgs e )
        {
            if( KeyDown != null ) KeyDown( this, e );
        }

        internal void OnKeyUp( VKeyInteractionEventArgs e )
        {
            if( KeyUp != null ) KeyUp( this, e );
        }

        internal void OnKeyPressed( VKeyInteractionEventArgs e )
        {
            if( KeyPressed != null ) KeyPressed( this, e );
        }

        internal void OnKeyPropertyChanged( VKeyPropertyEventArgs e )
        {
            if( KeyPropertyChanged != null ) KeyPropertyChanged( this, e );
            SetDirty();
        }

        internal void OnActualKeyAdded( VActualKeyEventArgs e )
        {
            if( ActualKeyAdded != null ) ActualKeyAdded( this, e );
            SetDirty();
        }

        internal void OnActualKeyRemoved( VActualKeyEventArgs e )
        {
            SetDirty();
        }

        internal void OnActualKeyLayoutAdded( VActualKeyLayoutEventArgs e )
        {
            SetDirty();
        }

        internal void OnActualKeyLayoutRemoved( VActualKeyLayoutEventArgs e )
        {
            SetDirty();
        }

        internal void OnSizeChanged( VKeyboardLayout l )
        {
            if( SizeChanged != null ) SizeChanged( this, new VKeyboardLayoutSizeEventArgs( this, l, l.Width, l.Height ) );
            SetDirty();
        }
        #endregion

        #region Persistency
        /// <summary>
        /// Removes the dictionary entries of the keyboard and of all its objects.
        /// </summary>
        internal void RemoveConfig( SharedDictionary dic )
        {
            foreach( VKeyboardZone z in _zones ) z.RemoveConfig( dic );
            foreach( VKeyboardLayout l in _layouts ) l.RemoveConfig( dic );
            dic.Remove( this, true );
        }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "Keyboard" );
            w.WriteAttributeString( "Name", _name );
            if( _holder != null && _holder.CurrentKeyboard == this ) w.WriteAttributeString( "Selected", "true" );
            w.WriteAttributeString( "Modes", String.Join( "+", _modes.ToArray() ) );
            dicWriter.WritePluginData( w, this );
            w.WriteStartElement( "Zones" );
            foreach( VKeyboardZone z in _zones ) z.Write( w, dicWriter );
            w.WriteEndElement();
            w.WriteStartElement( "Layouts" );
            w.WriteAttributeString( "Current", CurrentLayout.Name );
            foreach( VKeyboardLayout l in _layouts ) l.Write( w, dicWriter );
            w.WriteEndElement();
            w.WriteEndElement();
        }

        /// <summary>
        /// Reads a Keyboard element into this new keyboard.
        /// </summary>
        /// <returns>True when the keyboard is marked as the selected one.</returns>
        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "Keyboard" );
            _name = r.GetAttribute( "Name" );
            bool selected = r.GetAttribute( "Selected" ) == "true";
            // Modes come first: keys and key layouts check their modes against them.
            string modes = r.GetAttribute( "Modes" );
            if( !String.IsNullOrEmpty( modes ) ) _modes.AddRange( modes.Split( '+' ) );
            r.Read();
            dicReader.ReadPluginData( r, this );

            r.ReadStartElement( "Zones" );
            while( r.IsStartElement( "Zone" ) ) FindOrCreateZone( r.GetAttribute( "Name" ) ).Read( r, dicReader );
            r.ReadEndElement();

            // Layouts come after zones: each new layout gets a key layout for every key read.
            string current = r.GetAttribute( "Current" );
            r.ReadStartElement( "Layouts" );
            _layouts.Clear();
            while( r.IsStartElement( "Layout" ) )
            {
                VKeyboardLayout l = new VKeyboardLayout( this, r.GetAttribute( "Name" ) );
                _layouts.Add( l );
                l.Read( r, dicReader );
            }
            r.ReadEndElement();
            VKeyboardLayout cl = _layouts[current];
            if( cl != null ) _layouts.CurrentLayout = cl;

            r.ReadEndElement(); // </Keyboard>
            return selected;
        }
        #endregion
    }

    /// <summary>
    /// The layouts of a <see cref="VKeyboard"/>, found by name.
    /// </summary>
    public class VKeyboardLayoutCollection : IEnumerable<VKeyboardLayout>
    {
        List<VKeyboardLayout> _layouts;
        VKeyboardLayout _current;

        internal VKeyboardLayoutCollection()
        {
            _layouts = new List<VKeyboardLayout>();
        }

        /// <summary>
        /// The layout with this name, null if there is none.
        /// </summary>
        public VKeyboardLayout this[string name]
        {
            get
            {
                VKeyboardLayout l;
                TryGetValue( name, out l );
                return l;
            }
        }

        /// <summary>
        /// Finds the layout with this name; a null name finds nothing.
        /// </summary>
        public bool TryGetValue( string name, out VKeyboardLayout layout )
        {
            foreach( VKeyboardLayout l in _layouts )
            {
                if( l.Name == name )
                {
                    layout = l;
                    return true;
                }
            }
            layout = null;
            return false;
        }

        /// <summary>
        /// The current layout of the keyboard. The first layout until another is chosen.
        /// </summary>
        public VKeyboardLayout CurrentLayout
        {
            get { return _current; }
            internal set { _current = value; }
        }

        internal void Add( VKeyboardLayout l )
        {
            _layouts.Add( l );
            if( _current == null ) _current = l;
        }

        internal void Clear()
        {
            _layouts.Clear();
            _current = null;
        }

        public IEnumerator<VKeyboardLayout> GetEnumerator()
        {
            return _layouts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _layouts.GetEnumerator();
        }
    }
}
