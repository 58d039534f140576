using System;
using System.Collections.Generic;
using PRIVOLIA.SharedDic;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// The configuration of one plugin, kept by the <see cref="PRIVOLIAConfigManager"/>. An editor
    /// and the plugin it edits share it, since it depends only on the plugin ID.
    /// </summary>
    internal class PluginConfigAccessor : ICVKPluginConfigAccessor
    {
        PRIVOLIAPluginManager _manager;
        Guid _pluginID;

        internal PluginConfigAccessor( PRIVOLIAPluginManager manager, Guid pluginID )
        {
            _manager = manager;
            _pluginID = pluginID;
        }

        public IObjectPluginConfig this[object o]
        {
            get { return new ObjectPluginConfig( _manager.ConfigManager, o, _pluginID ); }
        }

        public IObjectPluginConfig User
        {
            get { return this[_manager.ConfigManager.UserKey]; }
        }

        public IObjectPluginConfig Context
        {
            get { return this[_manager.PRIVOLIAContext]; }
        }

        public object FindClosestValue( string key, object target )
        {
            for( object o = target; o != null; o = Wider( o ) )
            {
                object v = this[o][key];
                if( v != null ) return v;
            }
            return null;
        }

        /// <summary>
        /// Gets the object whose values apply when <paramref name="o"/> has none; null after the user.
        /// </summary>
        object Wider( object o )
        {
            if( o is VActualKeyLayout ) return ((VActualKeyLayout)o).VKeyLayout;
            if( o is VKeyLayout ) return ((VKeyLayout)o).VKeyboardLayoutZone;
            if( o is VKeyboardLayoutZone ) return ((VKeyboardLayoutZone)o).VKeyboardLayout;
            if( o is VKeyboardLayout ) return ((VKeyboardLayout)o).VKeyboard;
            if( o is VActualKey ) return ((VActualKey)o).Key;
            if( o is VKey ) return ((VKey)o).VKeyboardZone;
            if( o is VKeyboardZone ) return ((VKeyboardZone)o).VKeyboard;
            if( o is VKeyboard ) return ((VKeyboard)o).CVKContext;
            if( o is CVKContext ) return _manager.ConfigManager.UserKey;
            return null;
        }
    }

    /// <summary>
    /// The values of one plugin for one object. Changes mark the dictionary that holds them as
    /// changed: the user one for the user, the context one otherwise.
    /// </summary>
    internal class ObjectPluginConfig : IObjectPluginConfig
    {
        PRIVOLIAConfigManager _config;
        object _o;
        Guid _pluginID;

        internal ObjectPluginConfig( PRIVOLIAConfigManager config, object o, Guid pluginID )
        {
            _config = config;
            _o = o;
            _pluginID = pluginID;
        }

        /// <summary>
        /// Gets the dictionary that holds the values (looked up each time: loading a context replaces it).
        /// </summary>
        SharedDictionary Dic
        {
            get { return _config.DictionaryFor( _o ); }
        }

        public object this[string key]
        {
            get
            {
                Dictionary<string, object> values = Dic.Find( _o, _pluginID, false );
                object v;
                return values != null && values.TryGetValue( key, out v ) ? v : null;
            }
            set
            {
                if( value == null ) Remove( key );
                else
                {
                    SharedDictionary d = Dic;
                    d.Find( _o, _pluginID, true )[key] = value;
                    d.IsDirty = true;
                }
            }
        }

        public bool TryAdd( string key, object value )
        {
            if( Contains( key ) ) return false;
            this[key] = value;
            return true;
        }

        public bool Contains( string key )
        {
            return this[key] != null;
        }

        public void Remove( string key )
        {
            SharedDictionary d = Dic;
            Dictionary<string, object> values = d.Find( _o, _pluginID, false );
            if( values != null && values.Remove( key ) ) d.IsDirty = true;
        }

        public void Clear()
        {
            SharedDictionary d = Dic;
            Dictionary<string, object> values = d.Find( _o, _pluginID, false );
            if( values != null && values.Count > 0 )
            {
                values.Clear();
                d.IsDirty = true;
            }
        }
    }
}
