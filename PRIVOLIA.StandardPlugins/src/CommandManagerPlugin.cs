using System;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// Sends the commands of the keys of the current keyboard: for each command of a KeyDown,
    /// KeyUp or KeyPressed, raises <see cref="CommandSending"/> then, unless a handler canceled
    /// it, <see cref="CommandSent"/>.
    /// </summary>
    [PRIVOLIAPluginInfo("{68E6C886-F420-465F-B96B-8AC9BC443CCC}", PublicName = "Command Manager",
        Version = "1.0", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
        Categories = new string[] { "Advanced" })]
    public class CommandManagerPlugin : CVKPluginBase, ICommandManagerService
    {
        private VKeyboard _keyboard;

        public event CommandSendingEventHandler CommandSending;

        public event CommandSentEventHandler CommandSent;

        public override void Start()
        {
            Proxy.CVKContext.CurrentKeyboardChanged += OnCurrentKeyboardChanged;
            Listen(Proxy.CVKContext.CurrentKeyboard);
        }

        public override void Stop()
        {
            Proxy.CVKContext.CurrentKeyboardChanged -= OnCurrentKeyboardChanged;
            Listen(null);
        }

        private void OnCurrentKeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
        {
            Listen(e.CurrentKeyboard);
        }

        /// <summary>
        /// Moves the key event handlers from the keyboard listened to onto <paramref name="kb"/> (may be null).
        /// </summary>
        private void Listen(VKeyboard kb)
        {
            if (_keyboard != null)
            {
                _keyboard.KeyDown -= OnKeyEvent;
                _keyboard.KeyUp -= OnKeyEvent;
                _keyboard.KeyPressed -= OnKeyEvent;
            }
            _keyboard = kb;
            if (_keyboard != null)
            {
                _keyboard.KeyDown += OnKeyEvent;
                _keyboard.KeyUp += OnKeyEvent;
                _keyboard.KeyPressed += OnKeyEvent;
            }
        }

        private void OnKeyEvent(object sender, VKeyInteractionEventArgs e)
        {
            foreach (string command in e.Commands)
            {
                try
                {
                    CommandSendingEventArgs sending = new CommandSendingEventArgs(command);
                    if (CommandSending != null)
                        CommandSending(this, sending);
                    if (!sending.Canceled && CommandSent != null)
                        CommandSent(this, new CommandSentEventArgs(command, false));
                }
                catch (CommandException ex)
                {
                    // A command a handler cannot carry out is reported, and the next command is sent.
                    Proxy.CVKContext.RaiseException(this, ex);
                }
            }
        }
    }
}
