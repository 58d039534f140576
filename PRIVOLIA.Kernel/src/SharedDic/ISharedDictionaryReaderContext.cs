using System;
using System.Collections.Generic;

namespace PRIVOLIA.SharedDic
{
    /// <summary>
    /// Tells a <see cref="SharedDictionaryReader"/> which plugin data to read.
    /// </summary>
    public interface ISharedDictionaryReaderContext
    {
        /// <summary>
        /// True to keep the data of this plugin as a <see cref="SkippedFragments">skipped fragment</see> instead of reading it.
        /// </summary>
        bool SkipPluginConfig( Guid pluginID );

        /// <summary>
        /// Called with the values read for a plugin and an object, before they are stored.
        /// </summary>
        /// <returns>The values to store, or null to store nothing.</returns>
        XmlReadElementObjectInfo FilterInfo( object o, Guid pluginID, XmlReadElementObjectInfo info );
    }

    /// <summary>
    /// The values read from the data element of one plugin for one object.
    /// </summary>
    public class XmlReadElementObjectInfo
    {
        internal XmlReadElementObjectInfo( IDictionary<string, object> values )
        {
            Values = values;
        }

        /// <summary>
        /// Values by key.
        /// </summary>
        public IDictionary<string, object> Values { get; private set; }
    }
}
