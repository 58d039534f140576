using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Writes lines to the program's log.
    /// </summary>
    public interface ILogService : ICVKService
    {
        /// <summary>
        /// Adds one line to the log.
        /// </summary>
        void AddLogLine(string logMessage);
    }
}
