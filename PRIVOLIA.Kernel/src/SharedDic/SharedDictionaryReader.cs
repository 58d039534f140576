using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PRIVOLIA.SharedDic
{
    /// <summary>
    /// Reads plugin data elements into a <see cref="SharedDictionary"/>. The data of plugins that the
    /// context tells to skip goes to the <see cref="SkippedFragments"/> as XML.
    /// Format: <c>&lt;PluginData&gt;&lt;Plugin Guid="{...}"&gt;&lt;Data Key="k" Type="System.Int32"&gt;12&lt;/Data&gt;...&lt;/Plugin&gt;...&lt;/PluginData&gt;</c>.
    /// </summary>
    public class SharedDictionaryReader
    {
        SharedDictionary _dic;
        SkippedFragments _fragments;
        ISharedDictionaryReaderContext _ctx;

        public SharedDictionaryReader( SharedDictionary dic, SkippedFragments fragments, ISharedDictionaryReaderContext ctx )
        {
            _dic = dic;
            _fragments = fragments;
            _ctx = ctx;
        }

        /// <summary>
        /// Gets the dictionary that receives the values.
        /// </summary>
        public SharedDictionary SharedDictionary
        {
            get { return _dic; }
        }

        /// <summary>
        /// Gets the fragments that receive the data of skipped plugins.
        /// </summary>
        public SkippedFragments Fragments
        {
            get { return _fragments; }
        }

        /// <summary>
        /// Gets new settings for the XmlReader: whitespace and comments are ignored.
        /// </summary>
        public XmlReaderSettings StandardReaderSettings
        {
            get
            {
                XmlReaderSettings s = new XmlReaderSettings();
                s.IgnoreWhitespace = true;
                s.IgnoreComments = true;
                return s;
            }
        }

        /// <summary>
        /// Reads the plugin data of <paramref name="o"/> when the reader is on a PluginData element
        /// and moves past it; does nothing otherwise.
        /// </summary>
        public void ReadPluginData( XmlReader r, object o )
        {
            if( !r.IsStartElement( "PluginData" ) ) return;
            if( r.IsEmptyElement )
            {
                r.Read();
                return;
            }
            r.Read();
            while( r.IsStartElement( "Plugin" ) )
            {
                Guid pluginID = new Guid( r.GetAttribute( "Guid" ) );
                if( _ctx.SkipPluginConfig( pluginID ) ) _fragments.Add( o, pluginID, r.ReadOuterXml() );
                else ReadPlugin( r, o, pluginID );
            }
            r.ReadEndElement();
        }

        /// <summary>
        /// Reads the skipped fragments of the plugins that are no longer skipped into the dictionary
        /// and removes them from the fragments.
        /// </summary>
        public void UpdateFromSkippedFragments()
        {
            foreach( KeyValuePair<object, Dictionary<Guid, string>> objectFragments in _fragments.Fragments )
            {
                List<Guid> done = new List<Guid>();
                foreach( KeyValuePair<Guid, string> f in objectFragments.Value )
                {
                    if( _ctx.SkipPluginConfig( f.Key ) ) continue;
                    using( XmlReader r = XmlReader.Create( new StringReader( f.Value ), StandardReaderSettings ) )
                    {
                        r.MoveToContent();
                        ReadPlugin( r, objectFragments.Key, f.Key );
                    }
                    done.Add( f.Key );
                }
                foreach( Guid g in done ) objectFragments.Value.Remove( g );
            }
        }

        /// <summary>
        /// Reads one Plugin element (the reader is on it) and moves past it.
        /// </summary>
        void ReadPlugin( XmlReader r, object o, Guid pluginID )
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if( r.IsEmptyElement ) r.Read();
            else
            {
                r.Read();
                while( r.IsStartElement( "Data" ) )
                {
                    string key = r.GetAttribute( "Key" );
                    Type t = ResolveType( r.GetAttribute( "Type" ) );
                    string text = r.ReadElementContentAsString();
                    // A value whose type cannot be found is dropped.
                    if( t != null ) values[key] = SharedDictionary.FromText( t, text );
                }
                r.ReadEndElement();
            }
            XmlReadElementObjectInfo info = _ctx.FilterInfo( o, pluginID, new XmlReadElementObjectInfo( values ) );
            if( info != null && info.Values.Count > 0 )
            {
                Dictionary<string, object> target = _dic.Find( o, pluginID, true );
                foreach( KeyValuePair<string, object> kv in info.Values ) target[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// Types of plugin assemblies are found through the context when it is an <see cref="ISimpleTypeFinder"/>.
        /// </summary>
        Type ResolveType( string typeName )
        {
            ISimpleTypeFinder f = _ctx as ISimpleTypeFinder;
            return f != null ? f.ResolveType( typeName, false ) : Type.GetType( typeName, false );
        }
    }
}
