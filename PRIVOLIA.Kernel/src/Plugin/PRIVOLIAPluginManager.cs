/*
 * Owns the plugin stubs, decides which ones are runnable, and drives their start, stop and
 * rewiring when the plugin info layer changes. The info layer discovers plugins and raises events
 * that this manager forwards to its own subscribers. PluginsInfoLayerChanged then syncs the stub
 * dictionaries with the layer: it tears down lives that are no longer runnable, creates new ones,
 * loads configuration and initializes. Stubs are only ever added to _plugins, while
 * _runnablePlugins holds those with a live, and every service or live lookup goes through
 * _runnablePlugins. Start and stop batches are bracketed by StartStopEnter and StartStopLeave,
 * which share the _startStopCall depth counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIVOLIA.Kernel;

namespace PRIVOLIA.Kernel.Plugin
{
    internal class PRIVOLIAPluginManager : ICVKPluginManager
    {
        /// <summary>
        /// Delegate fields backing the three events below; add and remove change them under lock(
        /// this ), so concurrent subscriptions cannot lose a combine.
        /// </summary>
        private PluginDiscoveredEventHandler _pluginDiscovered;
        private EventHandler _dependencyPhasesBegin;
        private EventHandler _dependencyPhasesEnded;
        CVKContext _ctx;
        PRIVOLIAPluginInfoLayer _pluginInfoLayer;
        Dictionary<Guid, PRIVOLIAPluginStub> _plugins;
        Dictionary<Guid, PRIVOLIAPluginStub> _runnablePlugins;
        PRIVOLIACategoryManager _categoryManager;
        /// <summary>
        /// Nesting depth of start/stop work; a value above zero means a batch or a teardown is
        /// underway.
        /// </summary>
        int _startStopCall;
        /// <summary>
        /// Becomes true only after an AutoStart pass has finished every start without throwing.
        /// </summary>
        bool _hasRunOnce;

        public event PluginDiscoveredEventHandler PluginDiscovered
        {
            add
            {
                lock( this )
                {
                    _pluginDiscovered = (PluginDiscoveredEventHandler)Delegate.Combine( _pluginDiscovered, value );
                }
            }
            remove
            {
                lock( this )
                {
                    _pluginDiscovered = (PluginDiscoveredEventHandler)Delegate.Remove( _pluginDiscovered, value );
                }
            }
        }

        public event EventHandler PluginsDependencyPhasesBegin
        {
            add
            {
                lock( this )
                {
                    _dependencyPhasesBegin = (EventHandler)Delegate.Combine( _dependencyPhasesBegin, value );
                }
            }
            remove
            {
                lock( this )
                {
                    _dependencyPhasesBegin = (EventHandler)Delegate.Remove( _dependencyPhasesBegin, value );
                }
            }
        }

        public event EventHandler PluginsDependencyPhasesEnded
        {
            add
            {
                lock( this )
                {
                    _dependencyPhasesEnded = (EventHandler)Delegate.Combine( _dependencyPhasesEnded, value );
                }
            }
            remove
            {
                lock( this )
                {
                    _dependencyPhasesEnded = (EventHandler)Delegate.Remove( _dependencyPhasesEnded, value );
                }
            }
        }

        internal PRIVOLIAPluginManager( CVKContext ctx )
        {
            _ctx = ctx;
            _pluginInfoLayer = new PRIVOLIAPluginInfoLayer( this );
            _plugins = new Dictionary<Guid, PRIVOLIAPluginStub>();
            _runnablePlugins = new Dictionary<Guid, PRIVOLIAPluginStub>();
            // These handlers forward the info layer's events, keeping the layer as sender.
            _pluginInfoLayer.PluginDiscovered += new PluginDiscoveredEventHandler( _pluginInfoLayer_PluginDiscovered );
            _pluginInfoLayer.PluginsDependencyStarted += new EventHandler( _pluginInfoLayer_PluginsDependencyStarted );
            _pluginInfoLayer.PluginsDependencyEnded += new EventHandler( _pluginInfoLayer_PluginsDependencyEnded );
            _categoryManager = new PRIVOLIACategoryManager( this );
        }

        private void _pluginInfoLayer_PluginsDependencyEnded( object sender, EventArgs e )
        {
            // With no subscriber nothing is raised; otherwise the original sender and args are
            // passed on.
            if( _dependencyPhasesEnded != null )
            {
                _dependencyPhasesEnded( sender, e );
            }
        }

        private void _pluginInfoLayer_PluginsDependencyStarted( object sender, EventArgs e )
        {
            if( _dependencyPhasesBegin != null )
            {
                _dependencyPhasesBegin( sender, e );
            }
        }

        private void _pluginInfoLayer_PluginDiscovered( PluginDiscoveredEventArgs e )
        {
            if( _pluginDiscovered != null )
            {
                _pluginDiscovered( e );
            }
        }

        /// <summary>
        /// Looks in every stub, runnable or not; an unknown id throws KeyNotFoundException from the
        /// dictionary.
        /// </summary>
        public PRIVOLIAPluginStub this[Guid pluginID]
        {
            get
            {
                return _plugins[pluginID];
            }
        }

        internal CVKContext PRIVOLIAContext
        {
            get { return _ctx; }
        }

        ICVKConfigManager ICVKPluginManager.ConfigManager
        {
            get { return _pluginInfoLayer.ConfigManager; }
        }

        void ICVKPluginManager.DiscoverPlugins( System.IO.DirectoryInfo dir, bool recurse )
        {
            _pluginInfoLayer.Discover( dir, recurse );
        }

        /// <summary>
        /// This string overload skips a directory that does not exist, whereas the DirectoryInfo
        /// overload passes its argument to the info layer unchecked.
        /// </summary>
        void ICVKPluginManager.DiscoverPlugins( string dir, bool recurse )
        {
            System.IO.DirectoryInfo d = new System.IO.DirectoryInfo( dir );
            if( d.Exists ) _pluginInfoLayer.Discover( d, recurse );
        }

        void ICVKPluginManager.DiscoverPlugins( System.IO.FileInfo f )
        {
            _pluginInfoLayer.Discover( f );
        }

        void ICVKPluginManager.DiscoverPlugins( string fName )
        {
            System.IO.FileInfo f = new System.IO.FileInfo( fName );
            // A missing file is skipped silently, unlike the FileInfo overload.
            if( f.Exists ) _pluginInfoLayer.Discover( f );
        }

        void ICVKPluginManager.AutoStart( bool restart )
        {
            // Runs on the first call, or again whenever restart is true. Because _hasRunOnce is
            // set only after the loop completes, a DoStart that throws leaves it false, and the
            // next AutoStart( false ) runs the loop again.
            if( !_hasRunOnce || restart )
            {
                // With throwError true, this throws InvalidOperationException if called while
                // another start/stop batch is underway, for example from a plugin's own start
                // code.
                StartStopEnter( true );
                // The try/finally keeps the depth counter balanced when a DoStart throws.
                try
                {
                    // Starts every runnable plugin whose status is AutomaticStart.
                    foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
                    {
                        System.Diagnostics.Debug.Assert( s.LiveInternal != null );
                        if( s.Status == PRIVOLIAPluginStatus.AutomaticStart ) 
                        {
                            s.LiveInternal.DoStart();
                        }
                    }
                    // Checks that the starts left the counter at this call's own level, so the
                    // Leave below brings it back to zero.
                    System.Diagnostics.Debug.Assert( _startStopCall == 1 );
                    _hasRunOnce = true;
                }
                finally
                {
                    StartStopLeave();
                }
            }
        }

        /// <summary>
        /// Matches by runtime type: returns the first runnable stub with a live whose plugin is an
        /// instance of the service object's class. Returns null for a null service or when nothing
        /// matches.
        /// </summary>
        public PRIVOLIAPluginStub GetStubFor( ICVKService service )
        {
            if( service != null )
            {
                foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
                {
                    if( s.Live != null )
                        if( service.GetType().IsInstanceOfType( s.LiveInternal.Plugin ) )
                            return s;
                }
                System.Diagnostics.Debug.Assert( false, "An actived Service should always have a stub in the runnablePlugins" );
            }
            return null;
        }

        public ICollection<PRIVOLIAPluginStub> Plugins
        {
            get { return _plugins.Values; }
        }

        public ICollection<PRIVOLIAPluginStub> RunnablePlugins
        {
            get { return _runnablePlugins.Values; }
        }

        /// <summary>
        /// Guid.Empty as pluginID accepts editors of any plugin. t is tested as flags, so a stub is
        /// kept when its AvailableTypes shares at least one bit with t. Returns a new list, empty
        /// when nothing matches.
        /// </summary>
        public IList<PRIVOLIAPluginStub> GetEditorPlugins( PRIVOLIATypeDescriptor t, Guid pluginID )
        {
            List<PRIVOLIAPluginStub> l = new List<PRIVOLIAPluginStub>();
            foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
            {
                System.Diagnostics.Debug.Assert( s.LiveInternal != null );
                if( s.Info.EditorInfo != null 
                    && (pluginID == Guid.Empty || s.Info.EditorInfo.EditorOf == pluginID) 
                    && (s.Info.EditorInfo.AvailableTypes & t) != 0 )
                {
                    l.Add( s );
                }
            }
            return l;
        }

        public void StopAllPlugins()
        {
            // Throws if a batch is already underway. Stops every runnable plugin in one batch, so
            // the CheckRunningStatus pass in StartStopLeave runs once, after all stops.
            StartStopEnter( true );
            // The try/finally keeps the depth counter balanced when a DoStop throws.
            try
            {
                foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
                {
                    System.Diagnostics.Debug.Assert( s.LiveInternal != null );
                    s.LiveInternal.DoStop();
                }
            }
            finally
            {
                StartStopLeave();
            }
        }

        /// <summary>
        /// Returns false if one of the plugin has an invalid live.
        /// </summary>
        internal bool PluginsInfoLayerChanged()
        {
            // Stubs are only added here: a plugin that left the info layer keeps its stub in
            // _plugins.
            foreach( PRIVOLIAPluginInfoExtended info in _pluginInfoLayer.Existing )
            {
                PRIVOLIAPluginStub s;
                if( !_plugins.TryGetValue( info.Info.PluginID, out s ) )
                {
                    _plugins.Add( info.Info.PluginID, new PRIVOLIAPluginStub( this, info ) );
                }
            }
            // Skipped when nothing was runnable before, as on the first call.
            if( _runnablePlugins.Count > 0 )
            {
                // One or more Plugins were present before refresh (started or not).
                // We must stop and disconnect the plugins that are no longer runnable.
                _startStopCall++;
                // Two passes: every plugin leaving the runnable set is stopped before any of them
                // is disconnected from its users and services.
                foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
                {
                    if( _pluginInfoLayer.FindRunnable( s.PluginInfo.PluginID ) == null )
                    {
                        if( s.LiveInternal != null) s.LiveInternal.DoStop();
                    }
                }
                foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values )
                {
                    if( _pluginInfoLayer.FindRunnable( s.PluginInfo.PluginID ) == null )
                    {
                        if( s.LiveInternal != null )
                        {
                            s.LiveInternal.DisconectUsers();
                            s.LiveInternal.DisconectFromServices();
                            // Clearing the live keeps this stub out of _runnablePlugins when that
                            // dictionary is rebuilt below.
                            s.LiveInternal = null;
                        }
                    }

                }
                // Stubs that stay runnable keep their live and are added back below.
                _runnablePlugins.Clear();
                // The counter is moved directly rather than through StartStopEnter and
                // StartStopLeave. Raising it this way cannot throw when a batch is already
                // underway, and lowering it this way does not trigger the CheckRunningStatus pass.
                _startStopCall--;
            }
            // Setup the new Plugins. New Lives are created for appropriate plugins.
            bool error = false;
            // Every runnable stub is tried even after a failure, so each load error is recorded in
            // one call; on any failure the method returns false with _runnablePlugins left empty.
            foreach( PRIVOLIAPluginStub p in _plugins.Values )
            {
                if( _pluginInfoLayer.FindRunnable( p.PluginInfo.PluginID ) != null )
                {
                    // On failure the stored status keeps its other bits and gains LoadError; the
                    // assert expects a defined status not already flagged.
                    if( !p.EnsureLive() )
                    {
                        PRIVOLIAPluginStatus st = _pluginInfoLayer.GetPluginStatus( p.PluginInfo );
                        System.Diagnostics.Debug.Assert( st != PRIVOLIAPluginStatus.Undefined && (st & PRIVOLIAPluginStatus.LoadError) == 0 );
                        _pluginInfoLayer.ConfigManager.SetPluginStatus( p.PluginInfo.PluginID, st | PRIVOLIAPluginStatus.LoadError );
                        error = true;
                    }
                }
            }
            // If an error has occured, stops here.
            if( error ) return false;

            // Now updates the list of runnable plugins.
            foreach( PRIVOLIAPluginStub p in _plugins.Values )
            {
                // Rebuilt from every stub that holds a live, keyed by plugin id.
                if( p.LiveInternal != null ) _runnablePlugins.Add( p.Info.Info.PluginID, p );
            }
            // Loads the configuration for the plugins...
            _pluginInfoLayer.ConfigManager.EnsureUserAndMachineConfigurationLoaded();
            // Order: configuration is loaded and the context notified of the new runnable set
            // before any plugin's Initialize runs.
            _ctx.OnRunnablePluginsChanged();

            // Last step: calls the initialization step.
            foreach( PRIVOLIAPluginStub p in _runnablePlugins.Values )
            {
                System.Diagnostics.Debug.Assert( p.LiveInternal != null );
                p.LiveInternal.Initialize();
            }
            return true;
        }


        /// <summary>
        /// Gets the ConfigManager.
        /// </summary>
        internal PRIVOLIAConfigManager ConfigManager
        {
            get { return _pluginInfoLayer.ConfigManager; }
        }

        /// <summary>
        /// Gets the plugin info layer.
        /// </summary>
        internal PRIVOLIAPluginInfoLayer PluginInfoLayer
        {
            get { return _pluginInfoLayer; }
        }

        /// <summary>
        /// Null when no plugin implements the service or when its implementer is not runnable.
        /// </summary>
        internal PRIVOLIALivePlugin GetService( System.Type t )
        {
            return FindLivePlugin( _pluginInfoLayer.GetServiceImplementation( t ) );
        }

        internal PRIVOLIALivePlugin GetService( string serviceAssemblyQualifiedName )
        {
            return FindLivePlugin( _pluginInfoLayer.GetServiceImplementation( serviceAssemblyQualifiedName ) );
        }

        /// <summary>
        /// Consults only _runnablePlugins, so a stub that exists but is not runnable gives null, as
        /// does a null impl.
        /// </summary>
        internal PRIVOLIALivePlugin FindLivePlugin( PRIVOLIAPluginInfoExtended impl )
        {
            if( impl == null ) return null;
            PRIVOLIAPluginStub s;
            return _runnablePlugins.TryGetValue( impl.Info.PluginID, out s ) ? s.LiveInternal : null;
        }

        internal PRIVOLIALivePlugin FindLivePlugin( Guid pluginId )
        {
            PRIVOLIAPluginStub s;
            return _runnablePlugins.TryGetValue( pluginId, out s ) ? s.LiveInternal : null;
        }

        internal bool StartStopHandling
        {
            // True while an AutoStart or StopAllPlugins batch or the teardown in
            // PluginsInfoLayerChanged is in progress.
            get { return _startStopCall > 0; }
        }

        /// <summary>
        /// With throwError false the call nests inside a running batch. With true, nesting throws
        /// before the counter moves.
        /// </summary>
        internal void StartStopEnter( bool throwError )
        {
            if( throwError && _startStopCall > 0 )
                throw new InvalidOperationException( "Start or Stop must not be called." );
            ++_startStopCall;
        }

        internal void StartStopLeave()
        {
            // A Leave with the counter already at zero does nothing. Only the call that brings the
            // counter from 1 to 0 runs the pass, so Enter, Enter, Leave, Leave runs it once.
            if( _startStopCall > 0 )
                if( --_startStopCall == 0 )
                {
                    // Notifies each PRIVOLIAPluginStub that it can handle events.
                    foreach( PRIVOLIAPluginStub s in _runnablePlugins.Values ) s.CheckRunningStatus();
                }
        }

        public ICVKCategoryManager CategoryManager
        {
            get { return _categoryManager; }
        }
}
}
