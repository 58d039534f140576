namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// State of the configuration files.
    /// </summary>
    public interface ICVKConfigManager
    {
        /// <summary>
        /// True when the context or the plugin data it holds has changed.
        /// </summary>
        bool IsContextConfigDirty { get; }

        /// <summary>
        /// True when plugin user data, a plugin status or the last context path has changed.
        /// </summary>
        bool IsUserConfigDirty { get; }

        /// <summary>
        /// True when plugin machine data has changed.
        /// </summary>
        bool IsMachineConfigDirty { get; }

        /// <summary>
        /// Writes the user configuration file (<see cref="CVKContext.UserConfigFullName"/>).
        /// </summary>
        void WriteUserConfig();

        /// <summary>
        /// Writes the machine configuration file (<see cref="CVKContext.MachineConfigFullName"/>).
        /// </summary>
        void WriteMachineConfig();
    }
}
