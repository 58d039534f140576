using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Reports the keys pressed on the physical keyboard.
    /// </summary>
    public interface IKeyboardListenerService : ICVKService
    {
        event EventHandler<KeyHookEventArgs> KeyDown;
    }

    /// <summary>
    /// Carries the key pressed; setting <see cref="Cancel"/> keeps it from the focused application.
    /// </summary>
    public class KeyHookEventArgs : EventArgs
    {
        public KeyHookEventArgs(Keys keyCode)
        {
            KeyCode = keyCode;
        }

        public Keys KeyCode { get; private set; }
        public bool Cancel { get; set; }
    }
}
