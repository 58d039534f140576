/*
 * Declares the contract for the program-launching service: a method that takes a program name and
 * a parameter string, an event whose arguments carry that same pair, and the name of the last
 * program launched.
 */
using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>launchApp "path"</c> command.
    /// </summary>
    public interface ILaunchAppCommandHandlerService : ICVKService
    {
        event LaunchAppEventHandler ApplicationLaunched;

        void LaunchApplication(string name, string parameters);

        /// <summary>
        /// Read-only through this interface, so callers can only read it and cannot set it.
        /// </summary>
        string LastLaunchedApplicationName { get; }
    }

    /// <summary>
    /// Names the program started and its parameters.
    /// </summary>
    public class LaunchAppEventArgs : EventArgs
    {
        public LaunchAppEventArgs(string name, string parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }
        public string Parameters { get; private set; }
    }

    public delegate void LaunchAppEventHandler(object sender, LaunchAppEventArgs e);
}
