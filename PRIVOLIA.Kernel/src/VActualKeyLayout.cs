using System;
using System.Diagnostics;
using System.Xml;

using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Position, size and visibility of a key for one mode in one layout.
    /// </summary>
    public class VActualKeyLayout : XmlContextSerializable
    {
        VKeyLayout _keyLayout;
        /// <summary>
        /// Own copy of the mode: the instance given to the constructor may be a dictionary key
        /// or the shared <see cref="VKeyboardMode.Empty"/>.
        /// </summary>
        VKeyboardMode _mode;
        int _x;
        int _y;
        int _w;
        int _h;
        bool _visible;

        /// <summary>
        /// Raised when the position or the size change.
        /// </summary>
        public event VKeyPropertyEventHandler KeyPropertyChanged;

        internal VActualKeyLayout( VKeyLayout kl, VKeyboardMode mode )
        {
            _keyLayout = kl;
            _mode = new VKeyboardMode( mode.ToString() );
            _visible = true;
        }

        /// <summary>
        /// Left of the key.
        /// </summary>
        public int X
        {
            get { return _x; }
            set { _x = value; OnKeyPropertyChanged(); }
        }

        /// <summary>
        /// Top of the key.
        /// </summary>
        public int Y
        {
            get { return _y; }
            set { _y = value; OnKeyPropertyChanged(); }
        }

        /// <summary>
        /// Width of the key.
        /// </summary>
        public int W
        {
            get { return _w; }
            set { _w = value; OnKeyPropertyChanged(); }
        }

        /// <summary>
        /// Height of the key.
        /// </summary>
        public int H
        {
            get { return _h; }
            set { _h = value; OnKeyPropertyChanged(); }
        }

        /// <summary>
        /// Sets position and size in one step.
        /// </summary>
        public void SetProperties( int x, int y, int w, int h )
        {
            _x = x;
            _y = y;
            _w = w;
            _h = h;
            OnKeyPropertyChanged();
        }

        /// <summary>
        /// Whether the key is shown. True by default.
        /// </summary>
        public bool Visible { get { return _visible; } }

        /// <summary>
        /// The mode as a string, <see cref="String.Empty"/> for the default layout.
        /// </summary>
        public string Mode { get { return _mode.ToString(); } }

        /// <summary>
        /// The key layout holding this actual layout.
        /// </summary>
        public VKeyLayout VKeyLayout
        {
            get { return _keyLayout; }
            internal set { _keyLayout = value; }
        }

        /// <summary>
        /// Same as <see cref="VKeyLayout"/>.
        /// </summary>
        public VKeyLayout Holder { get { return _keyLayout; } }

        /// <summary>
        /// The key, null when the key layout is not in a zone.
        /// </summary>
        public VKey VKey { get { return _keyLayout != null ? _keyLayout.VKey : null; } }

        /// <summary>
        /// The actual key of the same mode, null when the key has none.
        /// </summary>
        public VActualKey ActualKey { get { return VKey != null ? VKey.Find( _mode ) : null; } }

        void OnKeyPropertyChanged()
        {
            VKeyPropertyEventArgs e = new VKeyPropertyEventArgs( VKey, "layout" );
            if( KeyPropertyChanged != null ) KeyPropertyChanged( this, e );
            _keyLayout.OnKeyPropertyChanged( e );
        }

        internal void OnRenameMode( string previousMode, string newMode )
        {
            _mode.Replace( previousMode, newMode );
        }

        internal override void Write( XmlWriter w, SharedDictionaryWriter dicWriter )
        {
            w.WriteStartElement( "ActualKeyLayout" );
            w.WriteAttributeString( "Mode", Mode );
            w.WriteAttributeString( "X", XmlConvert.ToString( _x ) );
            w.WriteAttributeString( "Y", XmlConvert.ToString( _y ) );
            w.WriteAttributeString( "W", XmlConvert.ToString( _w ) );
            w.WriteAttributeString( "H", XmlConvert.ToString( _h ) );
            w.WriteAttributeString( "Visible", XmlConvert.ToString( _visible ) );
            dicWriter.WritePluginData( w, this );
            // Empty unless plugin data was written.
            w.WriteEndElement();
        }

        internal override bool Read( XmlReader r, SharedDictionaryReader dicReader )
        {
            Debug.Assert( r.Name == "ActualKeyLayout" );
            _x = XmlConvert.ToInt32( r.GetAttribute( "X" ) );
            _y = XmlConvert.ToInt32( r.GetAttribute( "Y" ) );
            _w = XmlConvert.ToInt32( r.GetAttribute( "W" ) );
            _h = XmlConvert.ToInt32( r.GetAttribute( "H" ) );
            string visible = r.GetAttribute( "Visible" );
            _visible = visible == null || XmlConvert.ToBoolean( visible );
            if( !r.IsEmptyElement )
            {
                r.Read();
                dicReader.ReadPluginData( r, this );
            }
            r.Read();
            return true;
        }
    }
}
