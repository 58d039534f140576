using System;

namespace PRIVOLIA
{
    /// <summary>
    /// Finds types by their assembly qualified names, including types of loaded plugin assemblies.
    /// </summary>
    public interface ISimpleTypeFinder
    {
        /// <summary>
        /// Resolves an assembly qualified type name.
        /// </summary>
        /// <param name="assemblyQualifiedTypeName">Assembly qualified type name.</param>
        /// <param name="throwOnError">True to throw if not found.</param>
        /// <returns>The type, or null if not found (and throwOnError is false).</returns>
        Type ResolveType( string assemblyQualifiedTypeName, bool throwOnError );
    }
}
