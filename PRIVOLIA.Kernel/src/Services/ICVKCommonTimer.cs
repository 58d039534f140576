using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// A timer shared by the plugins.
    /// </summary>
    public interface ICVKCommonTimer : ICVKService
    {
        event EventHandler Tick;
    }
}
