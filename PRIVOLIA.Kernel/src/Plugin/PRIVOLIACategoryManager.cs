/*
 * Keeps the list of plugin categories. The list starts with every named value of
 * PRIVOLIAPluginCategories except None. It also holds each category name the discovered plugins
 * declare that is not yet known, and each such name gets the next bit flag. The list grows
 * whenever Categories or an indexer is read, so names from plugins found later are picked up then.
 */
using System;
using System.Collections.Generic;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// A plugin category: one of <see cref="PRIVOLIAPluginCategories"/> or a runtime category,
    /// named in the plugins' attributes, that takes the next free flag.
    /// </summary>
    public class PRIVOLIACategory
    {
        internal PRIVOLIACategory( string name, PRIVOLIAPluginCategories flagValue )
        {
            Name = name;
            FlagValue = flagValue;
        }

        public string Name { get; private set; }

        public PRIVOLIAPluginCategories FlagValue { get; private set; }
    }

    internal class PRIVOLIACategoryManager : ICVKCategoryManager
    {
        PRIVOLIAPluginManager _manager;
        List<PRIVOLIACategory> _categories;

        internal PRIVOLIACategoryManager( PRIVOLIAPluginManager manager )
        {
            _manager = manager;
            _categories = new List<PRIVOLIACategory>();
            foreach( PRIVOLIAPluginCategories c in Enum.GetValues( typeof( PRIVOLIAPluginCategories ) ) )
            {
                // None is left out, so it never names a category and neither indexer finds it.
                if( c != PRIVOLIAPluginCategories.None ) _categories.Add( new PRIVOLIACategory( c.ToString(), c ) );
            }
        }

        public IReadOnlyList<PRIVOLIACategory> Categories
        {
            get
            {
                // Categories named by the discovered plugins that are not known yet are added.
                foreach( PRIVOLIAPluginStub s in _manager.Plugins )
                {
                    foreach( string name in s.PluginInfo.Categories )
                    {
                        // The flag is one bit placed by the list size: with 5 categories a new
                        // name gets 1 << 5 = 32, and the next one gets 64. A name that is already
                        // known, or that is met twice, keeps its first flag.
                        if( Find( name ) == null ) _categories.Add( new PRIVOLIACategory( name, (PRIVOLIAPluginCategories)(1 << _categories.Count) ) );
                    }
                }
                return _categories;
            }
        }

        public PRIVOLIACategory this[string name]
        {
            get
            {
                foreach( PRIVOLIACategory c in Categories ) if( c.Name == name ) return c;
                return null;
            }
        }

        public PRIVOLIACategory this[PRIVOLIAPluginCategories category]
        {
            get
            {
                foreach( PRIVOLIACategory c in Categories ) if( c.FlagValue == category ) return c;
                return null;
            }
        }

        /// <summary>
        /// Reads the list directly rather than through Categories, because it is called while
        /// Categories walks the plugins.
        /// </summary>
        PRIVOLIACategory Find( string name )
        {
            foreach( PRIVOLIACategory c in _categories ) if( c.Name == name ) return c;
            return null;
        }
    }
}
