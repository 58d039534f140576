using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// What a <see cref="VKey"/> shows and does in one mode: its labels and the commands sent
    /// when it goes down, comes up or is pressed.
    /// </summary>
    public class VActualKey : XmlContextSerializable
    {
        VKey _key;
        /// <summary>
        /// Own copy of the mode: the instance given to the constructor may be a dictionary key
        /// that is changed in place.
        /// </summary>
        VKeyboardMode _mode;
        string _upLabel;
        string _downLabel;
        string[] _onKeyDownCommands;
        string[] _onKeyUpCommands;
        string[] _onKeyPressedCommands;

        /// <summary>
        /// Raised when a label or the commands change.
        /// </summary>
        public event VKeyPropertyEventHandler KeyPropertyChanged;

        internal VActualKey( VKey k, string mode )
            : this( k, new VKeyboardMode( mode ) )
        {
        }

        internal VActualKey( VKey k, VKeyboardMode mode )
        {
            _key = k;
            _mode = new VKeyboardMode( mode.ToString() );
            _upLabel = String.Empty;
            _downLabel = String.Empty;
            _onKeyDownCommands = new string[0];
            _onKeyUpCommands = new string[0];
            _onKeyPressedCommands = new string[0];
        }

        /// <summary>
        /// Label shown while the key is up.
        /// </summary>
        public string UpLabel
        {
            get { return _upLabel; }
            set { _upLabel = value; OnKeyPropertyChanged( "UpLabel" ); }
        }

        /// <summary>
        /// Label shown while the key is down.
        /// </summary>
        public string DownLabel
        {
            get { return _downLabel; }
            set { _downLabel = value; OnKeyPropertyChanged( "DownLabel" ); }
        }

        /// <summary>
        /// Commands sent when the key goes down.
        /// </summary>
        public string[] OnKeyDownCommands
        {
            get { return _onKeyDownCommands; }
            set { _onKeyDownCommands = value; OnKeyPropertyChanged( "Command" ); }
        }

        /// <summary>
        /// Commands sent when the key comes up.
        /// </summary>
        public string[] OnKeyUpCommands
        {
            get { return _onKeyUpCommands; }
            set { _onKeyUpCommands = value; OnKeyPropertyChanged( "Command" ); }
        }

        /// <summary>
        /// Commands sent when the key is pressed (down then up).
        /// </summary>
        public string[] OnKeyPressedCommands
        {
            get { return _onKeyPressedCommands; }
            set { _onKeyPressedCommands = value; OnKeyPropertyChanged( "Command" ); }
        }

        /// <summary>
        /// The mode as a string, <see cref="String.Empty"/> for the default actual key.
        /// </summary>
        public string Mode { get { return _mode.ToString(); } }

        /// <summary>
        /// The mode of this actual key.
        /// </summary>
        public VKeyboardMode VMode { get { return _mode; } }

        /// <summary>
        /// The key this actual key belongs to.
        /// </summary>
        public VKey Key { get { return _key; } }

        /// <summary>
        /// The keyboard of the key, null when the key is not in a keyboard.
        /// </summary>
        public VKeyboard VKeyboard { get { return _key.VKeyboard; } }

        /// <summary>
        /// The layout of this mode in the current layout of the keyboard (the default layout of
        /// the key when this mode has none of its own). Null when the key is not in a zone.
        /// </summary>
        public VActualKeyLayout CurrentLayout
        {
            get
            {
                VKeyLayout kl = _key.CurrentLayout;
                return kl != null ? kl.Find( _mode ) : null;
            }
        }

        void OnKeyPropertyChanged( string propertyName )
        {
            VKeyPropertyEventArgs e = new VKeyPropertyEventArgs( _key, propertyName );
            if( KeyPropertyChanged != null ) KeyPropertyChanged( this, e );
            _key.OnKeyPropertyChanged( e );
        }

        internal void OnRenameMode( string previousMode, string newMode )
        {
            _mode.Replace( previousMode, newMode );
        }

        internal void RemoveConfig( SharedDictionary dic )
        {
            dic.Remove( this, true );
        }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "ActualKey" );
            w.WriteAttributeString( "Mode", Mode );
            w.WriteAttributeString( "UpLabel", _upLabel );
            w.WriteAttributeString( "DownLabel", _downLabel );
            dicWriter.WritePluginData( w, this );
            WriteCommands( w, "OnKeyDown", _onKeyDownCommands );
            WriteCommands( w, "OnKeyUp", _onKeyUpCommands );
            WriteCommands( w, "OnKeyPressed", _onKeyPressedCommands );
            // Always a full end element: VKey reads a non-default actual key only when its
            // element is not empty.
            w.WriteFullEndElement();
        }

        static void WriteCommands( XmlWriter w, string name, string[] commands )
        {
            if( commands.Length == 0 ) return;
            w.WriteStartElement( name );
            foreach( string c in commands ) w.WriteElementString( "Command", c );
            w.WriteEndElement();
        }

        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "ActualKey" );
            _upLabel = r.GetAttribute( "UpLabel" ) ?? String.Empty;
            _downLabel = r.GetAttribute( "DownLabel" ) ?? String.Empty;
            if( !r.IsEmptyElement )
            {
                r.Read();
                dicReader.ReadPluginData( r, this );
                _onKeyDownCommands = ReadCommands( r, "OnKeyDown" );
                _onKeyUpCommands = ReadCommands( r, "OnKeyUp" );
                _onKeyPressedCommands = ReadCommands( r, "OnKeyPressed" );
            }
            // Moves past the end tag, or past the element itself when it is empty.
            r.Read();
            return true;
        }

        static string[] ReadCommands( XmlReader r, string name )
        {
            List<string> commands = new List<string>();
            if( r.IsStartElement( name ) )
            {
                if( !r.IsEmptyElement )
                {
                    r.Read();
                    while( r.IsStartElement( "Command" ) ) commands.Add( r.ReadElementContentAsString() );
                }
                r.Read();
            }
            return commands.ToArray();
        }
    }
}
