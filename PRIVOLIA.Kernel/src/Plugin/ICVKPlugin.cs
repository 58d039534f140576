namespace PRIVOLIA.Kernel
{
    /// <summary>
    /// Implemented by every plugin (through <see cref="PRIVOLIA.Kernel.Plugin.CVKPluginBase"/>).
    /// </summary>
    public interface ICVKPlugin
    {
        /// <summary>
        /// Called when the plugin starts.
        /// </summary>
        void Start();

        /// <summary>
        /// Called when the plugin stops.
        /// </summary>
        void Stop();
    }
}
