using System;
using System.Collections.Generic;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Highlights keys of the keyboard for a time.
    /// </summary>
    public interface IKeyHighLighterService : ICVKService
    {
        /// <summary>
        /// Raised when the highlighted keys change.
        /// </summary>
        event HighLightedEventHandler HighLighted;

        /// <summary>
        /// Highlights the given keys (an empty list or null clears the highlight).
        /// Returns false when the request was not taken.
        /// </summary>
        bool SetKeysToHighlight(IList<VKey> keys);

        /// <summary>
        /// Gets the time in milliseconds a highlight lasts.
        /// </summary>
        int TimeLimit { get; }

        /// <summary>
        /// Gets the keys highlighted now.
        /// </summary>
        IList<VKey> KeysHighLighted { get; }
    }

    /// <summary>
    /// Carries the highlighted keys (null when none).
    /// </summary>
    public class HighLightedEventArgs : EventArgs
    {
        public HighLightedEventArgs(IList<VKey> selectedKeys)
        {
            SelectedKeys = selectedKeys;
        }

        public IList<VKey> SelectedKeys { get; private set; }
    }

    public delegate void HighLightedEventHandler(object sender, HighLightedEventArgs e);
}
