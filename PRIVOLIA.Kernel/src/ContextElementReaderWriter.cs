using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using C=PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Wraps an xml content as an input string (StringReader) and provides bulk high level access on its content.
    /// </summary>
    public class ContextElementReader : IDisposable
    {
        /// <summary>
        /// Reads through a shared dictionary reader that takes the skipped fragments and the plugin
        /// info layer, so plugin configuration is filtered by the runnable set when elements are
        /// read.
        /// </summary>
        C.SharedDictionaryReader _dicReader;
        System.IO.StringReader _sr;
        XmlReader _xr;
        string _curElement;

        private ContextElementReader( CVKContext ctx, string xContent )
        {
            _dicReader = new C.SharedDictionaryReader( ctx._pluginManager.ConfigManager.SharedDictionary, ctx._skippedFragments, ctx._pluginManager.PluginInfoLayer );
            _sr = new System.IO.StringReader( xContent );
            _xr = System.Xml.XmlReader.Create( _sr, _dicReader.StandardReaderSettings );
            // The content must have a "PRIVOLIAElements" root; ReadStartElement throws on any other
            // root, and afterwards the reader stands on that root's first child at depth 1.
            _xr.MoveToContent();
            _xr.ReadStartElement( "PRIVOLIAElements" );
        }

        internal static ContextElementReader Create( CVKContext ctx, string xContent )
        {
            return new ContextElementReader( ctx, xContent );
        }

        /// <summary>
        /// Gets the type of the xml content.
        /// It may be a context, a keyboard, a digital keyboard or a keyboard zone.
        /// </summary>
        /// <param name="xContent">Xml content.</param>
        /// <returns>The xml content type as a string.
        /// It may return null if the xml content is not valid.</returns>
        public static string GetElementType( string xContent )
        {
            // A null input is read as empty text, so the reader fails and null is returned instead
            // of throwing ArgumentNullException.
            if( xContent == null ) xContent = String.Empty;
            string elementType;
            using( System.IO.StringReader sr = new System.IO.StringReader( xContent ) )
            using( XmlReader xr = XmlReader.Create( sr ) )
            {
                try
                {
                    xr.MoveToContent();
                    elementType = xr.GetAttribute( "Type" );
                }
                catch( Exception )
                {
                    return null;
                }
            }
            return elementType;
        }

        internal void Read( XmlContextSerializable cObject )
        {
            cObject.Read( _xr, _dicReader );
        }

        internal String ReadComment( string cName )
        {
            string valueCom = _xr.GetAttribute( cName );
            _xr.Read();
            return valueCom;
        }

        /// <summary>
        /// Skips forward until a "Comment" start element is found. It returns null once the reader
        /// climbs back to depth 0, which means the root's children have run out.
        /// </summary>
        internal String ReadNextComment( string cName )
        {
            while( !_xr.IsStartElement( "Comment" ) )
            {
                _xr.Read();
                if( _xr.Depth == 0 )
                {
                    return null;
                }
            }
            string valueCom = _xr.GetAttribute( cName );
            _xr.Read();
            return valueCom;
        }

        /// <summary>
        /// Always advances at least one node, then stops at the next node at depth 1, which is
        /// a direct child of the root, or at the end of the input.
        /// </summary>
        internal void ReadToNextElement()
        {
            _xr.Read();
            while( _xr.Depth != 1 && !_xr.EOF ) _xr.Read();
        }
       
        /// <summary>
        /// True once the reader has left the root's children, either on the closing root tag or
        /// after it.
        /// </summary>
        internal bool End
        {
            get
            {
                return _xr.Depth == 0;
            }
        }

        public void Dispose()
        {
            if( _xr.ReadState != ReadState.Closed )
            {
                try
                {
                    _xr.Close();
                }
                catch
                {
                    // Hides the exception: we are in a Dispose.
                }
            }
        }

        public void ImportVKeyLayout( VKeyLayout kl, int indexTarget )
        {
            kl.Import( _xr, _dicReader, indexTarget );
        }
        
        /// <summary>
        /// A null mode list reads the key in full; otherwise only the given modes are imported into
        /// the existing key.
        /// </summary>
        public void ImportVKey( VKey k, IReadOnlyList<string> modes )
        {
            if( modes == null ) k.Read( _xr, _dicReader );
            else k.Import( _xr, _dicReader, modes );
        }
        
        public void ImportVKeyboardZone( VKeyboardZone kz, VKeyboard kb )
        {
            kz.Import( _xr, _dicReader, kb );
        }
        public void ImportVKeyboardLayoutZone( VKeyboardLayoutZone klz )
        {
            klz.Import( _xr, _dicReader, klz.Zone.Name );
        }
    }

    /// <summary>
    /// Wraps an xml content as an output string (StringWriter) and provides bulk high level access on its content.
    /// </summary>
    public class ContextElementWriter : IDisposable
    {
        C.SharedDictionaryWriter _dicWriter;
        System.IO.StringWriter _sw;
        XmlWriter _xw;

        /// <summary>
        /// The type passed here is written as the root's "Type" attribute, which is what
        /// GetElementType later reads back.
        /// </summary>
        private ContextElementWriter( CVKContext ctx, string type )
        {
            _dicWriter = new C.SharedDictionaryWriter( ctx._pluginManager.ConfigManager.SharedDictionary, ctx._skippedFragments );
            _sw = new System.IO.StringWriter();
            XmlWriterSettings s = _dicWriter.StandardWriterSettings;
            // The produced text is an embeddable fragment, so no XML declaration is written.
            s.OmitXmlDeclaration = true;
            _xw = XmlWriter.Create( _sw, s );

            _xw.WriteStartElement( "PRIVOLIAElements" );
            _xw.WriteAttributeString( "Type", type );
        }

        internal static ContextElementWriter Create( CVKContext ctx, string type )
        {
            return new ContextElementWriter( ctx, type );
        }

        internal void Write( XmlContextSerializable cObject )
        {
            if( cObject != null ) cObject.Write( _xw, _dicWriter );
        }

        internal void WriteComment( string cName, string cValue )
        {
            _xw.WriteStartElement( "Comment" );
            _xw.WriteAttributeString( cName, cValue );
            _xw.WriteEndElement();
        }

        internal string WriteFlush( XmlContextSerializable cObject )
        {
            Write( cObject );
            return Flush();
        }

        /// <summary>
        /// Closes the root element, so call it only once and write nothing afterwards. Use the
        /// returned string as the whole document.
        /// </summary>
        internal string Flush()
        {
            _xw.WriteEndElement();
            _xw.Flush();
            return _sw.ToString();
        }

        public void Dispose()
        {
            if( _xw.WriteState != WriteState.Closed )
            {
                try
                {
                    _xw.Close();
                }
                catch
                {
                    // Hides the exception: we are in a Dispose.
                }
            }
        }

    }
}
