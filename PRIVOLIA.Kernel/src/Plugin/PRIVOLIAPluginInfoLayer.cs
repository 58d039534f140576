using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel.Plugin;
using System.IO;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Diagnostics;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Holds the plugins found in scanned assemblies. It keeps the highest version of each plugin
    /// ID, works out which plugins can run, and maps each service type to one provider.
    /// </summary>
    internal class PRIVOLIAPluginInfoLayer : PRIVOLIA.SharedDic.ISharedDictionaryReaderContext, PRIVOLIA.ISimpleTypeFinder
    {
        PRIVOLIAPluginManager _manager;
        System.Collections.Hashtable _assembliesProcessed;
        System.Collections.Hashtable _assembliesByName;
        PRIVOLIAConfigManager _config;
        List<PRIVOLIAPluginInfoExtended> _oldVersions;
        /// <summary>
        /// Holds the highest version of each discovered plugin ID, whether runnable or not.
        /// </summary>
        Dictionary<Guid, PRIVOLIAPluginInfoExtended> _existing;
        Dictionary<string, PRIVOLIAPluginInfoExtended[]> _existingServices;
        Dictionary<PRIVOLIATypeDescriptor, PRIVOLIAPluginInfoExtended[]> _existingEditors;
        List<PRIVOLIAPluginInfoExtended> _notRunnable;
        Dictionary<Guid, PRIVOLIAPluginInfoExtended> _runnable;
        Dictionary<string, PRIVOLIAPluginInfoExtended[]> _runnableServices;
        Dictionary<string, PRIVOLIAPluginInfoExtended> _serviceNameMap;
        Dictionary<Type, PRIVOLIAPluginInfoExtended> _serviceMap;
        Dictionary<PRIVOLIATypeDescriptor, PRIVOLIAPluginInfoExtended[]> _editorMap;
        internal event PluginDiscoveredEventHandler PluginDiscovered;
        internal event EventHandler PluginsDependencyStarted;
        internal event EventHandler PluginsDependencyEnded;
        int _discoverCount = 0;

        #region Initialization & Public Dependencies

        public PRIVOLIAPluginInfoLayer( PRIVOLIAPluginManager m )
        {
            _manager = m;
            _config = new PRIVOLIAConfigManager( this );
            _assembliesProcessed = new System.Collections.Hashtable();
            _assembliesByName = new System.Collections.Hashtable();
            _oldVersions = new List<PRIVOLIAPluginInfoExtended>();
            _existing = new Dictionary<Guid, PRIVOLIAPluginInfoExtended>();
            _existingServices = new Dictionary<string, PRIVOLIAPluginInfoExtended[]>();
            _existingEditors = new Dictionary<PRIVOLIATypeDescriptor, PRIVOLIAPluginInfoExtended[]>();
            _notRunnable = new List<PRIVOLIAPluginInfoExtended>();
            _runnable = new Dictionary<Guid, PRIVOLIAPluginInfoExtended>();
            _runnableServices = new Dictionary<string, PRIVOLIAPluginInfoExtended[]>();
            _serviceNameMap = new Dictionary<string, PRIVOLIAPluginInfoExtended>();
            _serviceMap = new Dictionary<Type, PRIVOLIAPluginInfoExtended>();
            _editorMap = new Dictionary<PRIVOLIATypeDescriptor, PRIVOLIAPluginInfoExtended[]>();
        }

        /// <summary>
        /// Gets the list of all old versions that have been discovered.
        /// </summary>
        public ICollection<PRIVOLIAPluginInfoExtended> OldVersions
        {
            get { return _oldVersions; }
        }

        /// <summary>
        /// Gets the list of all plugins that cannot be enabled.
        /// </summary>
        public ICollection<PRIVOLIAPluginInfoExtended> NotRunnable
        {
            get { return _notRunnable; }
        }

        /// <summary>
        /// Gets the list of all existing (runnable - <see cref="Runnable"/> - or not) plugins.
        /// </summary>
        public ICollection<PRIVOLIAPluginInfoExtended> Existing
        {
            get { return _existing.Values; }
        }

        /// <summary>
        /// Returns all runnable plugins that can edit a given object of type <paramref name="ct"/>.
        /// </summary>
        /// <param name="ct">Type of the object to edit.</param>
        /// <returns>Collection of plugin identifiers. Can be empty but not null.</returns>
        public ICollection<Guid> FindEditors( PRIVOLIATypeDescriptor ct )
        {
            List<PRIVOLIAPluginInfoExtended> editors = new List<PRIVOLIAPluginInfoExtended>();
            List<Guid> ids = new List<Guid>();
            // An unknown type gives an empty list rather than throwing KeyNotFoundException.
            if( _editorMap.ContainsKey( ct ) ) editors.AddRange( _editorMap[ct] );
            foreach( PRIVOLIAPluginInfoExtended p in editors ) 
            {
                ids.Add( p.Info.PluginID );
            }
            return ids;
        }

        /// <summary>
        /// Gets an existing plugin either it is runnable or not. 
        /// </summary>
        /// <param name="g">PluginID (GUID).</param>
        /// <returns>Null if not found.</returns>
        public PRIVOLIAPluginInfoExtended FindExisting( Guid g )
        {
            PRIVOLIAPluginInfoExtended r;
            return _existing.TryGetValue( g, out r ) ? r : null;
        }

        /// <summary>
        /// Gets the list of all runnable plugins (whatever their total runnability state).
        /// </summary>
        public ICollection<PRIVOLIAPluginInfoExtended> Runnable
        {
            get { return _runnable.Values; }
        }

        /// <summary>
        /// Gets a runnable plugin whatever its total runnability state. 
        /// </summary>
        /// <param name="g">PluginID (GUID).</param>
        /// <returns>Null if not found.</returns>
        public PRIVOLIAPluginInfoExtended FindRunnable( Guid g )
        {
            PRIVOLIAPluginInfoExtended r;
            return _runnable.TryGetValue( g, out r ) ? r : null;
        }

        /// <summary>
        /// Returns true if the plugin mapped by <paramref name="pluginID"/> is disabled or has a load error.
        /// If it is not found in <see cref="_existing"/> (it is newly discovered), it returns true.
        /// </summary>
        /// <param name="pluginID">ID of the plugin.</param>
        /// <returns>True if the the plugin is not enabled.</returns>
        public bool IsPluginDisabled( Guid pluginID )
        {
            PRIVOLIAPluginInfoExtended p;
            // A plugin counts as disabled when its status is exactly Disabled or it carries the
            // LoadError bit. Any other combination counts as enabled.
            if( _existing != null && _existing.TryGetValue( pluginID, out p ) )
            {
                PRIVOLIAPluginStatus state = GetPluginStatus( p.Info );
                return state == PRIVOLIAPluginStatus.Disabled || ((state & PRIVOLIAPluginStatus.LoadError) != 0);
            }
            return true;
        }

        /// <summary>
        /// Gets the plugin <see cref="PRIVOLIAPluginStatus"/> (Disabled, Manual or AutomaticStart - <see cref="PRIVOLIAPluginStatus.ConfigurationMask"/>)
        /// either form the <see cref="_config">configuration dictionary</see> or the <see cref="ICVKPluginInfo.DefaultPluginStatus"/>.
        /// </summary>
        /// <param name="p">Plugin info.</param>
        /// <returns>Plugin status.</returns>
        internal PRIVOLIAPluginStatus GetPluginStatus( ICVKPluginInfo p )
        {
            return _config.GetPluginStatus( p.PluginID, p.DefaultPluginStatus );
        }

        /// <summary>
        /// Changes the <see cref="PRIVOLIAPluginStatus"/> (Disabled, Manual or AutomaticStart - <see cref="PRIVOLIAPluginStatus.ConfigurationMask"/>) of a plugin.
        /// </summary>
        /// <param name="pluginID">ID of the plugin.</param>
        /// <param name="current">So far value.</param>
        /// <param name="newValue">New value.</param>
        internal void ChangePluginStatus( Guid pluginID, PRIVOLIAPluginStatus current, PRIVOLIAPluginStatus newValue )
        {
            Debug.Assert( current != newValue );
            _config.SetPluginStatus( pluginID, newValue );
            // Runnability is read after the new status is stored but before any recompute, so it
            // still reflects the previous state.
            bool wasRunnable = IsRunnablePlugin( pluginID );
            // Only a change across the runnable boundary triggers the full, costly recompute.
            bool nowEnabled = newValue == PRIVOLIAPluginStatus.AutomaticStart || newValue == PRIVOLIAPluginStatus.Manual;
            if( wasRunnable != nowEnabled )
            {
                RecomputeRunnables();
            }
       }

        /// <summary>
        /// Returns true if plugin <paramref name="p"/> is <see cref="Runnable"/>.
        /// </summary>
        /// <param name="p">Plugin's Guid.</param>
        /// <returns>True if this plugin is Runnable.</returns>
        public bool IsRunnablePlugin( Guid p )
        {
            return _runnable.ContainsKey( p );
        }

        /// <summary>
        /// Configuration belonging to plugins that are not runnable is skipped when the shared
        /// dictionary is read.
        /// </summary>
        bool PRIVOLIA.SharedDic.ISharedDictionaryReaderContext.SkipPluginConfig( Guid p )
        {
            return !_runnable.ContainsKey( p );
        }

        PRIVOLIA.SharedDic.XmlReadElementObjectInfo PRIVOLIA.SharedDic.ISharedDictionaryReaderContext.FilterInfo( object o, Guid pluginID, PRIVOLIA.SharedDic.XmlReadElementObjectInfo info )
        {
            return info;
        }

        /// <summary>
        /// Gets the plugin that should be used for a <see cref="ICVKService"/>.
        /// </summary>
        /// <param name="t">Type of the service.</param>
        /// <returns>Null if not found.</returns>
        public PRIVOLIAPluginInfoExtended GetServiceImplementation( Type t )
        {
            PRIVOLIAPluginInfoExtended p;
            return _serviceMap.TryGetValue( t, out p ) ? p : null;
        }

        /// <summary>
        /// Gets the plugin that should be used for a <see cref="ICVKService"/>.
        /// The service is identified by its <see cref="System.Type.AssemblyQualifiedName"/> 
        /// or <see cref="PRIVOLIAPluginManager.PRIVOLIAAssemblyQualifiedName"/>
        /// </summary>
        /// <param name="serviceAssemblyQualifiedName">Assembly qualified name of the service.</param>
        /// <returns>Null if not found.</returns>
        public PRIVOLIAPluginInfoExtended GetServiceImplementation( string serviceAssemblyQualifiedName )
        {
            PRIVOLIAPluginInfoExtended p;
            return _serviceNameMap.TryGetValue( serviceAssemblyQualifiedName, out p ) ? p : null;
        }

        /// <summary>
        /// Must be called for each new Discover.
        /// </summary>
        public void BeginDiscover() 
        { 
            ++_discoverCount; 
        }

        /// <summary>
        /// Discovers the content of a directory.
        /// </summary>
        /// <param name="dir">Directory.</param>
        /// <param name="recurse">True to recurse in sub directories.</param>
        public void Discover( DirectoryInfo dir, bool recurse )
        {
            BeginDiscover();
            try
            {
                if( recurse ) foreach( DirectoryInfo sub in dir.GetDirectories() ) Discover( sub, recurse );
                foreach( FileInfo dll in dir.GetFiles( "*.dll" ) ) Discover( dll );
            }
            finally
            {
                EndDiscover();
            }
        }

        /// <summary>
        /// Discovers a dll file.
        /// </summary>
        /// <param name="f">Dll FileInfo.</param>
        /// <returns>Dll info (may previously existing).</returns>
        public PRIVOLIAPluginAssemblyInfo Discover( FileInfo f )
        {
            // Assemblies are cached by full path. A second Discover of the same file returns the
            // cached info and triggers no recompute.
            PRIVOLIAPluginAssemblyInfo dll = (PRIVOLIAPluginAssemblyInfo)_assembliesProcessed[f.FullName];
            if( dll == null )
            {
                BeginDiscover();
                try
                {
                    dll = PRIVOLIAPluginAssemblyInfo.DoProcess( this, f );
                    // The info is cached even when loading failed, so a failing file is not
                    // reprocessed. Only assemblies that loaded are indexed by name.
                    _assembliesProcessed[f.FullName] = dll;
                    if( dll.LoadError == null )
                    {
                        _assembliesByName[dll.AssemblyFullName] = dll;
                        if( PluginDiscovered != null )
                        {
                            PluginDiscoveredEventArgs arg = new PluginDiscoveredEventArgs();
                            foreach( ICVKPluginInfoExtended p in dll.Plugins )
                            {
                                arg.Info = p;
                                PluginDiscovered( arg );
                            }
                        }
                    }
                }
                finally
                {
                    EndDiscover();
                }
            }
            return dll;
        }

        /// <summary>
        /// Must be called after <see cref="BeginDiscover"/> and when the Discover process is completed.
        /// </summary>
        public void EndDiscover()
        {
            // Calling EndDiscover more times than BeginDiscover throws. The dependency events are
            // raised without a null check, so they must have subscribers before the first
            // recompute.
            if( _discoverCount <= 0 ) throw new InvalidOperationException( "Begin/EndDiscover bad calls." );
            if( --_discoverCount == 0 )
            {
                PluginsDependencyStarted( this, EventArgs.Empty );
                RecomputeFromAssemblies();
                PluginsDependencyEnded( this, EventArgs.Empty );
            }
        }
        #endregion

        /// <summary>
        /// Gets the ConfigManager.
        /// </summary>
        internal PRIVOLIAConfigManager ConfigManager
        {
            get { return _config; }
        }

       #region Recompute

        /// <summary>
        /// Clears all existing dependencies - <see cref="_existing"/>, <see cref="_existingServices"/>, etc - (but the old versions) 
        /// and initializes the existing data from the <see cref="_assembliesProcessed">loaded dll informations</see>.
        /// </summary>
        private void RecomputeFromAssemblies()
        {
            _oldVersions.Clear();
            _existing.Clear();
            _existingServices.Clear();
            _existingEditors.Clear();

            PRIVOLIAPluginInfoExtended newP, p;
            PRIVOLIAPluginInfoExtended[] sA;
            foreach( PRIVOLIAPluginAssemblyInfo a in _assembliesProcessed.Values )
            {
                if( a.LoadError == null )
                {
                    foreach( PRIVOLIAPluginInfoExtended i in a.Plugins )
                    {
                        newP = i;
                        if( !_existing.TryGetValue( newP.Info.PluginID, out p ) ) _existing.Add( newP.Info.PluginID, newP );
                        else
                        {
                            // On a plugin ID clash, the higher version wins. With equal versions
                            // the plugin processed later replaces the earlier one, and the
                            // replaced one is listed as an old version.
                            if( p.Info.Version > newP.Info.Version )
                            {
                                _oldVersions.Add( newP );
                            }
                            else
                            {
                                _oldVersions.Add( p );
                                _existing[newP.Info.PluginID] = newP;
                            }
                        }
                    }
                }
            }
            foreach( PRIVOLIAPluginInfoExtended cur in _existing.Values )
            {
                newP = cur;
                foreach( PRIVOLIAPluginInfoExtended.ServiceInfo s in newP.Services )
                {
                    // Each service maps to the array of every existing plugin that declares it.
                    // The array grows by one slot per provider.
                    if( _existingServices.TryGetValue( s.AssemblyQualifiedInterfaceName, out sA ) )
                    {
                        Array.Resize<PRIVOLIAPluginInfoExtended>( ref sA, sA.Length + 1 );
                        sA[sA.Length - 1] = newP;
                        _existingServices[s.AssemblyQualifiedInterfaceName] = sA;
                    }
                    else _existingServices.Add( s.AssemblyQualifiedInterfaceName, new PRIVOLIAPluginInfoExtended[] { newP } );
                }
            }
            foreach( PRIVOLIAPluginInfoExtended cur in _existing.Values )
            {
                newP = cur;
                if( newP.EditorInfo != null )
                {
                    // A plugin is registered under every enum value whose bits are all set in
                    // AvailableTypes. A zero value such as None therefore always matches, and
                    // composite values like "all" match only when every bit they contain is
                    // present.
                    foreach( int b in Enum.GetValues( typeof( PRIVOLIATypeDescriptor ) ) )
                    {
                        if( ((int)newP.EditorInfo.AvailableTypes & b) == b )
                        {
                            if( _existingEditors.TryGetValue( (PRIVOLIATypeDescriptor)b, out sA ) )
                            {
                                Array.Resize<PRIVOLIAPluginInfoExtended>( ref sA, sA.Length + 1 );
                                sA[sA.Length - 1] = newP;
                                _existingEditors[(PRIVOLIATypeDescriptor)b] = sA;
                            }
                            else _existingEditors.Add( (PRIVOLIATypeDescriptor)b, new PRIVOLIAPluginInfoExtended[] { newP } );
                        }
                    }
                }
            }
            RecomputeRunnables();
        }

        /// <summary>
        /// Recomputes runnability of the current set of loaded plugins.
        /// </summary>
        private void RecomputeRunnables()
        {
            // Initializes all dependencies because during first and second steps, their status will change.
            foreach( PRIVOLIAPluginInfoExtended cur in _existing.Values )
            {
                // Dependency lists are reset first because the later steps rebuild them only for
                // plugins that stay runnable.
                cur.RunningRequired = null;
                cur.RunningOptional = null;
                cur.StopRequired = null;
            }

            _notRunnable.Clear();
            _runnable.Clear();
            
            //0 We eliminate all plugins whose there is a DependencyError in the discovery state.
            //================================================================================================
            // (This is a None attribute or we cannot load the type of the plugin.)
            foreach( KeyValuePair<Guid,PRIVOLIAPluginInfoExtended> kv in _existing )
            {
                bool allOthersAreOk = true;
                // Checks Load error & Dll reference errors.
                foreach( PRIVOLIAPluginInfoExtended.OtherPluginInfo oP in kv.Value.OtherPlugins ) if( oP.Error != null ) allOthersAreOk = false;
                if( allOthersAreOk )
	            {
                    _runnable.Add( kv.Key, kv.Value );
	            }
            }
            // 1) Load configuration files. we are sure that the user dictionary is up to date 
            //    with all known plugins we can use.
            // Information about (enabled) services are taken from the user dictionary.
            _config.EnsureUserSystemLoaded();
            _runnableServices.Clear();
            foreach( KeyValuePair<string, PRIVOLIAPluginInfoExtended[]> kv in _existingServices )
            {
                // Services are identified by their assembly qualified names.
                if( !_manager.ConfigManager.IsServiceDisabled( kv.Key ) )
                {
                    _runnableServices.Add( kv.Key, kv.Value );
                }
            }
            // The plugins eliminated at step 0 provide no service either, so that no runnable
            // plugin relies on them.
            foreach( KeyValuePair<Guid, PRIVOLIAPluginInfoExtended> kv in _existing )
            {
                if( !_runnable.ContainsKey( kv.Key ) ) HandleNotRunnablePlugin( kv.Value );
            }
            #region Main iteration
            // Must iterate until stability!
            bool stab = true;
            // The outer loop repeats the whole computation until the manager accepts the result
            // without reporting a change.
            while( stab )
            {
                stab = false;

                #region Handling of missing Service provider (Null -> NotRunnable) and Editor of RunnableServices map construction.
                // Goes up the dependencies tree until we can no longer find dependency or services.
                int nextFromNotRunnable = _notRunnable.Count;
                // To detect infinite loop.
                bool oneHasBeenRemoved;
                // Removing one plugin can remove the services other plugins need, so the pass
                // repeats until a full pass removes nothing.
                do 
                {
                    oneHasBeenRemoved = false;
                    foreach( PRIVOLIAPluginInfoExtended p in _runnable.Values )
                    {
                        PRIVOLIAPluginStatus state = GetPluginStatus( p.Info );
                        // A disabled or failed plugin is marked as not runnable here. It is taken
                        // out of _runnable only after the loop, so the collection is never changed
                        // while it is being enumerated.
                        if( state == PRIVOLIAPluginStatus.Disabled || (state & PRIVOLIAPluginStatus.LoadError) != 0 )
                        {
                            HandleNotRunnablePlugin( p );
                            oneHasBeenRemoved = true;
                        }
                        else
                        {
                            // Checks all dependencies Type Name.
                            foreach( PRIVOLIAPluginInfoExtended.OtherPluginInfo oP in p.OtherPlugins )
                            {
                                if( (oP.Requirements & PluginRequirements.MustExist) != 0 )
                                {
                                    // Profits to skip an IndexOf: use the complete type name.
                                    string serviceTypeName = oP.AssemblyQualifiedPropertyTypeName;
                                    // If the service is not available among runnables, we are not Runnable.
                                    if( !_runnableServices.ContainsKey( serviceTypeName ) )
                                    {
                                        HandleNotRunnablePlugin( p );
                                        oneHasBeenRemoved = true;
                                    }
                                }
                            }
                            if( p.EditorInfo != null )
                            {
                                PRIVOLIAPluginInfoExtended editedPlugin;
                                // An editor plugin stays runnable only if the plugin it edits is
                                // runnable too.
                                if( !_runnable.TryGetValue( p.EditorInfo.EditorOf, out editedPlugin ) )
                                {
                                    HandleNotRunnablePlugin( p );
                                    oneHasBeenRemoved = true;
                                }
                            }
                        }
                    }
                    Debug.Assert( oneHasBeenRemoved && nextFromNotRunnable < _notRunnable.Count || !oneHasBeenRemoved && nextFromNotRunnable == _notRunnable.Count,
                            "If a change occured, we have new not runnable plugins. If no change occured, _notRunnable.Count is not changed." );
                    #region Remove all NotRunnable from RunnableDic.
                    // nextFromNotRunnable remembers how far _notRunnable has already been removed
                    // from _runnable, so each pass removes only the newly added entries.
                    for( ; nextFromNotRunnable < _notRunnable.Count; ++nextFromNotRunnable )
                    {
                        _runnable.Remove( _notRunnable[nextFromNotRunnable].Info.PluginID );
                    } 
                    #endregion
                    // While something has been removed, we have to restart the removal check 
                    // because depencies may not be stables.
                } while( oneHasBeenRemoved );
                #endregion
                        
                #region Resolves Runnable and RunnableServices Type info

                // Resolves Runnable Type info.
                foreach( PRIVOLIAPluginInfoExtended plugInfo in _runnable.Values )
                {
                    if( plugInfo.ResolvedType == null )
                    {
                        plugInfo.ResolvedType = ResolveType( plugInfo.AssemblyQualifiedTypeName, true );
                    }
                }
                #endregion

                #region Services & Editors definitive map. (Services into their provider)
                _serviceMap.Clear();
                _serviceNameMap.Clear();
                foreach( KeyValuePair<string, PRIVOLIAPluginInfoExtended[]> kv in _runnableServices )
                {
                    Debug.Assert( kv.Value.Length > 0, "We do not keep empty arrays in the map." );
                    Type tService = ResolveType( kv.Key, true );
                    // When the configuration names no preferred provider, the first runnable
                    // provider in discovery order is used.
                    PRIVOLIAPluginInfoExtended best = _manager.ConfigManager.BestServiceProvider( tService, kv.Value );
                    if( best == null ) best = kv.Value[0];
                    _serviceMap[tService] = best;
                    _serviceNameMap[kv.Key] = best;
                }
                #endregion

                #region Computes Runnable Services dependencies (Must after the removal process).
                foreach( PRIVOLIAPluginInfoExtended p in _runnable.Values )
                {
                    p.ComputeRunningRequired();
                    p.ComputeRunningOptional();
                }
                #endregion

                #region Cleans _runnable from NotRunnable. Editors map definitive map
                _editorMap.Clear();
                foreach( PRIVOLIATypeDescriptor typeDescriptor in _existingEditors.Keys )
                {
                    List<PRIVOLIAPluginInfoExtended> editors = new List<PRIVOLIAPluginInfoExtended>();
                    PRIVOLIAPluginInfoExtended[] sA;
                    _existingEditors.TryGetValue( typeDescriptor, out sA );
                    foreach( PRIVOLIAPluginInfoExtended p in sA )
                    {
                        // An editor is exposed only when both the editor itself and the plugin it
                        // edits are still runnable.
                        if( _runnable.ContainsKey( p.Info.PluginID ) && _runnable.ContainsKey( p.EditorInfo.EditorOf ) )
                        {
                            editors.Add( p );
                        }
                    }
                    _editorMap.Add( typeDescriptor, editors.ToArray() );
                }
                #endregion

                #region Computes Stop Required
                // Builds the reverse of RunningRequired. Each plugin's StopRequired lists the
                // runnable plugins that require it, with duplicates removed.
                Dictionary<PRIVOLIAPluginInfoExtended, List<PRIVOLIAPluginInfoExtended>> revDepDic = new Dictionary<PRIVOLIAPluginInfoExtended, List<PRIVOLIAPluginInfoExtended>>();
                foreach( PRIVOLIAPluginInfoExtended p in _runnable.Values ) 
                {
                    revDepDic.Add( p, new List<PRIVOLIAPluginInfoExtended>() );
                }
                foreach( PRIVOLIAPluginInfoExtended p in _runnable.Values ) 
                {
                    foreach( PRIVOLIAPluginInfoExtended rev in p.RunningRequired )
                    {
                        List<PRIVOLIAPluginInfoExtended> owners = revDepDic[rev];
                        if( owners.IndexOf( p ) < 0 ) owners.Add( p );
                    }
                }
                foreach( KeyValuePair<PRIVOLIAPluginInfoExtended, List<PRIVOLIAPluginInfoExtended>> kv in revDepDic )
                {
                    kv.Key.StopRequired = kv.Value.ToArray();
                }
                #endregion

                // When the manager does not accept the new layer, the dependency lists are cleared
                // and the whole loop runs again.
                if( !_manager.PluginsInfoLayerChanged() )
                {
                    // Reset the lists of dependencies on stab since we recompute everything.
                    foreach( PRIVOLIAPluginInfoExtended cur in _runnable.Values )
                    {
                        cur.RunningRequired = null;
                        cur.RunningOptional = null;
                        cur.StopRequired = null;
                    }
                    // Force re-computation of Runnable (may have had optional services removed).
                    stab = true;
                }
            }
            #endregion
        }

        private void HandleNotRunnablePlugin( PRIVOLIAPluginInfoExtended p )
        {
            // A plugin is processed only once, so a second call does not try to remove its
            // services from _runnableServices again.
            if( _notRunnable.Contains( p ) ) return;
            _notRunnable.Add( p );
            PRIVOLIAPluginInfoExtended[] sA;
            // Removes it from _runnableServices.
            foreach( PRIVOLIAPluginInfoExtended.ServiceInfo s in p.Services )
            {
                // A service disabled in the configuration is not in the map at all.
                if( !_runnableServices.TryGetValue( s.AssemblyQualifiedInterfaceName, out sA ) ) continue;
                Debug.Assert( sA != null && sA.Length > 0, "The plugin p currently implements its services." );

                // When the plugin was the last provider of a service, the service entry is removed
                // entirely, so no empty arrays stay in the map.
                if( sA.Length == 1 )
                {
                    Debug.Assert( sA[0] == p, "The plugin p currently implements its services." );
                    _runnableServices.Remove( s.AssemblyQualifiedInterfaceName );
                }
                else
                {
                    // Otherwise a copy without the plugin replaces the array. For example, with
                    // [A, p, B] and index 1, this gives [A, B].
                    PRIVOLIAPluginInfoExtended[] newV = new PRIVOLIAPluginInfoExtended[sA.Length - 1];
                    int index = Array.IndexOf( sA, p );
                    Debug.Assert( index >= 0, "The plugin p currently implements its services." );
                    Array.Copy( sA, 0, newV, 0, index );
                    Array.Copy( sA, index + 1, newV, index, newV.Length - index );
                    _runnableServices[s.AssemblyQualifiedInterfaceName] = newV;
                }
            }
        }

        #endregion

        #region ResolveType

        /// <summary>
        /// Resolves a typename by searching into the given assembly.
        /// Assembly name must be the fully qualified name of the assembly.
        /// </summary>
        /// <param name="assemblyName">Fully qualified name of the assembly.</param>
        /// <param name="fullTypeName">Full name of the type (namespace and type name).</param>
        /// <param name="throwOnError">True to throw if any error occurs.</param>
        /// <returns>Null if not found (and throwOnError is false).</returns>
        public Type ResolveType( string assemblyName, string fullTypeName, bool throwOnError )
        {
            Type t = null;
            PRIVOLIAPluginAssemblyInfo a = (PRIVOLIAPluginAssemblyInfo)_assembliesByName[assemblyName];
            if( a != null )
            {
                try
                {
                    // Only assemblies that were discovered and loaded without error are searched,
                    // and they are loaded from their file path.
                    Assembly dll = Assembly.LoadFrom( a.FileName );
                    t = dll.GetType( fullTypeName, throwOnError );
                }
                catch( Exception )
                {
                    if( throwOnError ) throw;
                }
            }
            else if( throwOnError ) throw new ApplicationException( String.Format( "Unable to resolve type '{0}' in asembly '{1}'.", fullTypeName, assemblyName ) );
            return t;
        }

        /// <summary>
        /// Resolves an <a href="http://msdn.microsoft.com/en-us/library/system.type.assemblyqualifiedname.aspx">assembly qualified type name</a> by searching into the 
        /// plugin assemblies previously discovered.
        /// <para>Simple <see cref="Type.GetType(string,bool)"/> tries first to find the type and if it does not succeed, it automatically calls ResolveType.</para> 
        /// </summary>
        /// <param name="assemblyQualifiedTypeName">Assembly qualified type name to resolve.</param>
        /// <param name="throwOnError">True to throw if not found (and not simply returns null).</param>
        /// <returns>The resolved type or null if not found (and throwOnError is false).</returns>
        public Type ResolveType( string assemblyQualifiedTypeName, bool throwOnError )
        {
            // The runtime's normal lookup is tried first; the discovered plugin assemblies are
            // used only when it fails.
            Type t = Type.GetType( assemblyQualifiedTypeName, false );
            if( t == null )
            {
                // Splits the name at the first comma and drops one more character, assuming the
                // form "Type, Assembly". For example, "N.T, Asm" gives "N.T" and "Asm".
                int comma = assemblyQualifiedTypeName.IndexOf( ',' );
                if( comma > 0 )
                {
                    try
                    {
                        string assemblyName = assemblyQualifiedTypeName.Substring( comma + 2 );
                        string fullTypeName = assemblyQualifiedTypeName.Substring( 0, comma );
                        t = ResolveType( assemblyName, fullTypeName, throwOnError );
                    }
                    catch( Exception )
                    {
                        if( throwOnError ) throw;
                    }
                }
                else if( throwOnError ) throw new ApplicationException( String.Format( "Unable to load type named '{0}'.", assemblyQualifiedTypeName ) );
            }
            return t;
        } 
        #endregion
    }
}
