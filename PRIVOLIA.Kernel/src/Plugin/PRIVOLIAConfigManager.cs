using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Keeps the configuration: plugin statuses, the last context path and the plugins' user values
    /// (user file <see cref="CVKContext.UserConfigFullName"/>), machine values (<see cref="CVKContext.MachineConfigFullName"/>),
    /// and the dictionary of the context and its objects, which is read and written with the context.
    /// User file: <c>&lt;CVKUserConfig LastContextPath="..."&gt;&lt;PluginStatus Guid="{...}" Status="AutomaticStart"/&gt;...&lt;PluginData&gt;...&lt;/PluginData&gt;&lt;/CVKUserConfig&gt;</c>.
    /// Machine file: <c>&lt;CVKMachineConfig&gt;&lt;PluginData&gt;...&lt;/PluginData&gt;&lt;/CVKMachineConfig&gt;</c>.
    /// </summary>
    internal class PRIVOLIAConfigManager : ICVKConfigManager
    {
        PRIVOLIAPluginInfoLayer _layer;
        SharedDictionary _contextDic;
        SharedDictionary _userDic;
        SharedDictionary _machineDic;
        SkippedFragments _userFragments;
        SkippedFragments _machineFragments;
        Dictionary<Guid, PRIVOLIAPluginStatus> _statuses;
        string _lastContextPath;
        bool _userLoaded;
        bool _machineLoaded;
        object _machineKey;

        /// <summary>
        /// The object that holds the user values in the user dictionary.
        /// </summary>
        internal readonly object UserKey;

        internal PRIVOLIAConfigManager( PRIVOLIAPluginInfoLayer layer )
        {
            _layer = layer;
            _contextDic = new SharedDictionary();
            _userDic = new SharedDictionary();
            _machineDic = new SharedDictionary();
            _userFragments = new SkippedFragments();
            _machineFragments = new SkippedFragments();
            _statuses = new Dictionary<Guid, PRIVOLIAPluginStatus>();
            _machineKey = new object();
            UserKey = new object();
        }

        /// <summary>
        /// Gets or sets whether the context or its objects' plugin data changed since it was loaded.
        /// </summary>
        public bool IsContextConfigDirty
        {
            get { return _contextDic.IsDirty; }
            set { _contextDic.IsDirty = value; }
        }

        public bool IsUserConfigDirty
        {
            get { return _userDic.IsDirty; }
        }

        public bool IsMachineConfigDirty
        {
            get { return _machineDic.IsDirty; }
        }

        /// <summary>
        /// Gets the dictionary of the context and its objects.
        /// </summary>
        internal SharedDictionary SharedDictionary
        {
            get { return _contextDic; }
        }

        /// <summary>
        /// Gets the dictionary that holds the values of <paramref name="o"/>.
        /// </summary>
        internal SharedDictionary DictionaryFor( object o )
        {
            return o == UserKey ? _userDic : _contextDic;
        }

        /// <summary>
        /// Takes the dictionary read with a new context.
        /// </summary>
        internal void NewContextLoaded( SharedDictionary dic )
        {
            _contextDic = dic;
        }

        /// <summary>
        /// Gets or sets the path of the last loaded or saved context (kept in the user file).
        /// </summary>
        internal string LastContextPath
        {
            get
            {
                EnsureUserSystemLoaded();
                return _lastContextPath;
            }
            set
            {
                EnsureUserSystemLoaded();
                if( value != _lastContextPath )
                {
                    _lastContextPath = value;
                    _userDic.IsDirty = true;
                }
            }
        }

        internal PRIVOLIAPluginStatus GetPluginStatus( Guid pluginID, PRIVOLIAPluginStatus defaultStatus )
        {
            PRIVOLIAPluginStatus s;
            return _statuses.TryGetValue( pluginID, out s ) ? s : defaultStatus;
        }

        internal void SetPluginStatus( Guid pluginID, PRIVOLIAPluginStatus status )
        {
            _statuses[pluginID] = status;
            _userDic.IsDirty = true;
        }

        /// <summary>
        /// No service is disabled.
        /// </summary>
        internal bool IsServiceDisabled( string serviceAssemblyQualifiedName )
        {
            return false;
        }

        /// <summary>
        /// No provider is preferred: the first discovered one is used.
        /// </summary>
        internal PRIVOLIAPluginInfoExtended BestServiceProvider( Type service, PRIVOLIAPluginInfoExtended[] providers )
        {
            return null;
        }

        /// <summary>
        /// Reads the user file once. The data of plugins that are not runnable yet is kept as
        /// skipped fragments (see <see cref="EnsureUserAndMachineConfigurationLoaded"/>).
        /// </summary>
        internal void EnsureUserSystemLoaded()
        {
            if( _userLoaded ) return;
            _userLoaded = true;
            string path = CVKContext.UserConfigFullName;
            if( !File.Exists( path ) ) return;
            SharedDictionaryReader dicReader = new SharedDictionaryReader( _userDic, _userFragments, _layer );
            using( XmlReader r = XmlReader.Create( path, dicReader.StandardReaderSettings ) )
            {
                r.MoveToContent();
                _lastContextPath = r.GetAttribute( "LastContextPath" );
                r.ReadStartElement( "CVKUserConfig" );
                while( r.IsStartElement( "PluginStatus" ) )
                {
                    _statuses[new Guid( r.GetAttribute( "Guid" ) )] = (PRIVOLIAPluginStatus)Enum.Parse( typeof( PRIVOLIAPluginStatus ), r.GetAttribute( "Status" ) );
                    r.Read();
                }
                dicReader.ReadPluginData( r, UserKey );
            }
        }

        /// <summary>
        /// Reads the user and machine files once, then the data of the plugins that became runnable.
        /// </summary>
        internal void EnsureUserAndMachineConfigurationLoaded()
        {
            EnsureUserSystemLoaded();
            EnsureMachineLoaded();
            new SharedDictionaryReader( _userDic, _userFragments, _layer ).UpdateFromSkippedFragments();
            new SharedDictionaryReader( _machineDic, _machineFragments, _layer ).UpdateFromSkippedFragments();
        }

        void EnsureMachineLoaded()
        {
            if( _machineLoaded ) return;
            _machineLoaded = true;
            string path;
            // The machine folder cannot be created by every user (e.g. /usr/share under Linux):
            // there is then no machine configuration.
            try { path = CVKContext.MachineConfigFullName; }
            catch( Exception ) { return; }
            if( !File.Exists( path ) ) return;
            SharedDictionaryReader dicReader = new SharedDictionaryReader( _machineDic, _machineFragments, _layer );
            using( XmlReader r = XmlReader.Create( path, dicReader.StandardReaderSettings ) )
            {
                r.MoveToContent();
                r.ReadStartElement( "CVKMachineConfig" );
                dicReader.ReadPluginData( r, _machineKey );
            }
        }

        public void WriteUserConfig()
        {
            EnsureUserSystemLoaded();
            SharedDictionaryWriter dicWriter = new SharedDictionaryWriter( _userDic, _userFragments );
            using( XmlWriter w = XmlWriter.Create( CVKContext.UserConfigFullName, dicWriter.StandardWriterSettings ) )
            {
                w.WriteStartElement( "CVKUserConfig" );
                if( _lastContextPath != null ) w.WriteAttributeString( "LastContextPath", _lastContextPath );
                foreach( KeyValuePair<Guid, PRIVOLIAPluginStatus> s in _statuses )
                {
                    w.WriteStartElement( "PluginStatus" );
                    w.WriteAttributeString( "Guid", s.Key.ToString( "B" ) );
                    // Only the configuration is kept: a load error is tried again at the next start.
                    w.WriteAttributeString( "Status", (s.Value & PRIVOLIAPluginStatus.ConfigurationMask).ToString() );
                    w.WriteEndElement();
                }
                dicWriter.WritePluginData( w, UserKey );
                w.WriteFullEndElement();
            }
            _userDic.IsDirty = false;
        }

        public void WriteMachineConfig()
        {
            EnsureMachineLoaded();
            SharedDictionaryWriter dicWriter = new SharedDictionaryWriter( _machineDic, _machineFragments );
            using( XmlWriter w = XmlWriter.Create( CVKContext.MachineConfigFullName, dicWriter.StandardWriterSettings ) )
            {
                w.WriteStartElement( "CVKMachineConfig" );
                dicWriter.WritePluginData( w, _machineKey );
                w.WriteFullEndElement();
            }
            _machineDic.IsDirty = false;
        }
    }
}
