using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Base of the command handler plugins: hooks the command manager's events to
    /// <see cref="OnCommandSending"/> and <see cref="OnCommandSent"/>.
    /// </summary>
    public abstract class CVKCommandHandlerBase : CVKPluginBase
    {
        private ICommandManagerService _commandManager;

        [Service(Requires = PluginRequirements.MustExistAndRun)]
        public ICommandManagerService CommandManager
        {
            get { return _commandManager; }
            set
            {
                if (_commandManager != null)
                {
                    _commandManager.CommandSending -= OnCommandSending;
                    _commandManager.CommandSent -= OnCommandSent;
                }
                _commandManager = value;
                if (_commandManager != null)
                {
                    _commandManager.CommandSending += OnCommandSending;
                    _commandManager.CommandSent += OnCommandSent;
                }
            }
        }

        [Service(Requires = PluginRequirements.Optional)]
        public ILogService LogService { get; set; }

        /// <summary>
        /// Called before a command is sent; a handler may cancel it.
        /// </summary>
        protected abstract void OnCommandSending(object sender, CommandSendingEventArgs e);

        /// <summary>
        /// Called once a command is sent; a command canceled while sending never comes here.
        /// </summary>
        protected abstract void OnCommandSent(object sender, CommandSentEventArgs e);
    }
}
