using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>sendKey "text"</c> command.
    /// </summary>
    public interface ISendKeyCommandHandlerService : ICVKService
    {
    }
}
