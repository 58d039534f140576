using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Sends the commands of the keys: raises <see cref="CommandSending"/> (which may cancel the
    /// command) then <see cref="CommandSent"/> for each command.
    /// </summary>
    public interface ICommandManagerService : ICVKService
    {
        event CommandSendingEventHandler CommandSending;

        event CommandSentEventHandler CommandSent;
    }

    /// <summary>
    /// Carries the command about to be sent; setting <see cref="Canceled"/> cancels it.
    /// </summary>
    public class CommandSendingEventArgs : EventArgs
    {
        public CommandSendingEventArgs(string command)
        {
            Command = command;
        }

        public string Command { get; private set; }
        public bool Canceled { get; set; }
    }

    /// <summary>
    /// Carries the command sent and whether it was canceled.
    /// </summary>
    public class CommandSentEventArgs : EventArgs
    {
        public CommandSentEventArgs(string command, bool canceled)
        {
            Command = command;
            Canceled = canceled;
        }

        public string Command { get; private set; }
        public bool Canceled { get; private set; }
    }

    public delegate void CommandSendingEventHandler(object sender, CommandSendingEventArgs e);

    public delegate void CommandSentEventHandler(object sender, CommandSentEventArgs e);
}
