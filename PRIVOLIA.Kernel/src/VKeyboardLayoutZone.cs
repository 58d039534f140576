using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// The layouts of the keys of one <see cref="VKeyboardZone"/> in one
    /// <see cref="VKeyboardLayout"/>: the i-th <see cref="VKeyLayout"/> is the layout of the
    /// i-th key of the zone.
    /// </summary>
    public class VKeyboardLayoutZone : XmlContextSerializable
    {
        VKeyboardLayout _layout;
        VKeyboardZone _zone;
        List<VKeyLayout> _keys;

        internal VKeyboardLayoutZone( VKeyboardLayout l, VKeyboardZone z )
        {
            _layout = l;
            _zone = z;
            _keys = new List<VKeyLayout>();
        }

        /// <summary>
        /// Layout of the key at index i of the zone.
        /// </summary>
        public VKeyLayout this[int i] { get { return _keys[i]; } }

        /// <summary>
        /// Number of key layouts, the number of keys of the zone.
        /// </summary>
        public int Count { get { return _keys.Count; } }

        /// <summary>
        /// Name of the zone.
        /// </summary>
        public string Name { get { return _zone.Name; } }

        /// <summary>
        /// Creates the layout of a key inserted at index i.
        /// </summary>
        public VKeyLayout InsertAt( int i )
        {
            VKeyLayout kl = new VKeyLayout( this );
            _keys.Insert( i, kl );
            for( int j = i; j < _keys.Count; ++j ) _keys[j].SetIndex( j );
            return kl;
        }

        /// <summary>
        /// Drops the layout of the key removed from index i.
        /// </summary>
        internal void RemoveAt( int i )
        {
            VKeyLayout kl = _keys[i];
            _keys.RemoveAt( i );
            kl.OnRemove();
            for( int j = i; j < _keys.Count; ++j ) _keys[j].SetIndex( j );
        }

        /// <summary>
        /// Moves a key layout to index i.
        /// </summary>
        internal void Move( VKeyLayout kl, int i )
        {
            _keys.Remove( kl );
            _keys.Insert( i, kl );
            for( int j = 0; j < _keys.Count; ++j ) _keys[j].SetIndex( j );
        }

        internal void OnKeyPropertyChanged( VKeyPropertyEventArgs e )
        {
            VKeyboard.OnKeyPropertyChanged( e );
        }

        internal void RemoveConfig( SharedDictionary dic )
        {
            foreach( VKeyLayout kl in _keys ) kl.RemoveConfig( dic );
            dic.Remove( this, true );
        }

        /// <summary>
        /// Gets the CVK context.
        /// </summary>
        public CVKContext CVKContext { get { return VKeyboard.CVKContext; } }

        /// <summary>
        /// Gets the <see cref="VKeyboard"/>.
        /// </summary>
        public VKeyboard VKeyboard { get { return _layout.VKeyboard; } }

        /// <summary>
        /// Gets the <see cref="VKeyboardLayout"/>.
        /// </summary>
        public VKeyboardLayout VKeyboardLayout { get { return _layout; } }

        /// <summary>
        /// Same as <see cref="VKeyboardLayout"/>.
        /// </summary>
        public VKeyboardLayout KeyboardLayout { get { return _layout; } }

        /// <summary>
        /// Gets the <see cref="VKeyboardZone"/> of the same name.
        /// </summary>
        public VKeyboardZone VKeyboardZone { get { return _zone; } }

        /// <summary>
        /// Same as <see cref="VKeyboardZone"/>.
        /// </summary>
        public VKeyboardZone Zone { get { return _zone; } }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "LayoutZone" );
            w.WriteAttributeString( "Name", Name );
            dicWriter.WritePluginData( w, this );
            foreach( VKeyLayout kl in _keys ) kl.Write( w, dicWriter );
            w.WriteEndElement();
        }

        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "LayoutZone" );
            if( !r.IsEmptyElement )
            {
                r.Read();
                dicReader.ReadPluginData( r, this );
                // The i-th KeyLayout element is the layout of the i-th key.
                int i = 0;
                while( r.IsStartElement( "KeyLayout" ) ) _keys[i++].Read( r, dicReader );
            }
            r.Read();
            return true;
        }

        /// <summary>
        /// Reads a LayoutZone element into the layouts of the keys of the zone named
        /// <paramref name="zoneName"/>, which is this one.
        /// </summary>
        internal bool Import( XmlReader r, SharedDictionaryReader dicReader, string zoneName )
        {
            Debug.Assert( r.Name == "LayoutZone" && zoneName == Name );
            if( !r.IsEmptyElement )
            {
                r.Read();
                dicReader.ReadPluginData( r, this );
                int i = 0;
                while( r.IsStartElement( "KeyLayout" ) )
                {
                    _keys[i].Import( r, dicReader, i );
                    ++i;
                }
            }
            r.Read();
            return true;
        }
    }
}
