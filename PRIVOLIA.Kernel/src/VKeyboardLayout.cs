using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// One way to lay out a <see cref="VKeyboard"/>: its size and, for each zone of the keyboard,
    /// a <see cref="VKeyboardLayoutZone"/> holding the layouts of the zone's keys.
    /// </summary>
    public class VKeyboardLayout : XmlContextSerializable
    {
        VKeyboard _keyboard;
        string _name;
        int _width;
        int _height;
        List<VKeyboardLayoutZone> _zones;
        ReadOnlyCollection<VKeyboardLayoutZone> _readOnlyZones;

        /// <summary>
        /// Creates the layout with a layout zone for each zone of the keyboard, and a key layout
        /// for each of their keys.
        /// </summary>
        internal VKeyboardLayout( VKeyboard kb, string name )
        {
            _keyboard = kb;
            _name = name;
            _zones = new List<VKeyboardLayoutZone>();
            _readOnlyZones = _zones.AsReadOnly();
            foreach( VKeyboardZone z in kb.Zones ) AddZone( z );
        }

        /// <summary>
        /// Name of the layout, may be <see cref="String.Empty"/>.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Width of the keyboard in this layout.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; _keyboard.OnSizeChanged( this ); }
        }

        /// <summary>
        /// Height of the keyboard in this layout.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; _keyboard.OnSizeChanged( this ); }
        }

        /// <summary>
        /// The layout zones, one for each zone of the keyboard.
        /// </summary>
        public ReadOnlyCollection<VKeyboardLayoutZone> Zones { get { return _readOnlyZones; } }

        /// <summary>
        /// The layout zone of the keyboard zone with this name, null if there is none.
        /// </summary>
        public VKeyboardLayoutZone FindZone( string name )
        {
            foreach( VKeyboardLayoutZone lz in _zones )
                if( lz.Name == name ) return lz;
            return null;
        }

        /// <summary>
        /// Gets the <see cref="VKeyboard"/>.
        /// </summary>
        public VKeyboard VKeyboard { get { return _keyboard; } }

        /// <summary>
        /// Same as <see cref="VKeyboard"/>.
        /// </summary>
        public VKeyboard Keyboard { get { return _keyboard; } }

        internal void AddZone( VKeyboardZone z )
        {
            VKeyboardLayoutZone lz = new VKeyboardLayoutZone( this, z );
            _zones.Add( lz );
            for( int i = 0; i < z.Count; ++i ) lz.InsertAt( i );
        }

        internal void RemoveZone( VKeyboardZone z )
        {
            _zones.Remove( FindZone( z.Name ) );
        }

        internal void RemoveConfig( SharedDictionary dic )
        {
            foreach( VKeyboardLayoutZone lz in _zones ) lz.RemoveConfig( dic );
            dic.Remove( this, true );
        }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "Layout" );
            w.WriteAttributeString( "Name", _name );
            w.WriteAttributeString( "Width", XmlConvert.ToString( _width ) );
            w.WriteAttributeString( "Height", XmlConvert.ToString( _height ) );
            dicWriter.WritePluginData( w, this );
            foreach( VKeyboardLayoutZone lz in _zones ) lz.Write( w, dicWriter );
            w.WriteEndElement();
        }

        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "Layout" );
            // The name is given at creation; the size is read without raising SizeChanged.
            _width = XmlConvert.ToInt32( r.GetAttribute( "Width" ) );
            _height = XmlConvert.ToInt32( r.GetAttribute( "Height" ) );
            if( !r.IsEmptyElement )
            {
                r.Read();
                dicReader.ReadPluginData( r, this );
                // Zones are read before layouts, so each layout zone already exists.
                while( r.IsStartElement( "LayoutZone" ) ) FindZone( r.GetAttribute( "Name" ) ).Read( r, dicReader );
            }
            r.Read();
            return true;
        }
    }
}
