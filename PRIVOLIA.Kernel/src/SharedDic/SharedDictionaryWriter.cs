using System;
using System.Collections.Generic;
using System.Xml;

namespace PRIVOLIA.SharedDic
{
    /// <summary>
    /// Writes the plugin data of objects from a <see cref="SharedDictionary"/>, and the
    /// <see cref="SkippedFragments"/> of these objects unchanged (format: see <see cref="SharedDictionaryReader"/>).
    /// </summary>
    public class SharedDictionaryWriter
    {
        SharedDictionary _dic;
        SkippedFragments _fragments;

        public SharedDictionaryWriter( SharedDictionary dic, SkippedFragments fragments )
        {
            _dic = dic;
            _fragments = fragments;
        }

        /// <summary>
        /// Gets new settings for the XmlWriter (indented).
        /// </summary>
        public XmlWriterSettings StandardWriterSettings
        {
            get
            {
                XmlWriterSettings s = new XmlWriterSettings();
                s.Indent = true;
                return s;
            }
        }

        /// <summary>
        /// Writes one PluginData element with the data of <paramref name="o"/>; writes nothing when
        /// the object has no data.
        /// </summary>
        public void WritePluginData( XmlWriter w, object o )
        {
            Dictionary<Guid, Dictionary<string, object>> plugins = _dic.Find( o );
            Dictionary<Guid, string> fragments = _fragments.Find( o );
            bool any = fragments != null && fragments.Count > 0;
            if( plugins != null ) foreach( Dictionary<string, object> values in plugins.Values ) if( values.Count > 0 ) any = true;
            if( !any ) return;

            w.WriteStartElement( "PluginData" );
            if( plugins != null )
            {
                foreach( KeyValuePair<Guid, Dictionary<string, object>> p in plugins )
                {
                    if( p.Value.Count == 0 ) continue;
                    w.WriteStartElement( "Plugin" );
                    w.WriteAttributeString( "Guid", p.Key.ToString( "B" ) );
                    foreach( KeyValuePair<string, object> kv in p.Value )
                    {
                        string text;
                        // A value that cannot be turned into text (e.g. a standard Cursor under Mono)
                        // is left out.
                        try { text = SharedDictionary.ToText( kv.Value ); }
                        catch( Exception ) { continue; }
                        w.WriteStartElement( "Data" );
                        w.WriteAttributeString( "Key", kv.Key );
                        w.WriteAttributeString( "Type", SharedDictionary.TypeName( kv.Value.GetType() ) );
                        w.WriteString( text );
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
            }
            if( fragments != null ) foreach( string f in fragments.Values ) w.WriteRaw( f );
            w.WriteEndElement();
        }
    }
}
