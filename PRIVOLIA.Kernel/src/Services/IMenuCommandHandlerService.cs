using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>openMenu "menu"</c> command.
    /// </summary>
    public interface IMenuCommandHandlerService : ICVKService
    {
        event MenuOpenEventHandler MenuOpen;
    }

    /// <summary>
    /// Names the menu to open.
    /// </summary>
    public class MenuOpenEventArgs : EventArgs
    {
        public MenuOpenEventArgs(string menu)
        {
            Menu = menu;
        }

        public string Menu { get; private set; }
    }

    public delegate void MenuOpenEventHandler(object sender, MenuOpenEventArgs e);
}
