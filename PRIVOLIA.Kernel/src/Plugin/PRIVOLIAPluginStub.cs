using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PRIVOLIA.Kernel.Plugin
{

    /// <summary>
    /// Actual definition of a plugin facet.
    /// </summary>
    public class PRIVOLIAPluginStub
    {
        /// <summary>
        /// Status is stored in the manager's PluginInfoLayer and read on each access; this stub
        /// keeps the plugin info and the live instance.
        /// </summary>
        PRIVOLIAPluginManager _manager;
        PRIVOLIAPluginInfoExtended _infoExtended;

        PRIVOLIAPluginStatus _status;
        PRIVOLIALivePlugin _livePlugin;
        internal bool _runningStatusChanged;

        public event EventHandler Stoped;
        public event EventHandler Started;
        internal PRIVOLIAPluginStub( PRIVOLIAPluginManager m, PRIVOLIAPluginInfoExtended info )
        {
            _manager = m;
            _infoExtended = info;
        }


        /// <summary>
        /// Exposes the <see cref="ICVKPluginInfoExtended"/> information for this plugin.
        /// </summary>
        public ICVKPluginInfoExtended Info
        {
            get { return _infoExtended; }
        }
        internal PRIVOLIAPluginInfoExtended InfoExtended
        {
            get { return _infoExtended; }
        }
        public string[] OtherPluginError
        {
            get
            {
                // Collects the non-null errors of the other plugins, giving an empty array when
                // there are none.
                List<string> errors = new List<string>();
                foreach( var otherPlugin in _infoExtended.OtherPlugins )
                {
                    if( otherPlugin.Error != null ) errors.Add( otherPlugin.Error );
                }
                return errors.ToArray();
            }
        }
        public ICVKPluginInfo PluginInfo
        {
            get { return _infoExtended.Info; }
        }

        /// <summary>
        /// Gets or sets the status of the plugin. <see cref="PRIVOLIAPluginStatus"/> for more information about this property semantics.
        /// </summary>
        public PRIVOLIAPluginStatus Status
        {
            get { return _manager.PluginInfoLayer.GetPluginStatus( _infoExtended.Info ); }
            set
            {
                PRIVOLIAPluginStatus old = _manager.PluginInfoLayer.GetPluginStatus( _infoExtended.Info );
                // Setting the current status does nothing. Disabling stops the live instance
                // before the layer records the change, and the instance itself is kept.
                if( old != value )
                {
                    if( _livePlugin != null && value == PRIVOLIAPluginStatus.Disabled )
                    {
                        _livePlugin.Stop();
                    }
                    _manager.PluginInfoLayer.ChangePluginStatus( _infoExtended.Info.PluginID, old, value );
                }
            }
        }
        /// <summary>
        /// Gets the live instance of this plugin. When <see cref="Status"/> is disabled, <see cref="ICVKLivePlugin.IsRunning"/> is false.
        /// </summary>
        public ICVKLivePlugin Live { get { return _livePlugin; } }
        internal PRIVOLIALivePlugin LiveInternal { get { return _livePlugin; } set { _livePlugin = value; } }
        public ICVKLiveEdition Edition
        {
            // Requires a live instance.
            get { return _livePlugin.Edition; }
        }
        /// <summary>
        /// Gets the plugin manager that supports this plugin facet.
        /// </summary>
        internal PRIVOLIAPluginManager Manager { get { return _manager; } }

        /// <summary>
        /// Ensures that an instance of the plugin is available.
        /// </summary>
        /// <returns>True on success, false if an instance cannot be created.</returns>
        internal bool EnsureLive()
        {
            // Must not be called for a disabled plugin. The instance is created once; if its
            // constructor throws, the exception is discarded, false is returned and a later call
            // tries again.
            Debug.Assert( Status != PRIVOLIAPluginStatus.Disabled );
            if( _livePlugin == null )
            {
                try
                {
                    _livePlugin = new PRIVOLIALivePlugin( this );
                }
                catch( Exception )
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Helper that gets the plugin for an other service in its context.
        /// </summary>
        /// <param name="service">Service for which the plugin must be obtained.</param>
        /// <returns>The plugin for the service.</returns>
        public PRIVOLIAPluginStub GetImplementation( ICVKService service )
        {
            return _manager.GetStubFor( service );
        }
        internal void CheckRunningStatus()
        {
            // When the flag is set, raises Started or Stoped according to IsRunning, then clears
            // the flag; _livePlugin must exist by then.
            if( _runningStatusChanged )
            {
                if( _livePlugin.IsRunning && Started != null ) Started( this, new EventArgs() );
                if( !_livePlugin.IsRunning && Stoped != null ) Stoped( this, new EventArgs() );
                _runningStatusChanged = false;
            }
        }
    }
}
