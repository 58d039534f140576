using System;
using System.Collections.Generic;

namespace PRIVOLIA.SharedDic
{
    /// <summary>
    /// Keeps, per object and plugin, the XML of plugin data that was not read (the plugin was not
    /// runnable), so that it is written back unchanged.
    /// </summary>
    public class SkippedFragments
    {
        internal readonly Dictionary<object, Dictionary<Guid, string>> Fragments;

        public SkippedFragments()
        {
            Fragments = new Dictionary<object, Dictionary<Guid, string>>( SharedDictionary.ReferenceComparer.Default );
        }

        internal void Add( object o, Guid pluginID, string outerXml )
        {
            Dictionary<Guid, string> f;
            if( !Fragments.TryGetValue( o, out f ) )
            {
                f = new Dictionary<Guid, string>();
                Fragments.Add( o, f );
            }
            f[pluginID] = outerXml;
        }

        /// <summary>
        /// Gets the fragments of an object, or null when there are none.
        /// </summary>
        internal Dictionary<Guid, string> Find( object o )
        {
            Dictionary<Guid, string> f;
            return Fragments.TryGetValue( o, out f ) ? f : null;
        }
    }
}
