using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Live instance of a runnable plugin: holds the plugin object, sets its proxy and services,
    /// starts and stops it. It is the proxy of the plugin and, for its editors, the edited proxy.
    /// </summary>
    internal class PRIVOLIALivePlugin : ICVKLivePlugin, ICVKLiveEditedPluginProxy, ICVKLiveEdition
    {
        PRIVOLIAPluginStub _stub;
        object _plugin;
        bool _isRunning;
        PluginConfigAccessor _config;
        /// <summary>
        /// Values last set to the [Service] properties of the plugin, by property name.
        /// </summary>
        Dictionary<string, object> _services;

        /// <summary>
        /// Creates the plugin object (public parameterless constructor); throws if it cannot.
        /// </summary>
        internal PRIVOLIALivePlugin( PRIVOLIAPluginStub stub )
        {
            _stub = stub;
            _plugin = Activator.CreateInstance( stub.InfoExtended.ResolvedType );
            _config = new PluginConfigAccessor( stub.Manager, stub.PluginInfo.PluginID );
            _services = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the plugin object.
        /// </summary>
        internal object Plugin
        {
            get { return _plugin; }
        }

        /// <summary>
        /// Gets the edition facet, null if the plugin is not an editor.
        /// </summary>
        internal ICVKLiveEdition Edition
        {
            get { return _stub.Info.EditorInfo != null ? this : null; }
        }

        /// <summary>
        /// Sets the proxy, the edited proxy and the services of the plugin. Called after each change
        /// of the runnable plugins: only what changed is set again.
        /// </summary>
        internal void Initialize()
        {
            PRIVOLIAPluginManager m = _stub.Manager;
            CVKPluginBase pluginBase = _plugin as CVKPluginBase;
            if( pluginBase != null && pluginBase.Proxy != this ) pluginBase.Proxy = this;
            CVKPluginEditorBase editor = _plugin as CVKPluginEditorBase;
            if( editor != null ) editor.EditedProxy = m.FindLivePlugin( _stub.Info.EditorInfo.EditorOf );
            foreach( PRIVOLIAPluginInfoExtended.OtherPluginInfo o in _stub.InfoExtended.OtherPlugins )
            {
                PRIVOLIALivePlugin service = m.GetService( o.AssemblyQualifiedPropertyTypeName );
                SetService( o.PropertyName, service != null ? service.Plugin : null );
            }
        }

        void SetService( string propertyName, object value )
        {
            object current;
            _services.TryGetValue( propertyName, out current );
            if( current != value )
            {
                _plugin.GetType().GetProperty( propertyName ).SetValue( _plugin, value, null );
                _services[propertyName] = value;
            }
        }

        /// <summary>
        /// Starts the required plugins, then the optional ones, then this one. Does nothing if it runs.
        /// </summary>
        internal void DoStart()
        {
            if( _isRunning ) return;
            PRIVOLIAPluginManager m = _stub.Manager;
            foreach( PRIVOLIAPluginInfoExtended r in _stub.InfoExtended.RunningRequired ) m.FindLivePlugin( r ).DoStart();
            foreach( PRIVOLIAPluginInfoExtended o in _stub.InfoExtended.RunningOptional )
            {
                PRIVOLIALivePlugin l = m.FindLivePlugin( o );
                if( l != null ) l.DoStart();
            }
            ((ICVKPlugin)_plugin).Start();
            _isRunning = true;
            _stub._runningStatusChanged = true;
        }

        /// <summary>
        /// Stops the plugins that require this one, then this one. Does nothing if it does not run.
        /// </summary>
        internal void DoStop()
        {
            if( !_isRunning ) return;
            PRIVOLIAPluginManager m = _stub.Manager;
            // StopRequired is null once the plugin is no longer runnable; the plugins that required
            // it are then no longer runnable either and are stopped by the manager.
            if( _stub.InfoExtended.StopRequired != null )
            {
                foreach( PRIVOLIAPluginInfoExtended s in _stub.InfoExtended.StopRequired )
                {
                    PRIVOLIALivePlugin l = m.FindLivePlugin( s );
                    if( l != null ) l.DoStop();
                }
            }
            ((ICVKPlugin)_plugin).Stop();
            _isRunning = false;
            _stub._runningStatusChanged = true;
        }

        internal void Stop()
        {
            _stub.Manager.StartStopEnter( false );
            DoStop();
            _stub.Manager.StartStopLeave();
        }

        /// <summary>
        /// Sets to null the [Service] properties of the other plugins that hold this plugin.
        /// </summary>
        internal void DisconectUsers()
        {
            foreach( PRIVOLIAPluginStub s in _stub.Manager.RunnablePlugins )
            {
                PRIVOLIALivePlugin l = s.LiveInternal;
                if( l == null || l == this ) continue;
                foreach( KeyValuePair<string, object> kv in new List<KeyValuePair<string, object>>( l._services ) )
                {
                    if( kv.Value == _plugin ) l.SetService( kv.Key, null );
                }
            }
        }

        /// <summary>
        /// Sets to null the [Service] properties of this plugin.
        /// </summary>
        internal void DisconectFromServices()
        {
            foreach( string p in new List<string>( _services.Keys ) ) SetService( p, null );
        }

        public ICVKPluginConfigAccessor Config
        {
            get { return _config; }
        }

        public CVKContext CVKContext
        {
            get { return _stub.Manager.PRIVOLIAContext; }
        }

        public CVKContext PRIVOLIAContext
        {
            get { return _stub.Manager.PRIVOLIAContext; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
        }

        public ICVKPluginInfo PluginInfo
        {
            get { return _stub.PluginInfo; }
        }

        public PRIVOLIAPluginStub Stub
        {
            get { return _stub; }
        }

        public object Instance
        {
            get { return _plugin; }
        }

        public string StoragePath
        {
            get
            {
                string path = CVKContext.PluginStoragePath + _stub.PluginInfo.PluginID.ToString() + Path.DirectorySeparatorChar;
                Directory.CreateDirectory( path );
                return path;
            }
        }

        Panel ICVKLiveEdition.CreatePanel( PRIVOLIATypeDescriptor type, object o )
        {
            return ((CVKPluginEditorBase)_plugin).CreatePanel( type, o );
        }
    }
}
