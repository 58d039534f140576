/*
 * Declares the service through which plugins publish and withdraw commands. It raises
 * CommandAvailable or CommandUnavailable with the command named in a CommandEventArgs, and it
 * exposes a non-generic enumerator over its content.
 */
using System;
using System.Collections;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Registry of the commands plugins make available.
    /// </summary>
    public interface ICommandBlackboardService : ICVKService
    {
        event CommandAvailableEventHandler CommandAvailable;

        event CommandUnavailableEventHandler CommandUnavailable;

        void PublishCommand(object sender, string[] command);

        void UnpublishCommand(object sender, string[] command);

        /// <summary>
        /// Non-generic, so the items come back typed as object and need a cast.
        /// </summary>
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Names the command published or withdrawn.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command)
        {
            Command = command;
        }

        public string Command { get; private set; }
    }

    public delegate void CommandAvailableEventHandler(object sender, CommandEventArgs e);

    public delegate void CommandUnavailableEventHandler(object sender, CommandEventArgs e);
}
