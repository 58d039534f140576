/*
 * Builds, by reflection, a cached description of each plugin class in an assembly, then works out
 * which other plugins each one needs running. ReadAllFrom picks the plugin types and calls the
 * private constructor. The constructor copies the attribute's info, records the service interfaces
 * the type implements and the service properties it consumes, and fills in localized texts and an
 * icon from embedded resources. The dependency arrays start null. ComputeRunningRequired must run
 * before ComputeRunningOptional; both resolve providers through Owner.Manager and reuse arrays
 * already computed on other instances. The explicit interface members expose the cached values
 * through getter-only properties.
 */
using System.Collections;
using System.Collections.Generic;
using PRIVOLIA.Kernel;

namespace PRIVOLIA.Kernel.Plugin
{
    class PRIVOLIAPluginInfoExtended : ICVKPluginInfoExtended
    {
        //============================
        //====  Plugin Info Cache ====
        //============================
        #region PlugiInfoExtended
        internal readonly PRIVOLIAPluginAssemblyInfo Owner;
        /// <summary>
        /// The object returned by Clone on the attribute's info, so ReadResources writes names and
        /// icon to this copy rather than to the attribute's own object.
        /// </summary>
        public readonly ICVKPluginInfo          Info;
        /// <summary>
        /// Null unless the attribute found on the type is a PRIVOLIAPluginEditorInfoAttribute.
        /// </summary>
        public readonly ICVKPluginEditorInfo    EditorInfo;
        public readonly string                  AssemblyQualifiedTypeName;
        /// <summary>
        /// One entry per public property carrying ServiceAttribute, in the order GetProperties
        /// returns them.
        /// </summary>
        public readonly OtherPluginInfo[]       OtherPlugins;
        public readonly ServiceInfo[]           Services;
        public System.Type                      ResolvedType;
        /// <summary>
        /// Null until ComputeRunningRequired runs; afterwards holds the plugins that must run for
        /// this one, never this plugin itself.
        /// </summary>
        public PRIVOLIAPluginInfoExtended[]   RunningRequired;
        public PRIVOLIAPluginInfoExtended[]   RunningOptional;
        public PRIVOLIAPluginInfoExtended[]   StopRequired;
        public PRIVOLIAPluginInfoExtended[]   Users;

        public static readonly PRIVOLIAPluginInfoExtended[] EmptyArray = new PRIVOLIAPluginInfoExtended[0];

        internal static PRIVOLIAPluginInfoExtended[] ReadAllFrom( PRIVOLIAPluginAssemblyInfo owner, System.Reflection.Assembly a )
        {
            ArrayList l = new ArrayList();
            // Only exported types that implement ICVKPlugin and carry PRIVOLIAPluginInfoAttribute
            // directly (inherit: false) are described.
            foreach( System.Type t in a.GetExportedTypes() )
            {
                if( typeof( PRIVOLIA.Kernel.ICVKPlugin ).IsAssignableFrom( t ) )
                {
                    // Derived attribute types such as PRIVOLIAPluginEditorInfoAttribute also pass
                    // this filter, and only the first attribute returned is used.
                    object[] attrs = t.GetCustomAttributes( typeof( PRIVOLIAPluginInfoAttribute ), false );
                    if( attrs.Length > 0 )
                    {
                        l.Add( new PRIVOLIAPluginInfoExtended( owner, t, (PRIVOLIAPluginInfoAttribute)attrs[0] ) );
                    }
                }
            }
            // Gives a typed array, of length zero when no exported type qualified.
            return (PRIVOLIAPluginInfoExtended[])l.ToArray( typeof( PRIVOLIAPluginInfoExtended ) );
        }

        private PRIVOLIAPluginInfoExtended( PRIVOLIAPluginAssemblyInfo owner, System.Type t, PRIVOLIAPluginInfoAttribute info )
        {
            Owner = owner;
            // The 'as' cast yields null for a plain info attribute, which leaves EditorInfo null.
            PRIVOLIAPluginEditorInfoAttribute editor = info as PRIVOLIAPluginEditorInfoAttribute;
            if( editor != null )
            {
                EditorInfo = editor.EditorInfo;
            }
            Info = (ICVKPluginInfo)info.Info.Clone();
            AssemblyQualifiedTypeName = t.AssemblyQualifiedName;
            Services = ReadServices( t );
            OtherPlugins = ReadOtherPluginsInfo( t );
            // Null is the "not computed yet" marker that ExpandMustRun and ExpandTryStart test
            // before reusing another plugin's array.
            RunningRequired = null;
            RunningOptional = null;
            StopRequired = null;
            // Info must be a CVKPluginInfo here, or the cast throws and the whole ReadAllFrom call
            // fails.
            ReadResources( t, (CVKPluginInfo)Info );
        }

        /// <summary>
        /// GetInterfaces also returns inherited interfaces, so ICVKService itself is excluded by
        /// the first test: a plugin implementing IFoo : ICVKService lists IFoo only, and one
        /// implementing nothing beyond ICVKService gets an empty array.
        /// </summary>
        private ServiceInfo[] ReadServices( System.Type t )
        {
            System.Collections.Generic.List<ServiceInfo> services = new System.Collections.Generic.List<ServiceInfo>();
            foreach( System.Type iType in t.GetInterfaces() )
            {
                if( typeof( ICVKService ) != iType && typeof( ICVKService ).IsAssignableFrom( iType ) )
                {
                    services.Add( new ServiceInfo( this, iType ) );
                }
            }
            return services.ToArray();
        }

        private OtherPluginInfo[] ReadOtherPluginsInfo( System.Type t )
        {
            System.Collections.Generic.List<OtherPluginInfo> otherPlugins = new System.Collections.Generic.List<OtherPluginInfo>();
            foreach( System.Reflection.PropertyInfo p in t.GetProperties() )
            {
                // The attribute is searched with inherit set to true, and only the first one found
                // per property is used.
                object[] otherPluginAttributes = p.GetCustomAttributes( typeof( ServiceAttribute ), true );
                if( otherPluginAttributes.Length > 0 )
                {
                    ServiceAttribute attr = (ServiceAttribute)otherPluginAttributes[0];
                    otherPlugins.Add( new OtherPluginInfo( this, p, attr ) );
                }
            }
            return otherPlugins.ToArray();
        }

        internal void ReadResources( System.Type t, CVKPluginInfo pInfo )
        {
            System.Resources.ResourceManager rm = null;
            string RManagerName = string.Empty;
            string iconName = string.Empty;
            // For a type named Clock, a resource named "My.Plugins.Clock.resources" matches
            // regExRms and "My.Plugins.Clock.ico" matches regExIcon.
            System.Text.RegularExpressions.Regex regExRms = new System.Text.RegularExpressions.Regex( string.Format( @".*[/.]({0})[/.](resources)", t.Name ) );
            System.Text.RegularExpressions.Regex regExIcon = new System.Text.RegularExpressions.Regex( string.Format( @".*[/.]({0})[/.](ico)", t.Name ) );
            System.Text.RegularExpressions.Regex regDotResources = new System.Text.RegularExpressions.Regex( @"[/.](resources)" );

            foreach( string f in t.Assembly.GetManifestResourceNames() )
            {
                // The ResourceManager base name drops the extension, so
                // "My.Plugins.Clock.resources" becomes "My.Plugins.Clock". When several names
                // match, the last one listed wins, and a name matching the resources pattern is
                // never considered as an icon.
                if( regExRms.IsMatch( f ) ) RManagerName = regDotResources.Replace( f, "" );
                else if( regExIcon.IsMatch( f ) ) iconName = f;
            }
            // Any exception while reading resources is swallowed. Values assigned before the
            // failure stay, and the rest keep what the attribute gave.
            try
            {
                if( RManagerName != string.Empty )
                {
                    rm = new System.Resources.ResourceManager( RManagerName, t.Assembly );
                    string data;
                    // Each text is first looked up under a fixed key, then under its current value
                    // used as a key, so the attribute may hold either the text itself or a
                    // resource key. When both lookups miss, the attribute's value stays.
                    if( (data = rm.GetString( "PublicName" )) != null ) pInfo.PublicName = data;
                    else if( (data = rm.GetString( pInfo.PublicName )) != null ) pInfo.PublicName = data;
                    if( (data = rm.GetString( "Description" )) != null ) pInfo.Description = data;
                    else if( (data = rm.GetString( pInfo.Description )) != null ) pInfo.Description = data;
                    // GetObject gives null for a missing key; a stored object that is not an Icon
                    // makes the cast throw, which the catch below absorbs.
                    pInfo.Icon = (System.Drawing.Icon)rm.GetObject( "Icon" );
                }
                // Falls back to a standalone .ico manifest resource only when the .resources file
                // supplied no icon.
                if( pInfo.Icon == null && iconName != string.Empty )
                    pInfo.Icon = new System.Drawing.Icon( t.Assembly.GetManifestResourceStream( iconName ) );
            }
            catch( System.Exception ) { }
        }

        public class OtherPluginInfo
        {
            public readonly PRIVOLIAPluginInfoExtended Owner;
            public readonly string PropertyName;
            public readonly string AssemblyQualifiedPropertyTypeName;
            public readonly PluginRequirements Requirements;
            /// <summary>
            /// Set only when reading the property type's name throws. The type name then stays
            /// null, and ExpandTryStart skips this entry.
            /// </summary>
            public readonly string Error;

            internal OtherPluginInfo( PRIVOLIAPluginInfoExtended owner, System.Reflection.PropertyInfo p, ServiceAttribute attr )
            {
                Owner = owner;
                PropertyName = p.Name;
                try
                {
                    AssemblyQualifiedPropertyTypeName = p.PropertyType.AssemblyQualifiedName;
                }
                catch( System.Exception ex )
                {
                    Error = ex.Message;
                }
                // Read outside the try, so Requirements is set even when the type name could not
                // be read.
                Requirements = attr.Requires;
            }
        }

        public class ServiceInfo
        {
            public readonly PRIVOLIAPluginInfoExtended Owner;
            public readonly string AssemblyQualifiedInterfaceName;

            internal ServiceInfo( PRIVOLIAPluginInfoExtended owner, System.Type t )
            {
                Owner = owner;
                AssemblyQualifiedInterfaceName = t.AssemblyQualifiedName;
            }
        }

        /// <summary>
        /// Seeding the list with this keeps a dependency cycle that leads back to this plugin from
        /// adding it. Index 0 is then dropped and the rest reversed, so providers found later come
        /// first. Example: A must run B, and B must run C. The list grows to [A, B, C], becomes [B,
        /// C], and is stored as [C, B].
        /// </summary>
        internal void ComputeRunningRequired()
        {
            List<PRIVOLIAPluginInfoExtended> list = new List<PRIVOLIAPluginInfoExtended>();
            list.Add( this );
            ExpandMustRun( this, list );
            list.RemoveAt( 0 );
            System.Diagnostics.Debug.Assert( list.IndexOf( this ) < 0, "RunningRequired must not contain the plugin itself." );
            list.Reverse();
            RunningRequired = list.ToArray();
        }

        /// <summary>
        /// Follows only requirements exactly equal to MustExistAndRun. A provider already in the
        /// list is skipped, which ends cycles. A provider whose RunningRequired is already computed
        /// contributes that array, each entry added once, instead of being walked again.
        /// </summary>
        private void ExpandMustRun( PRIVOLIAPluginInfoExtended p, List<PRIVOLIAPluginInfoExtended> list )
        {
            foreach( OtherPluginInfo other in p.OtherPlugins )
            {
                if( other.Requirements == PluginRequirements.MustExistAndRun )
                {
                    // The result is not checked for null here, unlike ExpandTryStart: only runnable
                    // plugins are walked, and a service they must run always has a runnable
                    // provider.
                    PRIVOLIAPluginInfoExtended provider = Owner.Manager.GetServiceImplementation( other.AssemblyQualifiedPropertyTypeName );
                    if( list.IndexOf( provider ) < 0 )
                    {
                        list.Add( provider );
                        if( provider.RunningRequired != null )
                        {
                            System.Array.ForEach( provider.RunningRequired, delegate( PRIVOLIAPluginInfoExtended x ) 
                                                             { if( list.IndexOf( x ) < 0 ) list.Add( x ); } );
                        }
                        else ExpandMustRun( provider, list );
                    }
                }
            }
        }

        internal void ComputeRunningOptional()
        {
            System.Diagnostics.Debug.Assert( RunningRequired != null, "ComputeRunningRequired must have been called before." );
            List<PRIVOLIAPluginInfoExtended> list = new List<PRIVOLIAPluginInfoExtended>();
            // Empty array set before the walk, so the Array.IndexOf check in ExpandTryStart
            // receives an array rather than null, which would make it throw.
            RunningOptional = list.ToArray();
            list.Add( this );
            ExpandTryStart( this, list );
            list.RemoveAt( 0 );
            System.Diagnostics.Debug.Assert( list.IndexOf( this ) < 0, "RunningOptional must not contain the plugin itself." );
            list.Reverse();
            RunningOptional = list.ToArray();
        }

        /// <summary>
        /// Tests Requirements as flags, so any value with the OptionalTryStart bit is followed.
        /// Entries with an Error and services without a provider are skipped. As in ExpandMustRun,
        /// a provider's computed RunningOptional is reused; otherwise the walk recurses into that
        /// provider.
        /// </summary>
        private void ExpandTryStart( PRIVOLIAPluginInfoExtended p, List<PRIVOLIAPluginInfoExtended> list )
        {
            foreach( OtherPluginInfo other in p.OtherPlugins )
            {
                if( (other.Requirements & PluginRequirements.OptionalTryStart) != 0 && other.Error == null )
                {
                    PRIVOLIAPluginInfoExtended provider = Owner.Manager.GetServiceImplementation( other.AssemblyQualifiedPropertyTypeName );
                    if( provider != null && list.IndexOf( provider ) < 0 && System.Array.IndexOf( RunningOptional, provider ) < 0 )
                    {
                        list.Add( provider );
                        if( provider.RunningOptional != null )
                        {
                            System.Array.ForEach( provider.RunningOptional, delegate( PRIVOLIAPluginInfoExtended x ) 
                                                              { if( list.IndexOf( x ) < 0 ) list.Add( x ); } );
                        }
                        else ExpandTryStart( provider, list );
                    }
                }
            }
        }

        ICVKPluginInfo ICVKPluginInfoExtended.Info
        {
            get { return Info; }
        }

        /// <summary>
        /// Returns the stored array itself, typed as an interface array through array covariance;
        /// null until the matching Compute method has run.
        /// </summary>
        ICVKPluginInfoExtended[] ICVKPluginInfoExtended.RunningRequired
        {
            get { return RunningRequired; }
        }

        ICVKPluginInfoExtended[] ICVKPluginInfoExtended.RunningOptional
        {
            get { return RunningOptional; }
        }

        ICVKPluginInfoExtended[] ICVKPluginInfoExtended.StopRequired
        {
            get { return StopRequired; }
        }

        ICVKPluginEditorInfo ICVKPluginInfoExtended.EditorInfo
        {
            get { return EditorInfo; }
        }

        /// <summary>
        /// Compares by equality, so only these three exact values count. Names follow OtherPlugins
        /// order, can repeat when two properties share a type, and are null for an entry whose
        /// Error is set.
        /// </summary>
        string[] ICVKPluginInfoExtended.MustExist
        {
            get 
            {
                List<string> mustExist = new List<string>();
                foreach( OtherPluginInfo other in OtherPlugins )
                {
                    if( other.Requirements == PluginRequirements.MustExistAndRun 
                        || other.Requirements == PluginRequirements.MustExist 
                        || other.Requirements == PluginRequirements.MustExistTryStart )
                        mustExist.Add( other.AssemblyQualifiedPropertyTypeName );
                }
                return mustExist.ToArray();
            }
        }

        #endregion
    }
}
