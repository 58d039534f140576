using System;
using System.IO;
using System.Reflection;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// A processed assembly file and the plugins it holds.
    /// </summary>
    internal class PRIVOLIAPluginAssemblyInfo
    {
        internal PRIVOLIAPluginInfoLayer Manager;
        internal string FileName;
        internal string AssemblyFullName;
        internal PRIVOLIAPluginInfoExtended[] Plugins;

        /// <summary>
        /// Null when the assembly and its plugins were read, else what went wrong.
        /// </summary>
        internal Exception LoadError;

        /// <summary>
        /// Loads an assembly file and reads its plugins. Never throws: a failure is kept in <see cref="LoadError"/>.
        /// </summary>
        internal static PRIVOLIAPluginAssemblyInfo DoProcess( PRIVOLIAPluginInfoLayer manager, FileInfo f )
        {
            PRIVOLIAPluginAssemblyInfo a = new PRIVOLIAPluginAssemblyInfo();
            a.Manager = manager;
            a.FileName = f.FullName;
            try
            {
                Assembly asm = Assembly.LoadFrom( f.FullName );
                a.AssemblyFullName = asm.FullName;
                a.Plugins = PRIVOLIAPluginInfoExtended.ReadAllFrom( a, asm );
            }
            catch( Exception ex )
            {
                a.LoadError = ex;
            }
            return a;
        }
    }
}
