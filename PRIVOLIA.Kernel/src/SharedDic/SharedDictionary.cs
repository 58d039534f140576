using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace PRIVOLIA.SharedDic
{
    /// <summary>
    /// Holds plugin values keyed by (object, plugin ID, key). Objects are compared by reference,
    /// since some model objects (zones) compare equal by name.
    /// </summary>
    public class SharedDictionary
    {
        Dictionary<object, Dictionary<Guid, Dictionary<string, object>>> _data;

        public SharedDictionary()
        {
            _data = new Dictionary<object, Dictionary<Guid, Dictionary<string, object>>>( ReferenceComparer.Default );
        }

        /// <summary>
        /// True once a value has changed since the dictionary was read or last written.
        /// </summary>
        internal bool IsDirty { get; set; }

        /// <summary>
        /// Gets the values of a plugin for an object.
        /// </summary>
        /// <param name="o">Object that holds the values.</param>
        /// <param name="pluginID">Plugin that owns the values.</param>
        /// <param name="create">True to create an empty set when there is none.</param>
        /// <returns>The values, or null when there are none and <paramref name="create"/> is false.</returns>
        internal Dictionary<string, object> Find( object o, Guid pluginID, bool create )
        {
            Dictionary<Guid, Dictionary<string, object>> plugins = Find( o );
            if( plugins == null )
            {
                if( !create ) return null;
                plugins = new Dictionary<Guid, Dictionary<string, object>>();
                _data.Add( o, plugins );
            }
            Dictionary<string, object> values;
            if( !plugins.TryGetValue( pluginID, out values ) && create )
            {
                values = new Dictionary<string, object>();
                plugins.Add( pluginID, values );
            }
            return values;
        }

        /// <summary>
        /// Gets the values of every plugin for an object, or null when there are none.
        /// </summary>
        internal Dictionary<Guid, Dictionary<string, object>> Find( object o )
        {
            Dictionary<Guid, Dictionary<string, object>> plugins;
            return _data.TryGetValue( o, out plugins ) ? plugins : null;
        }

        /// <summary>
        /// Removes the values of every plugin for an object.
        /// </summary>
        /// <param name="o">Object whose values are removed.</param>
        /// <param name="markDirty">True to mark the dictionary as changed when something was removed.</param>
        public void Remove( object o, bool markDirty )
        {
            if( _data.Remove( o ) && markDirty ) IsDirty = true;
        }

        /// <summary>
        /// Converts a value to the text written in a Data element: the invariant string of its
        /// TypeConverter, else the base64 of the bytes it converts to, else its XmlSerializer form.
        /// </summary>
        internal static string ToText( object value )
        {
            Type t = value.GetType();
            TypeConverter c = TypeDescriptor.GetConverter( t );
            if( c.CanConvertFrom( typeof( string ) ) ) return c.ConvertToInvariantString( value );
            if( c.CanConvertFrom( typeof( byte[] ) ) ) return Convert.ToBase64String( (byte[])c.ConvertTo( value, typeof( byte[] ) ) );
            StringWriter w = new StringWriter( CultureInfo.InvariantCulture );
            new XmlSerializer( t ).Serialize( w, value );
            return w.ToString();
        }

        /// <summary>
        /// Converts the text of a Data element back to a value of type <paramref name="t"/> (reverse of <see cref="ToText"/>).
        /// </summary>
        internal static object FromText( Type t, string text )
        {
            TypeConverter c = TypeDescriptor.GetConverter( t );
            if( c.CanConvertFrom( typeof( string ) ) ) return c.ConvertFromInvariantString( text );
            if( c.CanConvertFrom( typeof( byte[] ) ) ) return c.ConvertFrom( Convert.FromBase64String( text ) );
            return new XmlSerializer( t ).Deserialize( new StringReader( text ) );
        }

        /// <summary>
        /// Writes the name of a type so that <see cref="Type.GetType(string)"/> finds it: the full
        /// name for mscorlib types, the assembly qualified name otherwise.
        /// </summary>
        internal static string TypeName( Type t )
        {
            return t.Assembly == typeof( object ).Assembly ? t.FullName : t.AssemblyQualifiedName;
        }

        internal class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Default = new ReferenceComparer();

            bool IEqualityComparer<object>.Equals( object x, object y )
            {
                return ReferenceEquals( x, y );
            }

            int IEqualityComparer<object>.GetHashCode( object o )
            {
                return RuntimeHelpers.GetHashCode( o );
            }
        }
    }
}
