using System;

namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// What a plugin requires from the service of a <see cref="ServiceAttribute">[Service]</see> property. [Flags].
    /// </summary>
    [Flags]
    public enum PluginRequirements
    {
        /// <summary>
        /// The service may be missing; it is not started for this plugin.
        /// </summary>
        Optional = 0,

        /// <summary>
        /// The service may be missing; when it exists it is started before this plugin.
        /// </summary>
        OptionalTryStart = 1,

        /// <summary>
        /// The service must exist, otherwise this plugin cannot run.
        /// </summary>
        MustExist = 2,

        /// <summary>
        /// The service must exist and is started before this plugin when possible.
        /// </summary>
        MustExistTryStart = MustExist | OptionalTryStart,

        /// <summary>
        /// The service must exist and runs whenever this plugin runs.
        /// </summary>
        MustExistAndRun = MustExist | 4,
    }
}
