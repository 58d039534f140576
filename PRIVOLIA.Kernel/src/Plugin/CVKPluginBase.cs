namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Base class of plugins.
    /// </summary>
    public abstract class CVKPluginBase : ICVKPlugin
    {
        ICVKLivePluginProxy _proxy;

        /// <summary>
        /// Gets the access of the plugin to the kernel. Null until the plugin is attached.
        /// </summary>
        public ICVKLivePluginProxy Proxy
        {
            get { return _proxy; }
            internal set
            {
                _proxy = value;
                OnProxyChanged();
            }
        }

        /// <summary>
        /// Gets the context (through the <see cref="Proxy"/>).
        /// </summary>
        public CVKContext CVKContext
        {
            get { return _proxy.CVKContext; }
        }

        /// <summary>
        /// Same as <see cref="CVKContext"/>.
        /// </summary>
        public CVKContext PRIVOLIAContext
        {
            get { return _proxy.CVKContext; }
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        /// <summary>
        /// Called when the plugin has been attached to its <see cref="Proxy"/>.
        /// </summary>
        protected virtual void OnProxyChanged()
        {
        }
    }
}
