using System;
using PRIVOLIA.Kernel;

namespace CVK.Services
{
    /// <summary>
    /// Thrown by a command handler for a command it cannot carry out.
    /// </summary>
    public class CommandException : Exception
    {
        public CommandException(CVKContext ctx, string message)
            : base(message)
        {
            Context = ctx;
        }

        /// <summary>
        /// Gets the context the command ran in.
        /// </summary>
        public CVKContext Context { get; private set; }
    }
}
