using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>Keyboard.Change("name")</c> command.
    /// </summary>
    public interface IKeyboardChangeService : ICVKService
    {
    }
}
